/*
 * Caches placement–facilities relation records in a TimingCache keyed by string. The per-placement
 * list and the per-placement removal are forwarded to the wrapped repository. The constructor
 * passes the repository and caching time to the base, without an enable flag, and keeps the
 * repository for those two calls. It then builds the cache from ContextGuid, the mapper and the
 * same caching time.
 */
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Mapping.BusinessMappers.Accounting.Hotel;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Hotel
{
    public class PlacementFaclitiesRelationCacheRepository : CacheRepositoryNoGuiId<PlacementFacilitiesRelationBusiness, string>, IPlacementFacilitiesRelationRepository
    {
        IPlacementFacilitiesRelationRepository _dbRepository;

        public override IItemAsyncMapper<PlacementFacilitiesRelationBusiness, PlacementFacilitiesRelationBusiness> Mapper => PlacementFacilitiesRelationMapper.Instance;

        /// <summary>
        /// Both flags report false to the base class.
        /// </summary>
        public override bool HasStatus => false;

        public override bool HasModified => false;

        protected override TimingCache<string, PlacementFacilitiesRelationBusiness> TimingCache { get; set; }

        public PlacementFaclitiesRelationCacheRepository(IPlacementFacilitiesRelationRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<string, PlacementFacilitiesRelationBusiness>(ContextGuid, Mapper, cachingTime);
        }

        public Task<IEnumerable<PlacementFacilitiesRelationBusiness>> GetAllAsync(Guid placementGuid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(placementGuid, token, tranName);
        }

        /// <summary>
        /// The removal goes through the repository only. This method does not touch TimingCache, so
        /// it does not clear any entries the cache already holds for this placement.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid placementGuid, CancellationToken token, string tranName)
        {
            return _dbRepository.RemoveRangeAsync(placementGuid, token, tranName);
        }
    }
}
