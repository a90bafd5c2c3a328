/*
 * Puts scale command records behind a Guid-keyed TimingCache and adds no extra queries. The
 * constructor forwards the repository, caching time and enable flag to the base and keeps the
 * repository in a field. It then builds the cache from ContextGuid, the mapper and the caching
 * time, so the cache and the base share one lifetime value. HasStatus and HasModified report true.
 */
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using EntityCache.Mapping.BusinessMappers.Scale;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Scale
{
    public class Scale_CommandCacheRepository : CacheRepository<Scale_CommandBusiness>, IScale_CommandRepository
    {
        IScale_CommandRepository _dbRepository;

        public override IItemAsyncMapper<Scale_CommandBusiness, Scale_CommandBusiness> Mapper => Scale_CommandMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_CommandBusiness> TimingCache { get; set; }

        public Scale_CommandCacheRepository(IScale_CommandRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, Scale_CommandBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }
    }
}
