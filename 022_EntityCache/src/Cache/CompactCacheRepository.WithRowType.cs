/*
 * Wraps a Guid-keyed database repository with an in-memory TimingCache so that reads check the
 * cache first and fall back to DbRepository. Single-item reads store each non-null database result
 * in the cache. GetAllAsync first calls LoadCacheAsync, which loads all rows with status true into
 * the cache under a shared semaphore and is skipped while the cached flag holds and the cache is
 * non-empty. The cache's OnCollect event clears that flag. The add and remove methods only call
 * TimingCache, never DbRepository, and every method throws ObjectDisposedException once Dispose
 * has run.
 */
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using EntityCache.Core;

namespace EntityCache.Cache
{
    /// <summary>
    /// T is the cached entity type; U is only passed on as the second type argument of
    /// ICompactRepository.
    /// </summary>
    public class CompactCacheRepository<T, U> : ICompactCacheRepository<T, U>
        where T : class, IHasGuid, IHasContext
        where U : class, IHasGuid, new()

    {
        #region variable

        /// <summary>
        /// Read through isCached; cleared by the OnCollect handler and when a load fails.
        /// </summary>
        private bool _isCached;
        /// <summary>
        /// Set once by Dispose; every public method except Dispose checks it first.
        /// </summary>
        private bool _isDisposed;

        #endregion variable

        #region interface

        /// <summary>
        /// The constructor hands this same mapper to TimingCache, so assigning the property later
        /// does not change the mapper the cache already holds.
        /// </summary>
        public IItemAsyncMapper<T, T> MapperForCaching { get; set; } = null;

        #region state

        public bool IsDisposed { get { return _isDisposed; } }

        /// <summary>
        /// Both the flag and a non-empty cache are required, so a cache emptied by expiry counts as
        /// not loaded even if the flag is still true.
        /// </summary>
        protected bool isCached { get { return (_isCached && TimingCache.Count() > 0); } set { _isCached = value; } }

        #endregion state

        #region DB

        /// <summary>
        /// Context and ContextGuid read through this, and it is null after Dispose.
        /// </summary>
        internal ICompactRepository<T, U> DbRepository { get; set; }

        /// <summary>
        /// Goes straight to the database, so the count can differ from what the cache currently
        /// holds.
        /// </summary>
        public Task<int> DbCountAsync(bool? status, string tranName)
        {
            return DbRepository.DbCountAsync(status, tranName);
        }

        #region ctor

        /// <summary>
        /// Keyed by entity Guid and created in the constructor with the context Guid, the caching
        /// mapper and the caching time.
        /// </summary>
        protected TimingCache<Guid, T> TimingCache = null;

        /// <summary>
        /// ctor
        /// </summary>
        public CompactCacheRepository(ICompactRepository<T, U> dbRepository, int CachingTime, IItemAsyncMapper<T, T> mapperForCaching)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            using (new JaegerMonitor())
            {
                try
                {
                    MapperForCaching = mapperForCaching;

                    // Must be assigned before TimingCache is built, because Context reads
                    // DbRepository. A null argument throws here, and the catch below logs it, so
                    // construction still completes with TimingCache left null.
                    DbRepository = dbRepository ?? throw new ArgumentNullException(nameof(dbRepository));
                    TimingCache = new TimingCache<Guid, T>(Context.Guid, mapperForCaching, CachingTime);
                    // Each collection pass clears the cached flag, so the next GetAllAsync reloads
                    // from the database.
                    TimingCache.OnCollect += TimingCache_OnCollect;
                }
                catch (System.Threading.ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    // Errors are logged rather than rethrown, so the object may exist only partly
                    // set up.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        #endregion ctor

        public WebContextHolder Context
        {
            get
            {
                return DbRepository?.Context;
            }
        }

        public string ContextGuid
        {
            get
            {
                return Context.Guid;
            }
        }

        /// <summary>
        /// Only the two-argument constructor assigns this; the three-argument one passes the time
        /// straight to TimingCache.
        /// </summary>
        private int cachingTime;

        /// <summary>
        /// This overload builds the cache without a caching mapper and stores the caching time.
        /// </summary>
        public CompactCacheRepository(ICompactRepository<T, U> dbRepository, int cachingTime)
            : this(dbRepository, cachingTime, null)
        {
            // Runs after the chained constructor, which has already built TimingCache with a null
            // mapper.
            this.cachingTime = cachingTime;
        }

        #endregion DB

        #region read

        public virtual async Task<T> GetAsync(Guid guid, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            // Records the last step reached so that the error log shows where a failure happened.
            int line = 0;
            using (new JaegerMonitor())
            {
                try
                {
                    // An empty Guid returns null without touching the cache or the database.
                    if (guid == Guid.Empty)
                        return null;

                    line = 1;
                    TimingCache.TryGetValue(guid, out T ret);

                    line = 2;
                    if (ret != null)
                    {
                        return ret;
                    }

                    line = 3;
                    ret = await DbRepository.GetAsync(guid, tranName);

                    line = 4;
                    //if after receiving db
                    if (this.IsDisposed)
                    {
                        return null;
                    }

                    // Only non-null results are cached, so a Guid missing from the database
                    // reaches the database on every call.
                    if (ret != null)
                        await TimingCache.UpdateTimeAsync(guid, ret, tranName);

                    line = 5;
                    return ret;
                }
                catch (System.Threading.ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    // Exceptions are logged and swallowed, so the caller gets null both for a
                    // missing entity and for a failure.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"IsDisposed:{IsDisposed}//Line:{line}");
                }
                return null;
            }
        }
        /// <summary>
        /// Synchronous counterpart of GetAsync, following the same order of cache lookup, database
        /// read, disposal check and cache update.
        /// </summary>
        public virtual T Get(Guid guid, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            using (new JaegerMonitor())
            {
                int line = 0;
                try
                {
                    if (guid == Guid.Empty)
                        return default;

                    line = 1;
                    TimingCache.TryGetValue(guid, out T ret);

                    line = 2;
                    if (ret != null)
                    {
                        return ret;
                    }

                    line = 3;
                    ret = DbRepository.Get(guid, tranName);

                    line = 4;
                    //if after receiving db
                    if (this.IsDisposed)
                    {
                        return default;
                    }

                    // The returned task is not awaited, so the entry may be stored after Get has
                    // returned.
                    if (ret != null)
                        TimingCache.UpdateTimeAsync(guid, ret, tranName);

                    line = 5;
                    return ret;
                }
                catch (System.Threading.ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"IsDisposed:{IsDisposed}//Line:{line}");
                }
                return default;
            }
        }

        public virtual async Task<IEnumerable<T>> GetAllAsync(bool? status, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            int line = 0;
            using (new JaegerMonitor())
            {
                try
                {
                    line = 1;
                    // Fills the cache from the database unless isCached already holds.
                    await LoadCacheAsync(tranName);

                    line = 2;
                    // Returns whatever the cache holds, including entities of any status added
                    // through the write methods, even though the load reads only status true.
                    List<T> ret = TimingCache?.GetAll();

                    // A null status returns every cached entry; otherwise the filter is lazy and
                    // runs when the caller enumerates. For example, with a cache of {A:true,
                    // B:false} and status false, only B is returned.
                    var qu = !status.HasValue ? ret : ret?.Where(q => q.Status == status.Value);

                    return qu;
                }
                catch (System.Threading.ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                    // Null on failure; KeepRangeAsync then fails inside its own catch when it
                    // calls Select on this result.
                    return null;
                }
            }
        }
        #endregion read

        #region write

        /// <summary>
        /// Stores or refreshes the item in the cache only and always returns an empty result.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> AddOrUpdateEntitiesAsync(T item, short tryCount, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            await TimingCache.UpdateTimeAsync(item.Guid, item, tranName);

            return new ReturnedSaveFuncInfo();
        }

        public async Task<ReturnedSaveFuncInfo> AddRangeToEntitiesAsync(IEnumerable<T> items, short tryCount, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            // Null or empty input does nothing; Count() enumerates the sequence once before the
            // foreach enumerates it again.
            if (items != null && items.Count() > 0)
            {
                foreach (var item in items)
                {
                    // Null entries are skipped instead of failing the whole batch.
                    if (item == null) continue;

                    await TimingCache.UpdateTimeAsync(item.Guid, item, tranName);
                }
            }
            return new ReturnedSaveFuncInfo();
        }

        #endregion write

        #endregion interface

        #region method

        protected async Task LoadCacheAsync(string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            int line = 0;
            using (new JaegerMonitor())
            {
                try
                {
                    line = 2;
                    // Fast path taken without the lock.
                    if (isCached)
                        return;

                    line = 3;
                    // Serialises loads with every other holder of the same semaphore.
                    await Locks.DbReadSemaphore.WaitAsync();

                    line = 4;
                    try
                    {
                        line = 5;
                        // Checked again because another caller may have filled the cache while
                        // this one waited.
                        if (isCached)
                            return;

                        line = 7;
                        // Only rows with status true are loaded.
                        var list = await DbRepository.GetAllAsync(true, tranName);

                        line = 8;
                        if (list != null)
                        {
                            foreach (var item in list)
                            {
                                if (item == null) continue;
                                line = 90;
                                await TimingCache.UpdateTimeAsync(item.Guid, item, tranName);
                                line = 10;
                            }
                        }

                        line = 11;
                    }
                    finally
                    {
                        // Runs on every path out of the try, including the early return after the
                        // second check, so the semaphore is always released.
                        Locks.DbReadSemaphore.Release();
                    }
                }
                catch (System.Threading.ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    // A failed load clears the flag so that the next call retries.
                    isCached = false;
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//IsDisposed:{IsDisposed}//TimingCache is null:{TimingCache == null}");
                }
            }
        }

        #region async cache

        /// <summary>
        /// The list of collected Guids is not read; the handler only clears the flag.
        /// </summary>
        private async Task TimingCache_OnCollect(object arg1, List<Guid> arg2)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            using (new JaegerMonitor())
            {
                try
                {
                    _isCached = false;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        #endregion async cache

        #endregion method

        #region DB

        #region read

        /// <summary>
        /// Same as GetAsync, cache first and then the database.
        /// </summary>
        public Task<T> GetEntityAsync(Guid guid, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return GetAsync(guid, tranName);
        }

        #endregion read

        #region write

        public async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor())
            {
                try
                {
                    // Loads the cache, then collects the cached Guids that are absent from items.
                    // For example, with a cache of {A, B, C} and items {B}, the orphans are A and
                    // C. A null items argument throws here and is recorded in ret.
                    var orphans = (await GetAllAsync(null, tranName)).Select(q => q.Guid).Except(items)?.ToList();
                    // Merges the removal result into the returned info.
                    ret.AddReturnedValue(await RemoveRangeFromEntitiesAsync(orphans, tryCount, tranName));
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveFromEntitiesAsync(IEnumerable<Guid> items, short tryCount, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            using (new JaegerMonitor())
            {
                try
                {
                    // Null or empty input returns success without removing anything.
                    if (items != null && items.Count() > 0)
                    {
                        foreach (var item in items)
                        {
                            // Uses the single-Guid overload, whose errors are returned rather than
                            // thrown, so one failure does not stop the loop.
                            await RemoveFromEntitiesAsync(item, tryCount, tranName);
                        }
                    }

                    return new ReturnedSaveFuncInfo();
                }
                catch (System.Threading.ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }


        public async Task<ReturnedSaveFuncInfo> RemoveFromEntitiesAsync(Guid item, short tryCount, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            using (new JaegerMonitor())
            {
                try
                {
                    // Removes from the cache only, and a Guid that is not present is ignored.
                    TimingCache.TryRemove(item, out T _);
                    return new ReturnedSaveFuncInfo();
                }
                catch (System.Threading.ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }

        public async Task<ReturnedSaveFuncInfo> RemoveRangeFromEntitiesAsync(IEnumerable<Guid> items, short tryCount, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            using (new JaegerMonitor())
            {
                try
                {
                    // A null sequence throws NullReferenceException here, which the catch below
                    // returns as a failed result.
                    foreach (var item in items)
                    {
                        TimingCache.TryRemove(item, out T _);
                    }
                    return new ReturnedSaveFuncInfo();
                }
                catch (System.Threading.ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }

        #endregion write

        #endregion DB

        #region Dispose

        public virtual void Dispose()
        {
            try
            {
                // Calling Dispose again does nothing.
                if (_isDisposed)
                    return;

                // Set before releasing resources so that methods running concurrently see the
                // object as disposed.
                _isDisposed = true;

                DbRepository?.Dispose();
                DbRepository = null;

                TimingCache?.Dispose();
                // A GetAsync that is still awaiting the database checks IsDisposed before it uses
                // this field again.
                TimingCache = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        #endregion Dispose
    }
}
