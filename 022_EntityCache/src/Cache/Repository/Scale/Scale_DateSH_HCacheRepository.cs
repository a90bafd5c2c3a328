/*
 * Puts Scale_DateSH_H records behind a Guid-keyed TimingCache and adds no queries of its own. The
 * constructor forwards the repository, caching time and enable flag to the base and keeps the
 * repository in a field. It then builds the cache from ContextGuid, the mapper and the same
 * caching time. Both HasStatus and HasModified report true to the base.
 */
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using EntityCache.Mapping.BusinessMappers.Scale;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Scale
{
    public class Scale_DateSH_HCacheRepository : CacheRepository<Scale_DateSH_HBusiness>, IScale_DateSH_HRepository
    {
        IScale_DateSH_HRepository _dbRepository;

        public override IItemAsyncMapper<Scale_DateSH_HBusiness, Scale_DateSH_HBusiness> Mapper => Scale_DateSH_HMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_DateSH_HBusiness> TimingCache { get; set; }

        public Scale_DateSH_HCacheRepository(IScale_DateSH_HRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, Scale_DateSH_HBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }
    }
}
