/*
 * Caches Scale_PrdGroupBusiness entities in front of a database repository of the same interface.
 * The constructor passes the repository, caching time and enable flag to CacheRepository, keeps
 * its own reference, and then creates a TimingCache keyed by Guid. Both status and modified flags
 * return true.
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
    public class Scale_PrdGroupCacheRepository : CacheRepository<Scale_PrdGroupBusiness>, IScale_PrdGroupRepository
    {
        IScale_PrdGroupRepository _dbRepository = null;
        public override IItemAsyncMapper<Scale_PrdGroupBusiness, Scale_PrdGroupBusiness> Mapper => Scale_PrdGroupMapper.Instance;
        public Scale_PrdGroupCacheRepository(IScale_PrdGroupRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {

            _dbRepository = dbRepository;

            // This assignment needs ContextGuid from the already constructed base, and it uses the
            // Scale_PrdGroupMapper singleton and the caching time the caller supplied.
            TimingCache = new TimingCache<Guid, Scale_PrdGroupBusiness>(ContextGuid, Mapper, CachingTime);

        }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_PrdGroupBusiness> TimingCache { get; set; }
    }
}
