/*
 * Caches string setting values by key in front of a database repository. Reads check the
 * TimingCache first and fall back to the database on a miss, then store the fetched value so later
 * reads hit the cache. Saves write to the database first and refresh the cache only if the
 * database reports no error. Removes delete from the database and then evict the key. Read
 * failures are logged and rethrown, while save and remove failures are logged and returned inside
 * a ReturnedSaveFuncInfo instead of being thrown.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class LocalSettingCacheRepository : CacheRepositoryNoGuiId<LocalSettingBusiness, string>, ILocalSettingRepository
    {
        /// <summary>
        /// A separate flag from the base IsDisposed, so that repeated Dispose calls return early
        /// instead of disposing the cache twice.
        /// </summary>
        private bool _isDisposed;
        private ILocalSettingRepository dbRepository;
        #region Overrides

        public override bool HasStatus => true;
        public override bool HasModified => true;


        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                dbRepository = null;
                // The cache is disposed and nulled before base.Dispose, so any later read fails on
                // the null cache rather than serving stale values.
                TimingCache?.Dispose();
                TimingCache = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public override Task<ReturnedSaveFuncInfo> SaveAsync(LocalSettingBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            // Goes through the key/value overload, so entity saves follow the same
            // database-then-cache order.
            return SaveAsync(item.Key, item.Value, tryCount, token, tranName);
        }

        #endregion

        public LocalSettingCacheRepository(ILocalSettingRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            this.dbRepository = dbRepository ?? throw new ArgumentNullException(nameof(dbRepository));
            TimingCache = new TimingCache<string, LocalSettingBusiness>(ContextGuid, Mapper, CachingTime);
        }
       
        protected override TimingCache<string, LocalSettingBusiness> TimingCache { get; set; }


        public async Task<string> GetAsync(string key, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor(nameof(GetAsync)))
            {
                // Records the last step reached, so the error log shows which step failed, e.g.
                // Line:5 means the database call threw.
                int line = 0;
                try
                {
                    line = 1;
                    // A cached entry that is null counts as a miss and falls through to the
                    // database.
                    if(TimingCache.TryGetValue(key,out var item) && item != null)
                    {
                        return item.Value;
                    }
                    else
                    {
                        line = 5;
                        var result = await dbRepository.GetAsync(key, token, tranName);
                        line = 6;
                        // Null and empty results are not cached. If the database returns "" for a
                        // key, every GetAsync call for that key goes to the database again.
                        if (!string.IsNullOrEmpty(result))
                        {
                            line = 7;
                            await TimingCache.UpdateTimeAsync(key, new LocalSettingBusiness(ContextGuid) { Key = key, Value = result });
                        }
                        line = 9;
                        return result;
                    }
                    
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Line:{line}//IsDisposed:{IsDisposed}");
                    throw;
                }
            }
        }
        public string Get(string key, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor(nameof(Get)))
            {
                int line = 0;
                try
                {
                    line = 1;
                    if (TimingCache.TryGetValue(key, out var item) && item != null)
                    {
                        return item.Value;
                    }
                    else
                    {
                        line = 5;
                        var result = dbRepository.Get(key, token, tranName);
                        line = 6;
                        // Only null is excluded here, so an empty string is cached by Get even
                        // though GetAsync would not cache it.
                        if (result != null)
                        {
                            line = 7;
                            // The returned task is not awaited, so the value is returned while the
                            // cache update may still be running, and any failure in it is not
                            // caught here.
                            TimingCache.UpdateTimeAsync(key, new LocalSettingBusiness(ContextGuid) { Key = key, Value = result });
                        }
                        line = 9;
                        return result;
                    }

                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Line:{line}//IsDisposed:{IsDisposed}");
                    throw;
                }
            }
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(string name, string value, short tryCount, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor(nameof(SaveAsync)))
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    res.AddReturnedValue(
                        await dbRepository.SaveAsync(name, value, tryCount, token, tranName));
                    // Turns an error in the database result into an exception, which skips the
                    // cache update; the catch then records that exception in res.
                    res.throwExceptionIfError();
                    await TimingCache.UpdateTimeAsync(name, new LocalSettingBusiness(ContextGuid) { Key = name, Value = value});

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                return res;
            }
                
        }
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string name, short tryCount, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor(nameof(RemoveAsync)))
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    res.AddReturnedValue(
                        await dbRepository.RemoveAsync(name, tryCount, token, tranName));
                    // No error check comes before the eviction, unlike SaveAsync, so the key
                    // leaves the cache even when the database result reports an error.
                    TimingCache.TryRemove(name, out var removedItem);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                return res;
            }
                
        }

        public override IItemAsyncMapper<LocalSettingBusiness, LocalSettingBusiness> Mapper => LocalSettingMapper.Instance;
    }
}
