/*
 * Puts a timing cache keyed by string in front of an ICustomerReciptRepository by extending
 * CacheRepositoryNoGuiId. The constructor hands the database repository to the base class and also
 * keeps its own reference. It then builds the TimingCache from the base's ContextGuid, the shared
 * CustomerReciptMapper and the same caching time. The reciptGuid lookup skips that cache.
 */
using PacketParser.BusinessLayer;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Mapping.BusinessMappers.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Caching;
using PacketParser.Mapping;
using PacketParser.Filters.Hotel;


namespace EntityCache.Cache.Repository.Accounting.Hotel
{
    public class CustomerReciptCacheRepository: CacheRepositoryNoGuiId<CustomerReciptBusiness, string>, ICustomerReciptRepository
    {

        ICustomerReciptRepository _dbRepository;
        public override IItemAsyncMapper<CustomerReciptBusiness, CustomerReciptBusiness> Mapper => CustomerReciptMapper.Instance;
        public override bool HasStatus => false;
        public override bool HasModified => false;
        protected override TimingCache<string, CustomerReciptBusiness> TimingCache { get; set; }

        public CustomerReciptCacheRepository(ICustomerReciptRepository dbRepository, int cachingTime):base(dbRepository,cachingTime)
        {
            _dbRepository = dbRepository;
            // This runs after the base constructor, so ContextGuid already holds the base class's
            // value when the cache is created.
            TimingCache = new TimingCache<string, CustomerReciptBusiness>(ContextGuid, Mapper, cachingTime);
        }


        /// <summary>
        /// Goes straight to the database repository, and nothing it returns is put into
        /// TimingCache.
        /// </summary>
        public Task<IEnumerable<CustomerReciptBusiness>> GetAllAsync(Guid? reciptGuid, string tranName) => _dbRepository.GetAllAsync(reciptGuid, tranName);


    }
}
