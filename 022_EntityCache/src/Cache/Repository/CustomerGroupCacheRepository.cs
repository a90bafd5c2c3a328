/*
 * Customer groups are kept in a TimingCache keyed by guid, while the CacheName dictionary maps
 * group names to those guids so that lookups by name can use the timed cache. A name lookup
 * succeeds from memory only when both the name mapping and the timed entry still exist. Otherwise
 * it drops the name mapping, asks the database, and caches any result under both its guid and its
 * name. Counting and bulk saves go straight to the database repository.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository
{
    public class CustomerGroupCacheRepository : SyncCacheRepository<CusGroupBusiness>, ICustomerGroupRepository
    {
        private ICustomerGroupRepository dbRepository;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        protected override TimingCache<Guid, CusGroupBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<CusGroupBusiness, CusGroupBusiness> Mapper => CusGroupMapper.Instance;

        #region CacheName

        /// <summary>
        /// A name entry can outlive the timed entry it points to; GetAsync detects this and reloads
        /// from the database.
        /// </summary>
        private ConcurrentDictionary<string, Guid> CacheName = new ConcurrentDictionary<string, Guid>();

        #endregion

        public CustomerGroupCacheRepository(ICustomerGroupRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            // Built with the base class's ContextGuid, the CusGroupMapper and the same caching
            // time given to the base constructor.
            TimingCache = new TimingCache<Guid, CusGroupBusiness>(ContextGuid, Mapper, CachingTime);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                CacheName = null;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public async Task<CusGroupBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // Steps logged on failure: 1 name lookup, 2 timed lookup, 5 cache check, 10–12 stale
            // removal and database read, 13–15 caching the result, 16 return.
            var line = 0;
            try
            {
                CusGroupBusiness cusGroup = null;
                var res = false;
                line = 1;
                res = CacheName.TryGetValue(name, out var cusGuid);
                line = 2;
                if (res)
                {
                    res = TimingCache.TryGetValue(cusGuid, out cusGroup);
                }

                line = 5;
                // A mapped guid whose timed entry has expired or is null falls through to the
                // database.
                if (res && cusGroup != null) return cusGroup;
                line = 10;
                // Removing the stale mapping first means a group no longer in the database leaves
                // no name entry behind.
                CacheName.TryRemove(name, out cusGuid);
                line = 11;
                cusGroup = await dbRepository.GetAsync(name, token, tranName);
                line = 12;
                if (cusGroup != null)
                {
                    line = 13;
                    await TimingCache.UpdateTimeAsync(cusGroup.Guid, cusGroup, tranName);
                    line = 14;
                    // TryAdd keeps an existing mapping if a concurrent call added the same name
                    // first.
                    CacheName.TryAdd(name, cusGroup.Guid);
                    line = 15;
                }

                line = 16;
                return cusGroup;
            }
            catch (Exception e)
            {
                Log.Error(e, $"The Error Line Is :{line}");
                throw;
            }
        }

        public Task<int> CountInGroupActiveAsync(Guid selectedGroupGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return dbRepository.CountInGroupActiveAsync(selectedGroupGuid, token, tranName);
        }

        /// <summary>
        /// Saves only to the database; the name map and timed cache are not updated.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebCusGroup> items, CancellationToken token, string tranName)
        {
            return dbRepository.SaveRangeAsync(items, token, tranName);
        }
    }
}
