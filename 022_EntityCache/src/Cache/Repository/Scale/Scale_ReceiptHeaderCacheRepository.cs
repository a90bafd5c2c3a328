/*
 * Caches Scale_ReceiptHeaderBusiness entities over a database repository with the same
 * IScale_ReceiptHeaderRepository contract. The constructor gives the repository and caching
 * options to CacheRepository, keeps a reference, and then builds a TimingCache keyed by Guid.
 * HasStatus and HasModified are overridden to true.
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
    public class Scale_ReceiptHeaderCacheRepository : CacheRepository<Scale_ReceiptHeaderBusiness>, IScale_ReceiptHeaderRepository
    {
        IScale_ReceiptHeaderRepository _dbRepository = null;
        public override IItemAsyncMapper<Scale_ReceiptHeaderBusiness, Scale_ReceiptHeaderBusiness> Mapper => Scale_ReceiptHeaderMapper.Instance;
        public Scale_ReceiptHeaderCacheRepository(IScale_ReceiptHeaderRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {

            _dbRepository = dbRepository;

            // Depends on the base having run first for ContextGuid; the cache shares the
            // Scale_ReceiptHeaderMapper singleton and the caller's CachingTime.
            TimingCache = new TimingCache<Guid, Scale_ReceiptHeaderBusiness>(ContextGuid, Mapper, CachingTime);

        }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_ReceiptHeaderBusiness> TimingCache { get; set; }
    }
}
