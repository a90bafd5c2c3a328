/*
 * Puts customer roles keyed by Guid behind a TimingCache via SyncCacheRepository, whose
 * constructor also takes a cachingEnable flag that defaults to true. The name lookup and the model
 * list query are forwarded to the wrapped repository. The TimingCache is built from ContextGuid,
 * the shared CustomerRoleMapper and CachingTime, and the repository is stored after it. Dispose
 * nulls the reference before the base disposes.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Customers;
using EntityCache.Core.Repository.Customer;
using PacketParser.Caching;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using Serilog;
using EntityCache.Mapping.BusinessMappers.Customer;

namespace EntityCache.Cache.Repository.Customer
{
    public class CustomerRoleCacheRepository : SyncCacheRepository<CustomerRoleBusiness>, ICustomerRoleRepository
    {
        #region Properties
        #region Mapping
        public override IItemAsyncMapper<CustomerRoleBusiness, CustomerRoleBusiness> Mapper
        {
            get
            {
                return CustomerRoleMapper.Instance;
            }
        }
        #endregion
        #region CacheImplementations
        public override bool HasStatus => true;

        public override bool HasModified => true;
        #endregion
        #region TimingCache
        protected override TimingCache<Guid, CustomerRoleBusiness> TimingCache { get; set; }
        #endregion
        private ICustomerRoleRepository _dbRepository;
        #endregion Properties

        public CustomerRoleCacheRepository(ICustomerRoleRepository dbRepo, int CachingTime, bool cachingEnable = true)
            : base(dbRepo, CachingTime, cachingEnable)
        {
            #region TimingCache
            // Built from the same CachingTime the base received; cachingEnable goes only to the
            // base, so this cache is created even when that flag is false.
            TimingCache = new TimingCache<Guid, CustomerRoleBusiness>(ContextGuid, Mapper, CachingTime);
            #endregion
            _dbRepository = dbRepo;
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // Forwarding methods called after this throw NullReferenceException.
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Logged and then rethrown, so callers still see the failure.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns a role found by its name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public Task<CustomerRoleBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(name, token, tranName);
        }

        public Task<System.Collections.Generic.IEnumerable<EntityCache.Models.Accounting.CustomerRoleModel>> GetAllModelAsync(bool? status, CancellationToken token, string tranName)
        {
            // Returns CustomerRoleModel objects, not the cached business type, so the results
            // bypass the mapper and TimingCache; a null status is passed on unchanged.
            return _dbRepository.GetAllModelAsync(status, token, tranName);
        }
    }
}
