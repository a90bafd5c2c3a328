/*
 * Caches Scale_SaleDetailBusiness entities in front of a database repository implementing the same
 * interface. The repository and caching settings go to CacheRepository first, the constructor
 * stores the repository, and then it builds a Guid-keyed TimingCache from the base's context Guid.
 * Both HasStatus and HasModified return true.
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
    public class Scale_SaleDetailCacheRepository : CacheRepository<Scale_SaleDetailBusiness>, IScale_SaleDetailRepository
    {
        IScale_SaleDetailRepository _dbRepository = null;
        public override IItemAsyncMapper<Scale_SaleDetailBusiness, Scale_SaleDetailBusiness> Mapper => Scale_SaleDetailMapper.Instance;
        /// <summary>
        /// cachingEnable is true when omitted; both caching arguments go to the base, and
        /// CachingTime is reused for the TimingCache.
        /// </summary>
        public Scale_SaleDetailCacheRepository(IScale_SaleDetailRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {

            _dbRepository = dbRepository;

            // ContextGuid comes from the already constructed base, and the mapper is the same
            // Scale_SaleDetailMapper singleton exposed above.
            TimingCache = new TimingCache<Guid, Scale_SaleDetailBusiness>(ContextGuid, Mapper, CachingTime);

        }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_SaleDetailBusiness> TimingCache { get; set; }
    }
}
