/*
 * Loads calling-line records from the accounting database and converts them between database
 * entities and business objects in both directions. A record is found either by device and line
 * number, optionally narrowed by computer name, or by its number. In both cases the row goes
 * through the nested mapper, which also serves as the repository's mapping in both directions. The
 * database context is obtained per call from the transaction name, and the call disposes it only
 * when no transaction name was given. Dispose clears the shared mapper instance and marks the
 * repository disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JallaLio.Model;
using EntityCache.Business.Crm;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Crm;
using Entities = JallaLio.Entities.Accounting.Crm;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using System.Threading;
using Serilog;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Accounting.Crm
{
    /// <summary>
    /// Repository for calling lines, pairing the database entity with its business counterpart and
    /// exposing extra lookups through ICallingLineRepository.
    /// </summary>
    internal class CallingLinePersistenceRepository : PersistenceRepository<EntityCache.Business.Crm.CallingLineBusiness, Entities.Accounting.Crm.CallingLine>, ICallingLineRepository
    {
        /// <summary>
        /// A single mapper instance handles both directions and is returned by both MapFromDatabase
        /// and MapToDatabase; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public CallingLinePersistenceRepository(ContextHolder db) : base(db) { }

        #region Properties
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both flags are true, matching the Status and Modified values that the mapper copies in
        /// each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public override IItemAsyncMapper<Entities.Accounting.Crm.CallingLine, EntityCache.Business.Crm.CallingLineBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<EntityCache.Business.Crm.CallingLineBusiness, Entities.Accounting.Crm.CallingLine> MapToDatabase => Mapper;
        #endregion

        /// <summary>
        /// The IsDisposed guard makes repeated calls do nothing after the first. Exceptions from
        /// base disposal are logged and swallowed rather than rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;

                IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task<EntityCache.Business.Crm.CallingLineBusiness> GetAsync(string ComputerName, short DeviceNumber, short LineNumber, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();

            // With a transaction name, the context belongs to that transaction and stays open
            // after this call; otherwise the finally block disposes it.
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                Entities.Accounting.Crm.CallingLine m = db.CallingLine.FirstOrDefault(q => (string.IsNullOrEmpty(ComputerName) || q.ComputerName == ComputerName) &&
                                                                            q.DeviceNumber == DeviceNumber &&
                                                                            q.LineNumber == LineNumber);

                return await MapFromDatabase.MapAsync(ContextGuid, m, null, "", token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // The context is disposed only when this call obtained it without a transaction
                // name, so a transaction's shared context survives for later calls.
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Looks up a calling line by exact Number and returns null when no row has that number.
        /// </summary>
        public async Task<EntityCache.Business.Crm.CallingLineBusiness> GetAsync(string number, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();

            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                Entities.Accounting.Crm.CallingLine m = await db.CallingLine.FirstOrDefaultAsync(q => q.Number == number, token);

                // The transaction name is passed through, so new business objects created during
                // mapping use the same transaction.
                return await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }

        #region Mapper
        /// <summary>
        /// Two-way mapper between the database entity and the business object; each direction
        /// copies the same set of fields.
        /// </summary>
        private class mapper : IItemAsyncMapper<EntityCache.Business.Crm.CallingLineBusiness, Entities.Accounting.Crm.CallingLine>,
            IItemAsyncMapper<Entities.Accounting.Crm.CallingLine, EntityCache.Business.Crm.CallingLineBusiness>
        {
            public Task<Entities.Accounting.Crm.CallingLine> MapAsync(string contextGuid, EntityCache.Business.Crm.CallingLineBusiness source, Entities.Accounting.Crm.CallingLine destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    // A null source always maps to null, which lets the lookups return null for
                    // missing rows.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    else if (destination == null)
                        destination = new Entities.Accounting.Crm.CallingLine();

                    // If the caller supplied a destination, it is updated in place; otherwise a
                    // fresh entity was created just above.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.ComputerName = source.ComputerName;
                    destination.LineNumber = source.LineNumber;
                    destination.DeviceNumber = source.DeviceNumber;
                    destination.IsCo = source.IsCo;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Status = source.Status;
                    // A null Number is stored as an empty string, so the database never receives
                    // null for it.
                    destination.Number = source.Number ?? "";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// When no destination is supplied, the business object is created through
            /// GenerateNewWithDefaultsAsync for the CloudService system under the given context and
            /// transaction, and the copied fields then overwrite those defaults.
            /// </summary>
            public async Task<EntityCache.Business.Crm.CallingLineBusiness> MapAsync(string contextGuid, Entities.Accounting.Crm.CallingLine source, EntityCache.Business.Crm.CallingLineBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return (destination);
                    }
                    else if (destination == null)
                        destination = await EntityCache.Business.Crm.CallingLineBusiness.GenerateNewWithDefaultsAsync(contextGuid, PacketParser.Entities.EnSystem.CloudService, null, "", tranName);

                    // ContextGuid is set on every result, whether the destination was passed in or
                    // newly created.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.ComputerName = source.ComputerName;
                    destination.LineNumber = source.LineNumber;
                    destination.DeviceNumber = source.DeviceNumber;
                    destination.IsCo = source.IsCo;
                    // A missing cashier in the database becomes Guid.Empty in the business object.
                    destination.CashierGuid = source.CashierGuid ?? Guid.Empty;
                    destination.Status = source.Status;
                    destination.Number = source.Number ?? "";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return destination;
            }

            /// <summary>
            /// List mapping hands each item to this mapper's single-item MapAsync through
            /// MapperUtilities, with at most 20 asynchronous tasks running in parallel.
            /// </summary>
            public Task<List<Entities.Accounting.Crm.CallingLine>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Crm.CallingLineBusiness> source, List<Entities.Accounting.Crm.CallingLine> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);

            /// <summary>
            /// The same list helper works for the opposite direction, again limited to 20 parallel
            /// tasks.
            /// </summary>
            public Task<List<EntityCache.Business.Crm.CallingLineBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.Crm.CallingLine> source, List<EntityCache.Business.Crm.CallingLineBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20); 
        }
        #endregion
    }
}
