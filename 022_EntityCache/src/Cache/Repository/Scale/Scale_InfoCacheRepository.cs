/*
 * Puts Scale_Info records behind a Guid-keyed TimingCache and adds no queries of its own. The
 * constructor forwards the repository, caching time and enable flag to the base and keeps the
 * repository in a field. It then builds the cache from ContextGuid, the mapper and the caching
 * time. HasStatus and HasModified both report true.
 */
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using EntityCache.Mapping.BusinessMappers.Scale;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Scale
{
    public class Scale_InfoCacheRepository : CacheRepository<Scale_InfoBusiness>, IScale_InfoRepository
    {
        IScale_InfoRepository _dbRepository;

        public override IItemAsyncMapper<Scale_InfoBusiness, Scale_InfoBusiness> Mapper => Scale_InfoMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_InfoBusiness> TimingCache { get; set; }

        public Scale_InfoCacheRepository(IScale_InfoRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, Scale_InfoBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }
    }
}
