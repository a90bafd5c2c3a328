/*
 * Caches customer–receipt relation records in a TimingCache keyed by string instead of Guid. The
 * per-receipt list query is answered straight from the wrapped repository. The constructor passes
 * the repository and caching time to the base and keeps the repository for that query. It then
 * builds the cache from ContextGuid, the mapper and the same caching time.
 */
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Mapping.BusinessMappers.Accounting.Hotel;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Hotel
{
    public class CustomerReceiptRelationCacheRepository : CacheRepositoryNoGuiId<CustomerReceiptRelationBusiness, string>, ICustomerReceiptRelationRepository
    {
        ICustomerReceiptRelationRepository _dbRepository;

        public override IItemAsyncMapper<CustomerReceiptRelationBusiness, CustomerReceiptRelationBusiness> Mapper =>
            CustomerReceiptRelationMapper.Instance;

        /// <summary>
        /// Both flags report false to the base class, unlike the Guid-keyed repositories here that
        /// report true.
        /// </summary>
        public override bool HasStatus => false;

        public override bool HasModified => false;


        protected override TimingCache<string, CustomerReceiptRelationBusiness> TimingCache { get; set; }

        public CustomerReceiptRelationCacheRepository(ICustomerReceiptRelationRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache =
                new TimingCache<string, CustomerReceiptRelationBusiness>(ContextGuid, Mapper, cachingTime);
        }

        /// <summary>
        /// Reads through the repository only, so TimingCache is neither consulted nor filled by
        /// this list.
        /// </summary>
        public Task<IEnumerable<CustomerReceiptRelationBusiness>> GetAllAsync(Guid reciptGuid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(reciptGuid, token, tranName);
        }
    }
}
