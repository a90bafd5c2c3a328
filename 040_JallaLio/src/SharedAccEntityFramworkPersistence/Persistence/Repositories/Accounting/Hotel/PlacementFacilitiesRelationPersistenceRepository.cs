/*
 * Stores and reads the link rows between a placement and its facilities, keyed by the pair
 * PlacementGuid and FacilitiesGuid rather than by a Guid of their own. Each public operation takes
 * a transaction name and asks the context holder for the matching database context. Saves map the
 * business item to a fresh entity and upsert it by the key pair, while removal and listing filter
 * by placement. Failures in save and remove are logged and folded into the returned result.
 * Failures in reading are logged and rethrown.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Hotel;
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
	internal class PlacementFacilitiesRelationPersistenceRepository : PersistenceNoGuidRepository<PlacementFacilitiesRelationBusiness, Entities.Accounting.Hotel.PlacementFacilitiesRelation>,
        IPlacementFacilitiesRelationRepository, INoGuidRepository<PlacementFacilitiesRelationBusiness>, IDisposable
	{
        /// <summary>
        /// Set on the first Dispose call so repeat calls do nothing. It is set before base.Dispose,
        /// so a failure there is not retried.
        /// </summary>
        private bool _isDisposed;

        public override IItemAsyncMapper<Entities.Accounting.Hotel.PlacementFacilitiesRelation, PlacementFacilitiesRelationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PlacementFacilitiesRelationBusiness, Entities.Accounting.Hotel.PlacementFacilitiesRelation> MapToDatabase => Mapper;

        /// <summary>
        /// Nested private class used for both directions. Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public PlacementFacilitiesRelationPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Upserts one relation. A missing transaction name throws before the try block, so that
        /// error reaches the caller instead of the result object. Any other failure is logged and
        /// added to the result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PlacementFacilitiesRelationBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                // The context is fetched before the null check, so a null item still obtains the
                // context and then returns an empty result.
                var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));

                if (item == null)
                    return ret;

                // A null destination makes the mapper build a new entity that holds only the two
                // key values.
                var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);

                // AddOrUpdateAsync receives the placement guid and the facilities guid as the key
                // pair, for example P and F for one link. Its outcome is merged into the result.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbItem, dbItem.PlacementGuid, item.FacilitiesGuid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Null or empty input returns an empty result without touching the context. Items are
        /// saved one at a time, in order, through SaveAsync on the same transaction name, and null
        /// entries are skipped.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PlacementFacilitiesRelationBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            if (items == null || !items.Any())
                return ret;

            try
            {
                var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));

                foreach (var item in items)
                {
                    if (item == null) continue;

                    // SaveAsync catches its own errors and records them in its result, so a
                    // failing item does not stop the loop. Each item's result is merged into the
                    // combined one.
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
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
        /// Marks every relation of the given placement for deletion on the context tied to
        /// tranName. Errors are logged and returned in the result, not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid placementGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using JaegerMonitor monitor = new JaegerMonitor(nameof(RemoveRangeAsync));

            var ret = new ReturnedSaveFuncInfo();

            try
            {

                var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));

                // The query is deferred. RemoveRange enumerates it, which loads the matching rows
                // and marks each one as deleted in the context.
                var result = dbcontext.Set<Entities.Accounting.Hotel.PlacementFacilitiesRelation>().Where(x => x.PlacementGuid == placementGuid);

                dbcontext.Set<Entities.Accounting.Hotel.PlacementFacilitiesRelation>().RemoveRange(result);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Returns the mapped relations of one placement, or null rather than an empty sequence
        /// when there are none.
        /// </summary>
        public async Task<IEnumerable<PlacementFacilitiesRelationBusiness>> GetAllAsync(Guid placementGuid, CancellationToken token, string tranName)
        {
            // Fetched outside the try block, so a failure here is neither logged by the catch
            // below nor followed by the finally's disposal.
            var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));

            try
            {
                var dbQuery = dbcontext.PlacementFacilitieRelation.Where(q => q.PlacementGuid == placementGuid);

                // Any runs one query to test for rows, and MapListAsync then enumerates the query
                // again, so the rows are read in a second round trip.
                if (dbQuery == null || !dbQuery.Any())
                    return null;

                return (await MapFromDatabase.MapListAsync(ContextGuid, dbQuery, null, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // With no transaction name the context is disposed when this call ends. With a
                // name it stays open for later calls that use the same transaction.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
   
        /// <summary>
        /// Copies only PlacementGuid and FacilitiesGuid. No Status, Modified or Guid values pass
        /// through this mapper.
        /// </summary>
        private class mapper : IItemAsyncMapper<PlacementFacilitiesRelationBusiness, Entities.Accounting.Hotel.PlacementFacilitiesRelation>, IItemAsyncMapper<Entities.Accounting.Hotel.PlacementFacilitiesRelation, PlacementFacilitiesRelationBusiness>
        {
            public Task<Entities.Accounting.Hotel.PlacementFacilitiesRelation> MapAsync(string contextGuid, PlacementFacilitiesRelationBusiness source, Entities.Accounting.Hotel.PlacementFacilitiesRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<Entities.Accounting.Hotel.PlacementFacilitiesRelation>(destination);
                    }

                    if (destination == null)
                        destination = new Entities.Accounting.Hotel.PlacementFacilitiesRelation();

                    destination.PlacementGuid = source.PlacementGuid;
                    destination.FacilitiesGuid = source.FacilitiesGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult<Entities.Accounting.Hotel.PlacementFacilitiesRelation>(destination);
            }

            public Task<PlacementFacilitiesRelationBusiness> MapAsync(string contextGuid, Entities.Accounting.Hotel.PlacementFacilitiesRelation source, PlacementFacilitiesRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<PlacementFacilitiesRelationBusiness>(destination);
                    }

                    if (destination == null)
                        destination = new PlacementFacilitiesRelationBusiness(contextGuid);

                    // Set even on a reused destination, so it always reflects the context passed
                    // in.
                    destination.ContextGuid = contextGuid;
                    destination.PlacementGuid = source.PlacementGuid;
                    destination.FacilitiesGuid = source.FacilitiesGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult<PlacementFacilitiesRelationBusiness>(destination);
            }

            /// <summary>
            /// Both list overloads delegate to MapperUtilities with this mapper as the element
            /// converter, so each element carries just the two key guids.
            /// </summary>
            public Task<List<Entities.Accounting.Hotel.PlacementFacilitiesRelation>> MapListAsync(string contextGuid, IEnumerable<PlacementFacilitiesRelationBusiness> source, List<Entities.Accounting.Hotel.PlacementFacilitiesRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<PlacementFacilitiesRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.Hotel.PlacementFacilitiesRelation> source, List<PlacementFacilitiesRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
