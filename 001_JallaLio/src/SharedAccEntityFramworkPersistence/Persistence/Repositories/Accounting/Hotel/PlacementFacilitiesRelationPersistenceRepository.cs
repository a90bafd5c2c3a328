/*
 * Stores and reads the link rows that tie a placement GUID to a facilities GUID, converting
 * between the business object and the database entity through one nested mapper. Saves go through
 * the mapper and then an add-or-update keyed on the pair of GUIDs. Reads filter by placement and
 * map the rows back. Every database method gets its context from the holder passed to the
 * constructor, using the transaction name. Save and remove require that name, while read disposes
 * the context itself when no name is given.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    using Entities = SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;

    /// <summary>
    /// The composite key (PlacementGuid, FacilitiesGuid) identifies a row, so saving an existing
    /// pair updates it instead of adding a duplicate.
    /// </summary>
    internal class PlacementFacilitiesRelationPersistenceRepository : PersistenceNoGuidRepository<PlacementFacilitiesRelationBusiness, Entities.PlacementFacilitiesRelation>, IPlacementFacilitiesRelationRepository
    {
        #region Mapper
        /// <summary>
        /// One instance serves both directions, and only the two GUIDs are copied; every other
        /// entity or business field is left untouched on an existing destination.
        /// </summary>
        private class mapper : IItemAsyncMapper<PlacementFacilitiesRelationBusiness, Entities.PlacementFacilitiesRelation>, IItemAsyncMapper<Entities.PlacementFacilitiesRelation, PlacementFacilitiesRelationBusiness>
        {
            public Task<Entities.PlacementFacilitiesRelation> MapAsync(string contextGuid, PlacementFacilitiesRelationBusiness source,
                Entities.PlacementFacilitiesRelation destination = null,
                string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                try
                {
                    // A null source yields a null result even when a destination was passed in, so
                    // callers must not rely on their destination being filled.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new Entities.PlacementFacilitiesRelation();
                    }
                    destination.PlacementGuid = source.PlacementGuid;
                    destination.FacilitiesGuid = source.FacilitiesGuid;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Errors whose message shows user cancellation or a closed connection are
                    // rethrown as OperationCanceledException, so callers handle them like token
                    // cancellation. Anything else is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<PlacementFacilitiesRelationBusiness> MapAsync(string contextGuid, Entities.PlacementFacilitiesRelation source,
                PlacementFacilitiesRelationBusiness destination = null,
                string tranName = "",
               CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        // ContextGuid is set again below, so a destination passed in by the caller
                        // is also moved to this context.
                        destination = new PlacementFacilitiesRelationBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.PlacementGuid = source.PlacementGuid;
                    destination.FacilitiesGuid = source.FacilitiesGuid;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<System.Collections.Generic.List<Entities.PlacementFacilitiesRelation>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<PlacementFacilitiesRelationBusiness> source,
                System.Collections.Generic.List<Entities.PlacementFacilitiesRelation> destination = null,
                string tranName = "", CancellationToken token = new CancellationToken())
            {
                // Hands the list to the shared utility with this mapper as the per-item converter,
                // so each element goes through the single-item MapAsync above.
                return MapperUtilities.MapListAsync<PlacementFacilitiesRelationBusiness, Entities.PlacementFacilitiesRelation>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<System.Collections.Generic.List<PlacementFacilitiesRelationBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<Entities.PlacementFacilitiesRelation> source,
                System.Collections.Generic.List<PlacementFacilitiesRelationBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                return MapperUtilities.MapListAsync<Entities.PlacementFacilitiesRelation, PlacementFacilitiesRelationBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Both directional mapper properties return the same private instance, which becomes null
        /// after Dispose.
        /// </summary>
        public override IItemAsyncMapper<Entities.PlacementFacilitiesRelation, PlacementFacilitiesRelationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PlacementFacilitiesRelationBusiness, Entities.PlacementFacilitiesRelation> MapToDatabase => Mapper;

        private mapper Mapper { get; set; } = new mapper();
        #endregion
        #region Variables

        private bool _isDisposed;
        #endregion
        #region IDisposable
        public override void Dispose()
        {
            try
            {
                // The flag makes repeated Dispose calls harmless; base.Dispose runs at most once.
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Failures during disposal are only logged, never thrown, so a using block around
                // this repository cannot throw from its cleanup.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
        #region Functions

        #region Methods
        public PlacementFacilitiesRelationPersistenceRepository(ContextHolder db)
            : base(db)
        {
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PlacementFacilitiesRelationBusiness item, CancellationToken token, string tranName)
        {
            // A transaction name is mandatory because the context is looked up by it. The
            // exception's parameter name is written as "TranName".
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // The context is fetched before the null check, so a null item still resolves the
                // transaction's context and then returns an empty result.
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                if (item is null)
                {
                    return ret;
                }

                var entity = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                // The key array gives the entity's placement GUID and the item's facilities GUID.
                // The mapper copied both from the item, so they equal the entity's own key.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(entity, new object[] { entity.PlacementGuid, item.FacilitiesGuid }).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The exception is recorded in ret but then rethrown, so the caller sees the
                // exception, not this result object.
                ret.AddReturnedValue(ex);
                throw;
            }
            return ret;
        }

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(System.Collections.Generic.IEnumerable<PlacementFacilitiesRelationBusiness> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }
            var ret = new ReturnedSaveFuncInfo();
            // A null or empty sequence returns an empty result without touching the database.
            if (items is null || !items.Any())
            {
                return ret;
            }
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // Items are saved one by one through SaveAsync on the same transaction, and null
                // entries are skipped. For example, a list [a, null, b] gives two saves whose
                // results are merged into ret.
                foreach (var item in items)
                {
                    if (item is not null)
                    {
                        ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid placementGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            // The monitor wraps the whole removal and is disposed when the method returns.
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                    // The query is deferred. RemoveRange enumerates it and marks every row of that
                    // placement as deleted on the context. This method issues no save, and a
                    // placement with no rows removes nothing.
                    var results = dbcontext.Set<Entities.PlacementFacilitiesRelation>().Where(x => x.PlacementGuid == placementGuid);
                    dbcontext.Set<Entities.PlacementFacilitiesRelation>().RemoveRange(results);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }

        }

        public async Task<System.Collections.Generic.IEnumerable<PlacementFacilitiesRelationBusiness>> GetAllAsync(Guid placementGuid, CancellationToken token, string tranName)
        {
            // Unlike the save methods, the transaction name is not validated. The context is
            // obtained outside the try block, so a failure here is neither logged nor converted to
            // cancellation.
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var results = dbcontext.PlacementFacilitieRelation.Where(q => q.PlacementGuid == placementGuid);
                // When no rows match, null is returned instead of an empty sequence, so callers
                // must check for null. Any() runs one query, and mapping enumerates the filter
                // again.
                if (results == null || !results.Any())
                {
                    return null;
                }

                return await MapFromDatabase.MapListAsync(ContextGuid, results, null, tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With no transaction name the context belongs to this call alone and is disposed
                // here after mapping finishes. With a name it stays open for the rest of that
                // transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        #endregion
        #endregion
    }
}
