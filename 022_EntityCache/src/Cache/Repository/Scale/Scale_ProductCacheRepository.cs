/*
 * Caches Scale_ProductBusiness entities over a database repository of the same interface. The
 * constructor forwards the repository and caching options to CacheRepository, stores the
 * repository, and builds a TimingCache keyed by Guid from the base's context Guid. HasStatus and
 * HasModified report true.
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
    public class Scale_ProductCacheRepository : CacheRepository<Scale_ProductBusiness>, IScale_ProductRepository
    {
        IScale_ProductRepository _dbRepository = null;
        public override IItemAsyncMapper<Scale_ProductBusiness, Scale_ProductBusiness> Mapper => Scale_ProductMapper.Instance;
        public Scale_ProductCacheRepository(IScale_ProductRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {

            _dbRepository = dbRepository;

            // The cache is built from the Scale_ProductMapper singleton and the same CachingTime
            // the base received, with ContextGuid already available from the base.
            TimingCache = new TimingCache<Guid, Scale_ProductBusiness>(ContextGuid, Mapper, CachingTime);

        }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_ProductBusiness> TimingCache { get; set; }
    }
}
