/*
 * Caches service receipt detail relation records in a TimingCache keyed by string and adds no
 * queries of its own. The constructor passes the repository and caching time to the base without
 * an enable flag and keeps the repository in a field. It then builds the cache from ContextGuid,
 * the mapper and the same caching time. HasStatus and HasModified both report false.
 */
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Mapping.BusinessMappers.Accounting.Hotel;
using PacketParser.Caching;
using PacketParser.Mapping;

namespace EntityCache.Cache.Repository.Accounting.Hotel
{
    public class ServiceReceiptDetailRelationCacheRepository : CacheRepositoryNoGuiId<ServiceReceiptDetailRelationBusiness, string>, IServiceReceiptDetailRelationRepository
    {
        IServiceReceiptDetailRelationRepository _dbRepository;

        public override IItemAsyncMapper<ServiceReceiptDetailRelationBusiness, ServiceReceiptDetailRelationBusiness> Mapper => ServiceReceieptDetailRelationMapper.Instance;

        public override bool HasStatus => false;

        public override bool HasModified => false;

        protected override TimingCache<string, ServiceReceiptDetailRelationBusiness> TimingCache { get; set; }

        public ServiceReceiptDetailRelationCacheRepository(IServiceReceiptDetailRelationRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<string, ServiceReceiptDetailRelationBusiness>(ContextGuid, Mapper, cachingTime);
        }
    }
}
