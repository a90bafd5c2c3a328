/*
 * Puts Scale_Mem records behind a Guid-keyed TimingCache and adds no queries of its own. The
 * constructor forwards the repository, caching time and enable flag to the base and keeps the
 * repository in a field. It then builds the cache from ContextGuid, the mapper and the caching
 * time. HasStatus and HasModified report true.
 */
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using EntityCache.Mapping.BusinessMappers.Scale;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Scale
{
    public class Scale_MemCacheRepository : CacheRepository<Scale_MemBusiness>, IScale_MemRepository
    {
        IScale_MemRepository _dbRepository;

        public override IItemAsyncMapper<Scale_MemBusiness, Scale_MemBusiness> Mapper => Scale_MemMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_MemBusiness> TimingCache { get; set; }

        public Scale_MemCacheRepository(IScale_MemRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, Scale_MemBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }
    }
}
