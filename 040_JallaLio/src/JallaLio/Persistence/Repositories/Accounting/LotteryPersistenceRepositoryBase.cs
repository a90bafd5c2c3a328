/*
 * Persists lottery records by pairing the business type LotteryBusiness with the database entity
 * Lottery on top of the generic PersistenceRepository. A nested mapper copies the same eight
 * fields in both directions: Guid, Modified, TafsilGuid, CashierGuid, PardakhtGuid, DateM, Status
 * and Description. The base class gets that one mapper instance through both MapFromDatabase and
 * MapToDatabase, so reads and writes share it. The filtered query is abstract and left to
 * subclasses. Dispose releases the mapper and then the base, and a second call does nothing.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Mapping.Accounting;
using JallaLio.Mapping.Common;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Common;
using EntityCache.Business.Inventory;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Common;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    #region Lottery
    internal abstract class LotteryPersistenceRepositoryBase : PersistenceRepository<LotteryBusiness, Lottery>, ILotteryRepository
    {
        /// <summary>
        /// Abstract: a subclass supplies the query by status, date range and customer; this class
        /// holds no filtering logic.
        /// </summary>
        public abstract Task<IEnumerable<LotteryBusiness>> GetAllAsync(LotteryStatus status, DateTime date1, DateTime date2, Guid cusGuid, CancellationToken token, string tranName);
        public LotteryPersistenceRepositoryBase(ContextHolder db) : base(db) { }

        /// <summary>
        /// Returns true; the mapper copies Status both ways.
        /// </summary>
        public override bool HasStatus => true;

        /// <summary>
        /// Returns true; the mapper copies Modified both ways.
        /// </summary>
        public override bool HasModified => true;

        /// <summary>
        /// The mapper holds no state and implements IItemAsyncMapper in both directions, so one
        /// instance serves both mapper properties. Its methods run synchronously and wrap the
        /// result in Task.FromResult, so an exception is thrown from the call itself rather than
        /// returned as a faulted task.
        /// </summary>
        private class mapper : IItemAsyncMapper<LotteryBusiness, Lottery>, IItemAsyncMapper<Lottery, LotteryBusiness>
        {
            public Task<Lottery> MapAsync(string contextGuid, LotteryBusiness source, Lottery? destination = null, string? tranName = "", CancellationToken token = default)
            {
                using var position = new JaegerMonitor();
                try
                {
                    // A null source yields a completed task holding null instead of an exception,
                    // so callers must handle a null entity.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is filled in place, which lets an existing Lottery
                    // instance be updated; otherwise a new one is created.
                    if (destination == null)
                        destination = new Lottery();


                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.DateM = source.DateM;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                }
                catch (Exception ex)
                {
                    // Logs and then rethrows, so the caller still sees the original exception.
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<LotteryBusiness> MapAsync(string contextGuid, Lottery source, LotteryBusiness? destination = null, string? tranName = "", CancellationToken token = default)
            {
                using var position = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new LotteryBusiness(contextGuid);

                    // ContextGuid is assigned even when a destination was passed in, so a reused
                    // business object is rebound to the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.DateM = source.DateM;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<Lottery>> MapListAsync(string contextGuid, IEnumerable<LotteryBusiness> source, List<Lottery>? destination = null, string tranName = "", CancellationToken token = default)
            {
                // The cast picks the business-to-entity MapAsync for each item, since the class
                // implements both directions.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<LotteryBusiness, Lottery>)this, destination, tranName, 20);
            }

            public Task<List<LotteryBusiness>> MapListAsync(string contextGuid, IEnumerable<Lottery> source, List<LotteryBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Lottery, LotteryBusiness>)this, destination, tranName, 20);
            }
        }
        private mapper Mapper { get; set; } = new mapper();
        public bool IsDisposed { get; private set; } = false;
        public override void Dispose()
        {
            try
            {
                // Later calls return at once. The flag is set before base.Dispose, so a failing
                // base dispose is not retried.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // From here on, MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and swallowed, not rethrown.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Both directions return the same mapper instance.
        /// </summary>
        public override IItemAsyncMapper<Lottery, LotteryBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<LotteryBusiness, Lottery> MapToDatabase => Mapper;
    }
    #endregion Lottery
}
