/*
 * Caches Scale_SalesBusiness entities over a database repository of the same
 * IScale_SalesRepository contract. The constructor passes the repository and caching options to
 * CacheRepository, keeps a reference, and then assigns a TimingCache keyed by Guid. HasStatus and
 * HasModified are fixed to true.
 */
using EntityCache.Business.Scale;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using EntityCache.Core;
using EntityCache.Core.Repository.Scale;
using PacketParser.EventArgs;
using System;
using EntityCache.Mapping.BusinessMappers.Scale;

namespace EntityCache.Cache.Repository.Scale
{
    public class Scale_SalesCacheRepository : CacheRepository<Scale_SalesBusiness>, IScale_SalesRepository
    {
        IScale_SalesRepository _dbRepository = null;
        public override IItemAsyncMapper<Scale_SalesBusiness, Scale_SalesBusiness> Mapper => Scale_SalesMapper.Instance;
        public Scale_SalesCacheRepository(IScale_SalesRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {

            _dbRepository = dbRepository;

            // Builds the cache after the base constructor, using its ContextGuid together with the
            // Scale_SalesMapper singleton and the given CachingTime.
            TimingCache = new TimingCache<Guid, Scale_SalesBusiness>(ContextGuid, Mapper, CachingTime);

        }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_SalesBusiness> TimingCache { get; set; }
    }
}
