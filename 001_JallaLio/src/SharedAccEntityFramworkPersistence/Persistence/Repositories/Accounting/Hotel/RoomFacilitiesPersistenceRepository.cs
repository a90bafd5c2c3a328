/*
 * Stores and reads links between a room and a facility, each link being a pair of Guids, through
 * an Entity Framework context fetched by transaction name. A nested mapper copies the two Guids
 * between the business object and the database entity in both directions, and the repository
 * returns that one mapper for both MapFromDatabase and MapToDatabase. SaveAsync maps one item and
 * adds or updates it keyed by both Guids, and SaveRangeAsync sends each item through SaveAsync.
 * RemoveRangeAsync marks a room's rows for deletion, and GetAllAsync reads and maps a room's rows.
 * The save and remove methods throw when the transaction name is empty; other errors are logged
 * and then either returned in the result or rethrown.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    /// <summary>
    /// dbContext and ContextGuid are not declared here, so they are inherited from the base class,
    /// which is given the context holder in the constructor.
    /// </summary>
    class RoomFacilitiesPersistenceRepository : PersistenceNoGuidRepository<RoomFacilitiesBusiness, RoomFacilities>, IRoomFacilitiesRepository
    {
        /// <summary>
        /// A single instance covers both directions, so MapFromDatabase and MapToDatabase share it.
        /// </summary>
        class mapper :
            IItemAsyncMapper<RoomFacilitiesBusiness, RoomFacilities>,
            IItemAsyncMapper<RoomFacilities, RoomFacilitiesBusiness>
        {
            /// <summary>
            /// A null source gives a null result even when a destination is passed. A missing
            /// destination is created, and only the two Guids are copied, so other values on a
            /// passed destination stay as they were.
            /// </summary>
            public Task<RoomFacilities> MapAsync(string contextGuid, RoomFacilitiesBusiness source, RoomFacilities destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = default;
                        return System.Threading.Tasks.Task.FromResult<RoomFacilities>(destination);
                    }
                    if (destination is null)
                        destination = new RoomFacilities();

                    destination.RoomGuid = source.RoomGuid;
                    destination.FacilitiesGuid = source.FacilitiesGuid;
                }
                catch (Exception ex)
                {
                    // The error is logged with an empty message and rethrown unchanged, so the
                    // caller still gets the original exception.
                    Log.Error(ex, "");
                    throw;
                }
                return System.Threading.Tasks.Task.FromResult<RoomFacilities>(destination);
            }

            /// <summary>
            /// ContextGuid is set even on a passed destination, so the result always carries the
            /// caller's contextGuid.
            /// </summary>
            public Task<RoomFacilitiesBusiness> MapAsync(string contextGuid, RoomFacilities source, RoomFacilitiesBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = default;
                        return System.Threading.Tasks.Task.FromResult<RoomFacilitiesBusiness>(destination);
                    }
                    if (destination is null)
                        destination = new RoomFacilitiesBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.RoomGuid = source.RoomGuid;
                    destination.FacilitiesGuid = source.FacilitiesGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return System.Threading.Tasks.Task.FromResult<RoomFacilitiesBusiness>(destination);
            }
            /// <summary>
            /// Lists are converted by MapperUtilities, which is given this mapper for each element.
            /// </summary>
            public Task<List<RoomFacilities>> MapListAsync(string contextGuid, IEnumerable<RoomFacilitiesBusiness> source, List<RoomFacilities> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid: contextGuid, this, destination, tranName, 20);
            public Task<List<RoomFacilitiesBusiness>> MapListAsync(string contextGuid, IEnumerable<RoomFacilities> source, List<RoomFacilitiesBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid: contextGuid, this, destination, tranName, 20);
        }


        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<RoomFacilities, RoomFacilitiesBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<RoomFacilitiesBusiness, RoomFacilities> MapToDatabase => Mapper;
        public RoomFacilitiesPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(RoomFacilitiesBusiness item, short TryCount = 0, string tranName = "")
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                if (item is null)
                    return ret;
                var mappedItem = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName);
                // The key array is ordered RoomGuid, FacilitiesGuid. The second value comes from
                // the source item, but the mapper copied it unchanged, so it equals
                // mappedItem.FacilitiesGuid.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(mappedItem, new object[] { mappedItem.RoomGuid, item.FacilitiesGuid })); ;
            }
            catch (Exception ex)
            {
                // Failures are stored in the result rather than thrown, so callers must check ret
                // to detect them.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// A null or empty sequence returns an empty result before any context is fetched.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<RoomFacilitiesBusiness> items, short tryCount = 0, string tranName = "")
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (items is null || !items.Any())
                return ret;
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                foreach (var item in items)
                {
                    // Null items are skipped. SaveAsync catches its own errors, so one failing
                    // item does not stop the rest, and its error is added to the combined result.
                    if (item is null)
                        continue;
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, tranName: tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Throws for an empty tranName. On success the result is empty, and errors are stored in
        /// it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid roomGuid, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            using (var monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                    // This only builds a query. RemoveRange enumerates it and marks each matching
                    // row as deleted in the context, and a room with no rows changes nothing.
                    var ress = dbcontext.Set<RoomFacilities>().Where(x => x.RoomGuid == roomGuid);
                    dbcontext.Set<RoomFacilities>().RemoveRange(ress);

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// tranName is not checked here. An empty one gets a context that is disposed in the
        /// finally block.
        /// </summary>
        public async Task<IEnumerable<RoomFacilitiesBusiness>> GetAllAsync(Guid roomGuid, string tranName)
        {
            Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var list = c.RoomFacilitie.Where(q => q.RoomGuid == roomGuid);
                var dr = list as IQueryable<RoomFacilities>;
                // If the rows are not an IQueryable, dr is null and the check falls back to false.
                // No rows therefore gives null, not an empty list. Any runs a query, and mapping
                // then enumerates the rows a second time.
                if (!(dr?.Any() ?? false))
                {
                    return null;
                }
                return await MapFromDatabase.MapListAsync(ContextGuid, list, tranName: tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Without a transaction name, the context is disposed after the read, even when
                // mapping throws. With a name, it is left open.
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
        }
        }
}
