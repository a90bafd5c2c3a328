/*
 * Caches Scale_PrdVahedBusiness entities for a wrapped database repository that exposes the same
 * IScale_PrdVahedRepository contract. After the base constructor receives the repository and
 * caching settings, this class sets up a Guid-keyed TimingCache. HasStatus and HasModified are
 * overridden to true.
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
    public class Scale_PrdVahedCacheRepository : CacheRepository<Scale_PrdVahedBusiness>, IScale_PrdVahedRepository
    {
        IScale_PrdVahedRepository _dbRepository = null;
        public override IItemAsyncMapper<Scale_PrdVahedBusiness, Scale_PrdVahedBusiness> Mapper => Scale_PrdVahedMapper.Instance;
        /// <summary>
        /// cachingEnable defaults to true when omitted; CachingTime goes both to the base and to
        /// the TimingCache built below.
        /// </summary>
        public Scale_PrdVahedCacheRepository(IScale_PrdVahedRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {

            _dbRepository = dbRepository;

            TimingCache = new TimingCache<Guid, Scale_PrdVahedBusiness>(ContextGuid, Mapper, CachingTime);

        }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// The settable override lets the constructor assign the cache after the base has run.
        /// </summary>
        protected override TimingCache<Guid, Scale_PrdVahedBusiness> TimingCache { get; set; }
    }
}
