/*
 * Customer titles are cached by guid in a TimingCache, and the CacheName dictionary maps each
 * title name to its guid for name lookups. GetAsync returns the cached title when both the name
 * mapping and the timed entry exist. Otherwise it removes the name, loads the title from the
 * database, and caches any result under both its guid and its name. Dispose clears both references
 * before the base class disposes.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository
{
    public class CustomerTitleCacheRepository : SyncCacheRepository<CusTitleBusiness>, ICustomerTitleRepository
    {
        private ICustomerTitleRepository Dbrepository;
        public override bool HasStatus => true;
        public override bool HasModified => true;

        #region CacheName

        private ConcurrentDictionary<string, Guid> CacheName = new ConcurrentDictionary<string, Guid>();

        #endregion

        public CustomerTitleCacheRepository(ISyncRepository<CusTitleBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // Throws InvalidCastException if the repository does not also implement
            // ICustomerTitleRepository, which is needed for the name query.
            Dbrepository = (ICustomerTitleRepository)dbRepository;

            // The timed cache shares the base's ContextGuid, the CusTitleMapper and the caching
            // time passed to the base.
            TimingCache = new TimingCache<Guid, CusTitleBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, CusTitleBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<CusTitleBusiness, CusTitleBusiness> Mapper => CusTitleMapper.Instance;


        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                CacheName = null;
                Dbrepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public async Task<CusTitleBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            try
            {
                // This check sits inside the try, so a call after disposal is logged before the
                // exception reaches the caller.
                if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
                CusTitleBusiness CusTiile = null;
                var res = false;
                if (CacheName.TryGetValue(name, out var cusGuid))
                {
                    res = TimingCache.TryGetValue(cusGuid, out CusTiile);
                }

                if (res && CusTiile != null)
                    return CusTiile;
                // Drops a name whose timed entry has expired so it cannot point at a missing
                // title; a title not found in the database leaves no mapping.
                CacheName.TryRemove(name, out cusGuid);
                CusTiile = await Dbrepository.GetAsync(name, token, tranName);
                if (CusTiile != null)
                {
                    await TimingCache.UpdateTimeAsync(CusTiile.Guid, CusTiile, tranName);
                    // TryAdd leaves any mapping a concurrent call already added for this name.
                    CacheName.TryAdd(name, CusTiile.Guid);
                }

                return CusTiile;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
