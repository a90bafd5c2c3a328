/*
 * Wraps the customer-group-relation database repository in a cache layer keyed by string. It
 * supplies the mapper, the two flags and a TimingCache to the generic base and adds no queries of
 * its own. The constructor runs the base first, then builds the cache from ContextGuid, Mapper and
 * the caching time, and Dispose tears down only once.
 */
using EntityCache.Business.Customers;
using EntityCache.Core;
using EntityCache.Core.Repository.Customer;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Customer
{
    public class CustomerGroupRelationCacheRepository : CacheRepositoryNoGuiId<CustomerGroupRelationBusiness, string>, ICustomerGroupRelationRepository
    {
        public override IItemAsyncMapper<CustomerGroupRelationBusiness, CustomerGroupRelationBusiness> Mapper => CustomerGroupRelationMapper.Instance;
        /// <summary>
        /// Both flags are false, so these records have neither a toggleable active/inactive status
        /// nor creation/modification tracking.
        /// </summary>
        public override bool HasStatus => false;
        public override bool HasModified => false;
        public bool IsDisposed { get; private set; }
        protected override TimingCache<string, CustomerGroupRelationBusiness> TimingCache { get; set; }

        public CustomerGroupRelationCacheRepository(ICustomerGroupRelationRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<string, CustomerGroupRelationBusiness>(ContextGuid, Mapper, cachingTime);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // The flag is raised before cleanup, so a repeated call returns at the guard
                // above.
                IsDisposed = true;

                _dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private ICustomerGroupRelationRepository _dbRepository;
    }
}
