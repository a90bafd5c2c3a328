/*
 * Puts the sale records handled here behind a Guid-keyed TimingCache and adds no queries of its
 * own. The constructor forwards the repository, caching time and enable flag to the base and keeps
 * the repository in a field. It then builds the cache from ContextGuid, the mapper and the same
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
    public class Scale_DibalSaleCacheRepository : CacheRepository<Scale_DibalSaleBusiness>, IScale_DibalSaleRepository
    {
        IScale_DibalSaleRepository _dbRepository;

        public override IItemAsyncMapper<Scale_DibalSaleBusiness, Scale_DibalSaleBusiness> Mapper => Scale_DibalSaleMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_DibalSaleBusiness> TimingCache { get; set; }

        public Scale_DibalSaleCacheRepository(IScale_DibalSaleRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, Scale_DibalSaleBusiness>(this.ContextGuid, this.Mapper, CachingTime);

        }
    }
}
