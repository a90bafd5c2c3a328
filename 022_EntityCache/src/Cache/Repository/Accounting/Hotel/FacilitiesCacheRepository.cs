/*
 * Puts facilities records behind a Guid-keyed TimingCache and adds no queries of its own. The
 * constructor forwards the repository, caching time and enable flag to the base and keeps the
 * repository in a field. It then builds the cache from ContextGuid, the mapper and the caching
 * time.
 */
using EntityCache.Business.Accounting.Bill;
using EntityCache.Cache.Repository.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Bill;
using EntityCache.Mapping.BusinessMappers.Accounting.Bill;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Accounting.Hotel
{
    public class FacilitiesCacheRepository : CacheRepository<FacilitiesBusiness>, IFacilitiesRepository
    {
        IFacilitiesRepository _dbRepository;

        public override IItemAsyncMapper<FacilitiesBusiness, FacilitiesBusiness> Mapper => FacilitiesMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, FacilitiesBusiness> TimingCache { get; set; }

        public FacilitiesCacheRepository(IFacilitiesRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            // This runs after the base constructor, so ContextGuid is read as the base left it.
            TimingCache = new TimingCache<Guid, FacilitiesBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }
    }
}
