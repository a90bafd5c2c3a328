/*
 * Caches Scale_PRDBusiness entities in front of a database repository that implements the same
 * interface. The constructor hands that repository and the caching settings to CacheRepository and
 * then builds a Guid-keyed TimingCache. HasStatus and HasModified are both fixed to true.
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
    public class Scale_PRDCacheRepository : CacheRepository<Scale_PRDBusiness>, IScale_PRDRepository
    {
        IScale_PRDRepository _dbRepository = null;
        public override IItemAsyncMapper<Scale_PRDBusiness, Scale_PRDBusiness> Mapper => Scale_PRDMapper.Instance;
        public Scale_PRDCacheRepository(IScale_PRDRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {

            _dbRepository = dbRepository;

            // Runs after the base constructor, so ContextGuid is read from the base; the cache
            // reuses the mapper singleton and the same CachingTime given to the base.
            TimingCache = new TimingCache<Guid, Scale_PRDBusiness>(ContextGuid, Mapper, CachingTime);

        }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_PRDBusiness> TimingCache { get; set; }
    }
}
