/*
 * Puts a timing cache keyed by Guid in front of a database repository of customer addresses. The
 * base constructor gets the database repository, the caching time and a true flag. The constructor
 * then builds the cache from ContextGuid, the shared CustomerAddressMapper and that caching time.
 * Dispose does nothing once the object is disposed, and it logs and rethrows any error from the
 * base.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;

namespace EntityCache.Cache.Repository
{
    public class CustomerAddressCacheRepository : CacheRepository<CustomerAddressBusiness>, ICustomerAddressRepository
    {
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }

        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        public CustomerAddressCacheRepository(IRepository<CustomerAddressBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            // Mapper returns a static instance, so it can be used here before construction ends.
            TimingCache = new TimingCache<Guid, CustomerAddressBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, CustomerAddressBusiness> TimingCache { get; set; }

        


        public override IItemAsyncMapper<CustomerAddressBusiness, CustomerAddressBusiness> Mapper
        {
            get
            {
                return CustomerAddressMapper.Instance;
            }
        }

        public override void Dispose()
        {
            try
            {
                // Returns here on repeated calls, so base.Dispose runs at most once through this
                // path.
                if (IsDisposed)
                {
                    return;
                }
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }
    }
}
