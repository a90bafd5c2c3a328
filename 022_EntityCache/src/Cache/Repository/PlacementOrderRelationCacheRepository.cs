/*
 * Caches PlacementOrderRelationBusiness items in a timing cache keyed by string rather than Guid,
 * on top of a database repository. The base class receives the database repository and caching
 * time, and the constructor then builds the TimingCache with the base's ContextGuid and the
 * singleton mapper. The report query and the range removal both pass straight through to the
 * database repository; neither reads nor updates the TimingCache. Dispose is guarded by
 * IsDisposed, so a second call returns at once.
 */
namespace EntityCache.Cache.Repository
{
    using EntityCache.Business.OrderDepot.OpenInvoices;
    using EntityCache.Core.Repository.Accounting.Order.OpenInvoices;
    using EntityCache.Mapping.BusinessMappers.OrderDepot;
    using PacketParser.BusinessLayer;
    using PacketParser.Caching;
    using PacketParser.Mapping;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary> Cached repository for model <see cref="PlacementOrderRelationBusiness"/> </summary>
    public class PlacementOrderRelationCacheRepository :
        CacheRepositoryNoGuiId<PlacementOrderRelationBusiness, string>,
        IPlacementOrderRelationRepository
    {
        #region Properties

        /// <inheritdoc cref="IPlacementOrderRelationRepository"/>
        private IPlacementOrderRelationRepository _dbRepository;

        /// <inheritdoc cref="IItemMapper.HasStatus"/>
        public override bool HasStatus { get; } = true;

        /// <inheritdoc cref="IItemMapper.HasModified"/>
        public override bool HasModified { get; } = true;

        /// <inheritdoc cref="TimingCache" />
        protected override TimingCache<string, PlacementOrderRelationBusiness> TimingCache { get; set; }

        /// <inheritdoc cref="IRepository{T}.Mapper" />
        public override IItemAsyncMapper<PlacementOrderRelationBusiness, PlacementOrderRelationBusiness> Mapper
            => PlacementOrderRelationMapper.Instance;

        #endregion Properties

        #region Constructor

        /// <inheritdoc cref="PlacementOrderRelationCacheRepository"/>
        /// <param name="CachingTime">Amount of time (minute) for keeping a same item on cache</param>
        public PlacementOrderRelationCacheRepository(IPlacementOrderRelationRepository dbRepository, int CachingTime) :
            base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;
            // The string key type matches the second type argument of CacheRepositoryNoGuiId, so
            // entries here are looked up by a string key, not by the Guid the other cache
            // repositories use.
            TimingCache = new TimingCache<string, PlacementOrderRelationBusiness>(ContextGuid, Mapper,
                CachingTime);
        }

        #endregion Constructor

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public override void Dispose()
        {
            try
            {
                // Only the first call clears the reference and runs base disposal; any exception
                // from it is logged and not rethrown to the caller.
                if (IsDisposed)
                    return;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Receipt

        /// <summary> GetAllModelAsync </summary>
        public Task<IEnumerable<PlacementOrderRelationReportBusiness>> GetAllModelAsync(Guid? placementGuid, Guid? orderGuid,
            CancellationToken token = default, string tranName = null)
        {
            // Either Guid may be null and is passed on unchanged; the report rows come from the
            // database and are not cached.
            return _dbRepository.GetAllModelAsync(placementGuid, orderGuid, token, tranName);
        }

        /// <summary> RemoveRangeAsync </summary>
        public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(List<PlacementOrderRelationBusiness> list,
            CancellationToken token = default, string tranName = null)
        {
            // Removes from the database only; entries for these items already held in TimingCache
            // are left untouched by this method.
            return _dbRepository.RemoveRangeAsync(list, token, tranName);
        }

        #endregion Receipt
    }
}
