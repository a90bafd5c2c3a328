/*
 * Converts decimal price update rows between the database entity and its business object, and
 * reads them by decimal guid. GetAllByDecimalGuidAsync takes an Acc_ModelContext from the shared
 * context holder and filters by DecimalGuid and, if given, Status. It then maps the rows through
 * the nested mapper and sorts them by DateM. One mapper instance serves both MapFromDatabase and
 * MapToDatabase, and Dispose sets it to null, so both properties return null afterwards. The
 * context is disposed only when no transaction name is passed.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Entity;
using EntityCache.Core.Repository.Accounting;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Classes;
using PacketParser.DateTimes;
using PacketParser.Entities;
using PacketParser.Enums;
using PacketParser.ExtensionMethods;
using PacketParser.IO.Binary;
using PacketParser.Logging;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser.Exceptions;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class DecimalUpdatesPersistenceRepository : PersistenceRepository<DecimalUpdatesBusiness, DecimalUpdates>, IDecimalUpdatesRepository
    {
        public DecimalUpdatesPersistenceRepository(ContextHolder db) : base(db) { }

        /// <summary>
        /// Declares that this entity carries Status and Modified fields; the mapper copies both of
        /// them in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// A null status applies no status filter, while true or false keeps only rows with that
        /// exact Status. When nothing matches, the method returns null rather than an empty list,
        /// so callers must check for null before enumerating.
        /// </summary>
        public async Task<IEnumerable<DecimalUpdatesBusiness>> GetAllByDecimalGuidAsync(Guid decimalGuid, bool? status, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            // The cast is needed to reach the DecimalUpdates set, and it throws
            // InvalidCastException if the holder supplies a different context type.
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                var rows = db.DecimalUpdates.Where(p => p.DecimalGuid == decimalGuid);
                if (status != null)
                    rows = rows.Where(q => q.Status == status);
                // Any() runs its own query before the list is loaded. An empty match ends the
                // method here with null.
                if (rows == null || !rows.Any())
                    return null;
                // Rows come back in ascending DateM order; the null-conditional guards against the
                // mapper returning a null list.
                return (await MapFromDatabase.MapListAsync(this.ContextGuid, await rows.ToListAsync(token),  null, tranName, token))?.OrderBy(q => q.DateM).ToList();
            }
            catch (Exception e)
            {
                // The exception is logged and rethrown unchanged, so callers still see the
                // original exception and stack.
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // A named transaction owns its context, which must stay open for later calls in
                // the same transaction; only a context fetched without a name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Repeated calls are harmless because IsDisposed short-circuits them. Any exception from
        /// the base dispose is logged and swallowed, never propagated.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Holds no state, so a single instance serves both directions. A null source always yields
        /// null, and a supplied destination is overwritten in place instead of a new object being
        /// created.
        /// </summary>
        private class mapper : IItemAsyncMapper<DecimalUpdatesBusiness, DecimalUpdates>, IItemAsyncMapper<DecimalUpdates, DecimalUpdatesBusiness>
        {
            /// <summary>
            /// Copies Guid, Modified, Status, DecimalGuid, DateM and Price.
            /// </summary>
            public Task<DecimalUpdates> MapAsync(string contextGuid, DecimalUpdatesBusiness source, DecimalUpdates destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new DecimalUpdates();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;

                    destination.DecimalGuid = source.DecimalGuid;
                    destination.DateM = source.DateM;
                    destination.Price = source.Price;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<DecimalUpdatesBusiness> MapAsync(string contextGuid, DecimalUpdates source, DecimalUpdatesBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new DecimalUpdatesBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;

                    destination.DecimalGuid = source.DecimalGuid;
                    destination.DateM = source.DateM;
                    destination.Price = source.Price;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<DecimalUpdates>> MapListAsync(string contextGuid, IEnumerable<DecimalUpdatesBusiness> source, List<DecimalUpdates> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Each list element goes through the single-item MapAsync of this same mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<DecimalUpdatesBusiness>> MapListAsync(string contextGuid, IEnumerable<DecimalUpdates> source, List<DecimalUpdatesBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<DecimalUpdates, DecimalUpdatesBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<DecimalUpdatesBusiness, DecimalUpdates> MapToDatabase => Mapper;

        public override IItemMapper<DecimalUpdates, DecimalUpdatesBusiness> MapFromDatabaseNoneAsync
        {
            get
            {
                throw new NotImplementedException();
            }
        }
    }
}
