/*
 * Caches Scale_ReceiptDetailBusiness entities in front of a database repository implementing
 * IScale_ReceiptDetailRepository, the same contract this class offers. The base receives the
 * repository and caching settings first, and the constructor then creates a Guid-keyed
 * TimingCache. HasStatus and HasModified are set to true.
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
    public class Scale_ReceiptDetailCacheRepository : CacheRepository<Scale_ReceiptDetailBusiness>, IScale_ReceiptDetailRepository
    {
        /// <summary>
        /// Holds the same repository instance that was also handed to the base constructor.
        /// </summary>
        IScale_ReceiptDetailRepository _dbRepository = null;
        public override IItemAsyncMapper<Scale_ReceiptDetailBusiness, Scale_ReceiptDetailBusiness> Mapper => Scale_ReceiptDetailMapper.Instance;
        public Scale_ReceiptDetailCacheRepository(IScale_ReceiptDetailRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {

            _dbRepository = dbRepository;

            // Created only after the base constructor, so ContextGuid is taken from the base; the
            // mapper and caching time match those the base uses.
            TimingCache = new TimingCache<Guid, Scale_ReceiptDetailBusiness>(ContextGuid, Mapper, CachingTime);

        }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        protected override TimingCache<Guid, Scale_ReceiptDetailBusiness> TimingCache { get; set; }
    }
}
