/*
 * Puts an in-memory TimingCache keyed by Guid in front of an ICompactRepository, so reads try the
 * cache first and fall back to the database repository. Single-item reads load a missing entity
 * from the database and store it in the cache. GetAllAsync first fills the whole cache from the
 * database under a semaphore, then answers from the cache. A flag plus a non-empty cache mark that
 * full load as done, and the cache's collect event clears the flag so the next full read reloads.
 * Add and remove methods change only the cache, and most methods throw ObjectDisposedException
 * after Dispose.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using EntityCache.Core;
using System.Diagnostics;

namespace EntityCache.Cache
{

    /// <summary>
    /// T must expose a Guid, which is the cache key, and a context, so both the cache and the
    /// database repository can be used with the same entity type.
    /// </summary>
    public class CompactCacheRepository<T> : ICompactCacheRepository<T>
        where T : class, IHasGuid, IHasContext
    {
        /// <summary>
        /// Set to true after a full load. It is cleared by the collect handler or a failed load,
        /// and is read only through isCached.
        /// </summary>
        private bool _isCached;
        internal ICompactRepository<T> DbRepository { get; set; }
        bool _isDisposed;
        /// <summary>
        /// Shared by every read and write path. It is null after Dispose, which is why later calls
        /// rely on the IsDisposed checks.
        /// </summary>
        protected TimingCache<Guid, T> TimingCache;
        /// <summary>
        /// Assigned only by the two-argument constructor; the cache itself receives the constructor
        /// parameter directly.
        /// </summary>
        int cachingTime;
        public IItemAsyncMapper<T, T> MapperForCaching { get; set; }

        public bool IsDisposed
        {
            get { return _isDisposed; }
        }
        protected bool isCached
        {
            // Requires a non-empty cache as well as the flag. If the database returns zero rows,
            // the flag is set but Count() is 0, so every GetAllAsync queries the database again.
            get => _isCached && TimingCache.Count() > 0;
            set => _isCached = value;
        }

        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            // Counts come straight from the database, so between loads they can differ from what
            // GetAllAsync returns from the cache.
            return DbRepository.DbCountAsync(status, token, tranName);
        }

        public CompactCacheRepository(ICompactRepository<T> dbRepository, int CachingTime, IItemAsyncMapper<T, T> mapperForCaching)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            using (new JaegerMonitor(".ctor"))
            {
                try
                {
                    MapperForCaching = mapperForCaching;
                    DbRepository = dbRepository;
                    // DbRepository is assigned first because Context is read through it. When
                    // Context or its Guid is null, the fallback value is passed instead.
                    TimingCache = new TimingCache<Guid, T>(this.Context?.Guid ?? "", MapperForCaching, CachingTime);
                    // Subscribing here means any collection inside the cache resets the loaded
                    // flag, forcing the next GetAllAsync to reload from the database.
                    TimingCache.OnCollect += TimingCache_OnCollect;
                }
                catch (ThreadAbortException)
                {
                    // Thread aborts are rethrown without logging; every other exception is logged
                    // and then rethrown.
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        public WebContextHolder Context { get => DbRepository?.Context; }

        public string ContextGuid { get => Context?.Guid; }

        public CompactCacheRepository(ICompactRepository<T> dbRepository, int cachingTime)
            : this(dbRepository, cachingTime, null)
        {
            this.cachingTime = cachingTime;
        }

        [DebuggerStepThrough]
        public virtual async Task<T> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // Records how far the method got, so the error log shows which step failed.
            int line = 0;
            using (new JaegerMonitor(nameof(GetAsync)))
            {
                try
                {
                    // An empty Guid returns null without touching the cache or the database.
                    if (guid == Guid.Empty)
                        return null;
                    line = 1;
                    TimingCache.TryGetValue(guid, out var ret);
                    line = 2;
                    if (ret != null)
                        return ret;
                    else
                    {
                        line = 3;
                        ret = await DbRepository.GetAsync(guid, token, tranName);
                        line = 4;
                        // The object may have been disposed during the await, leaving TimingCache
                        // null, so the method returns without caching.
                        if (IsDisposed)
                            return null;
                        // Null results are not cached, so a Guid with no database row goes to the
                        // database on every call.
                        if (ret != null)
                            await TimingCache.UpdateTimeAsync(guid, ret, tranName);
                        line = 5;
                        return ret;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $@"IsDisposed:{IsDisposed}//Line:{line}");
                    throw;
                }
            }
        }


        public async Task<T> GetEntityAsync(Guid guid, bool loadFromDatabaseIfNotCached, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // Unlike GetAsync, this checks the cache even for an empty Guid. On a miss it loads
            // from the database only when the caller asks, and GetAsync then checks the cache
            // again.
            if (TimingCache.TryGetValue(guid, out var ret)) return ret;
            else if (loadFromDatabaseIfNotCached)
                return await GetAsync(guid, token, tranName);
            else
                return null;
        }

        public virtual T Get(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // Follows the same cache-then-database steps as GetAsync, but calls the synchronous
            // database Get.
            int line = 0;
            using (new JaegerMonitor(nameof(Get)))
            {
                try
                {
                    if (guid == Guid.Empty)
                        return null;
                    line = 1;
                    TimingCache.TryGetValue(guid, out var ret);
                    line = 2;
                    if (ret != null)
                        return ret;
                    else
                    {
                        line = 3;
                        ret = DbRepository.Get(guid, token, tranName);
                        line = 4;
                        if (IsDisposed)
                            return null;
                        if (ret != null)
                            TimingCache.UpdateTimeAsync(guid, ret, tranName);
                        line = 5;
                        return ret;
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $@"IsDisposed:{IsDisposed}//Line:{line}");
                    throw;
                }
            }
        }

        public virtual async Task<List<T>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            int line = 0;
            using (new JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    line = 1;
                    // Ensures the cache holds the full table (or a failed load was logged) before
                    // it is read.
                    await LoadCacheAsync(token, tranName);
                    line = 2;
                    var all = TimingCache?.GetAll();
                    // A null status returns everything in the cache. Otherwise the result is
                    // filtered on Status; for example, true keeps only the items whose Status is
                    // true.
                    return status == null ? all : all?.
                    Where(q => q.Status == status)?.
                    ToList();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $@"Line:{line}");
                    throw;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor(nameof(KeepRangeAsync)))
            {
                try
                {
                    // Finds the cached Guids that are not in items. For example, cache {A,B,C} and
                    // items {B} give unWanted {A,C}.
                    var unWanted = (await GetAllAsync(null, token, tranName)).Select(q => q.Guid).Except(items)?.ToList();
                    // Only the cache entries are removed; the database rows remain. Any exception
                    // is logged and recorded in the returned info instead of being thrown.
                    ret.AddReturnedValue(await RemoveRangeFromEntitiesAsync(unWanted, tryCount, token, tranName), ReturnedState.OK, "");
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex, "");
                }
                return ret;
            }
        }

        public async Task<ReturnedSaveFuncInfo> RemoveFromEntitiesAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (new JaegerMonitor(nameof(RemoveFromEntitiesAsync)))
            {
                try
                {
                    // A null or empty sequence does nothing. Each Guid goes through the
                    // single-item overload, which catches its own errors.
                    if (items != null && items.Count() > 0)
                        foreach (var item in items)
                        {
                            await RemoveFromEntitiesAsync(item, tryCount, token, tranName);
                        }

                    return new ReturnedSaveFuncInfo();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return new ReturnedSaveFuncInfo(ex, "");
                }
            }
        }

        public async Task<ReturnedSaveFuncInfo> RemoveFromEntitiesAsync(Guid item, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (new JaegerMonitor(nameof(RemoveFromEntitiesAsync)))
            {
                try
                {
                    // Removing a Guid that is not cached is harmless; the removed value is
                    // discarded.
                    TimingCache.TryRemove(item, out var ret);
                    return new ReturnedSaveFuncInfo();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return new ReturnedSaveFuncInfo(ex, "");
                }
            }
        }
        public async Task<ReturnedSaveFuncInfo> RemoveRangeFromEntitiesAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (new JaegerMonitor(nameof(RemoveRangeFromEntitiesAsync)))
            {
                try
                {
                    // A null items sequence throws here; the exception is caught below and
                    // returned as error info.
                    foreach (var item in items)
                    {
                        TimingCache.TryRemove(item, out _);
                    }
                    return new ReturnedSaveFuncInfo();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return new ReturnedSaveFuncInfo(ex, "");
                }
            }
        }

        protected async Task LoadCacheAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            int line = 0;
            using (new JaegerMonitor(nameof(LoadCacheAsync)))
                try
                {
                    line = 2;
                    // Checked first without the lock, so an already loaded cache costs no
                    // semaphore wait.
                    if (!isCached)
                    {
                        line = 3;

                        // Only one load at a time can pass through this semaphore from Locks.
                        await Locks.DbReadSemaphore.WaitAsync();
                        line = 4;
                        try
                        {
                            line = 5;
                            // Checked again after the wait, because another caller may have
                            // finished the load while this one was waiting.
                            if (!isCached)
                            {
                                line = 7;
                                // Reads all rows regardless of status; filtering happens later in
                                // GetAllAsync.
                                IEnumerable<T> tmp = await DbRepository.GetAllAsync(null, token, tranName);
                                line = 8;
                                if (tmp != null)
                                {
                                    foreach (var item in tmp)
                                    {
                                        if (item == null)
                                            continue;
                                        // Returning here leaves the flag unset; the finally block
                                        // still releases the semaphore.
                                        if (IsDisposed)
                                            return;
                                        line = 90;
                                        await TimingCache.UpdateTimeAsync(item.Guid, item, tranName);
                                        line = 10;
                                    }
                                }
                                line = 11;
                                // Reached only after every non-null row has been stored in the
                                // cache.
                                isCached = true;
                            }
                        }
                        finally
                        {
                            // Released in finally, so an exception or early return cannot leave
                            // the semaphore held.
                            Locks.DbReadSemaphore.Release();
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // A failed load is logged and swallowed, not thrown. The flag is cleared so
                    // the next GetAllAsync retries, and this call's caller reads whatever the
                    // cache already holds.
                    isCached = false;
                    Log.Error(ex, $"Line:{line}//IsDisposed:{IsDisposed}//TimingCache is null:{TimingCache == null}");
                }
        }

        /// <summary>
        /// Both arguments are ignored: a collection of any size clears the loaded flag. It writes
        /// the field directly rather than the isCached setter.
        /// </summary>
        private async Task TimingCache_OnCollect(object arg1, List<Guid> arg2)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            using (new JaegerMonitor(nameof(TimingCache_OnCollect)))
            {
                try
                {
                    _isCached = false;
                    return;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return;
                }
            }

        }

        [DebuggerStepThrough]
        public virtual async Task<ReturnedSaveFuncInfo> AddOrUpdateEntitiesAsync(T item, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Writes only to the cache, keyed by the item's own Guid; the database is not touched.
            await TimingCache.UpdateTimeAsync(item.Guid, item, tranName);

            return new ReturnedSaveFuncInfo();


        }

        [DebuggerStepThrough]
        public async Task<ReturnedSaveFuncInfo> AddRangeToEntitiesAsync(IEnumerable<T> items, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // Null or empty input does nothing, and null elements are skipped rather than cached.
            if (items != null && items.Count() > 0)
                foreach (var item in items)
                {
                    if (item == null)
                        continue;
                    await TimingCache.UpdateTimeAsync(item.Guid, item, tranName);
                }
            return new ReturnedSaveFuncInfo();
        }

        public virtual void Dispose()
        {
            // A second Dispose throws here, so the guard below is reached only on the first call.
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // The repository and the cache are disposed and set to null. After this, Context
                // and ContextGuid read as null.
                DbRepository?.Dispose();
                DbRepository = null;
                TimingCache?.Dispose();
                TimingCache = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


    }
}
