/*
 * Keeps a Guid-keyed database repository and an optional timed cache in step. Writes always go to
 * the database first, and the cache is updated only from results the database accepted. The data
 * methods begin with ThrowIfDisposed, so after Dispose they throw instead of reaching the released
 * repository. Single reads check the cache, fall back to the database and store what they find,
 * while GetAllAsync and DbCountAsync pass straight through. LoadCacheAsync lets a derived class
 * prefill the cache once, serialized by a semaphore and remembered in a volatile flag. Removals
 * clear the cache whenever one exists, even with caching disabled.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache
{
    /// <summary>
    /// Read-through cache over a Guid-keyed database repository: reads are served from TimingCache
    /// when the item is held there and loaded from DbRepository (then cached) when not; writes go to
    /// DbRepository first and the cache follows the stored result. With cachingEnable false every
    /// call goes straight to the database. The derived repository creates TimingCache in its
    /// constructor (it needs Mapper and ContextGuid, both ready once this constructor has run).
    /// </summary>
    public abstract class CacheRepository<T> : IRepository<T>, IDisposable where T : class, IHasJustGuid, IHasContext
    {
        /// <summary>
        /// Null until the derived class assigns it; while it is null, UseCache is false, so reads
        /// and saves bypass the cache and Count returns 0.
        /// </summary>
        protected abstract TimingCache<Guid, T> TimingCache { get; set; }
        public abstract IItemAsyncMapper<T, T> Mapper { get; }
        public abstract bool HasStatus { get; }
        public abstract bool HasModified { get; }

        protected IRepository<T> DbRepository { get; set; }
        protected int CachingTime { get; set; }
        protected bool CachingEnable { get; set; }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Yields null once disposed, since DbRepository is cleared then.
        /// </summary>
        public WebContextHolder Context => DbRepository?.Context;
        /// <summary>
        /// Null when there is no context, which includes every call after Dispose.
        /// </summary>
        public string ContextGuid => Context?.Guid;

        /// <summary>
        /// CachingTime is only stored here; nothing in this class reads it.
        /// </summary>
        protected CacheRepository(IRepository<T> dbRepository, int CachingTime, bool cachingEnable = true)
        {
            DbRepository = dbRepository;
            this.CachingTime = CachingTime;
            CachingEnable = cachingEnable;
        }

        /// <summary>
        /// Both conditions matter: Dispose nulls TimingCache, so UseCache also turns false after
        /// disposal even when caching was enabled.
        /// </summary>
        private bool UseCache => CachingEnable && TimingCache != null;

        /// <summary>
        /// Volatile so that the unlocked first check in LoadCacheAsync sees a true written by
        /// another thread. In this class it only moves from false to true, so a full load completes
        /// at most once per instance.
        /// </summary>
        private volatile bool _isCached;
        /// <summary>
        /// One permit, so only one caller runs the database load at a time; the others wait and
        /// then find the flag set.
        /// </summary>
        private readonly SemaphoreSlim _loadSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Fills the cache with every row of the store once, before a read that works on the
        /// cached set; with caching off it does nothing.
        /// </summary>
        protected async Task LoadCacheAsync(CancellationToken token, string tranName)
        {
            ThrowIfDisposed();
            if (_isCached || !UseCache)
                return;
            // The wait honours the token; a cancelled wait throws before the try, so the finally
            // below never releases a permit it did not take.
            await _loadSemaphore.WaitAsync(token);
            try
            {
                // Second check after acquiring the permit: a caller that queued while another
                // caller was loading returns here without reading the database again.
                if (_isCached)
                    return;
                var rows = await DbRepository.GetAllAsync(null, token, tranName);
                foreach (var row in rows ?? Enumerable.Empty<T>())
                {
                    if (row == null)
                        continue;
                    // Disposal during the loop stops the load without setting _isCached;
                    // TimingCache may already be null at that point.
                    if (IsDisposed)
                        return;
                    await TimingCache.UpdateTimeAsync(row.Guid, row, tranName);
                }
                // Set only after every row is stored; an exception from the database or the cache
                // leaves it false, so the next call retries the whole load.
                _isCached = true;
            }
            finally
            {
                // Released in finally so that a failed or cancelled load does not block later
                // callers.
                _loadSemaphore.Release();
            }
        }

        private void ThrowIfDisposed()
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
        }

        /// <summary>
        /// Counts only what is held in the cache, not the store.
        /// </summary>
        public int Count() => TimingCache?.Count() ?? 0;

        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            return DbRepository.DbCountAsync(status, token, tranName);
        }

        public virtual async Task<T> GetAsync(Guid guid, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            // A held null counts as a miss and falls through to the database.
            if (UseCache && TimingCache.TryGetValue(guid, out var cached) && cached != null)
                return cached;
            var item = await DbRepository.GetAsync(guid, token, tranName);
            if (item != null && UseCache)
            {
                await TimingCache.UpdateTimeAsync(guid, item, tranName);
                // Returns the instance the cache now holds, which can differ from item when the
                // cache maps what it stores; if there is no entry, the database instance is
                // returned.
                if (TimingCache.TryGetValue(guid, out var held) && held != null)
                    return held;
            }
            return item;
        }

        public virtual T Get(Guid guid, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            if (UseCache && TimingCache.TryGetValue(guid, out var cached) && cached != null)
                return cached;
            var item = DbRepository.Get(guid, token, tranName);
            if (item != null && UseCache)
                TimingCache.UpdateTimeAsync(guid, item, tranName).GetAwaiter().GetResult();
            return item;
        }

        /// <summary>
        /// Goes straight to the database; the row read refreshes the cached copy.
        /// </summary>
        public virtual async Task<T> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            var item = await DbRepository.GetFromDatabaseAsync(guid, token, tranName);
            if (item != null && UseCache)
                await TimingCache.UpdateTimeAsync(guid, item, tranName);
            return item;
        }

        public virtual Task<IEnumerable<T>> GetAllAsync(bool? status, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            return DbRepository.GetAllAsync(status, token, tranName);
        }

        public virtual Task<IEnumerable<T>> GetAllAsync(CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            return DbRepository.GetAllAsync(token, tranName);
        }

        public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            try
            {
                var ret = await DbRepository.SaveAsync(item, tryCount, token, tranName);
                // A save that reports an error leaves the cached copy as it was.
                if (!ret.HasError && item != null && UseCache)
                    await TimingCache.UpdateTimeAsync(item.Guid, item, tranName);
                return ret;
            }
            catch (Exception e)
            {
                // Exceptions become a failed ReturnedSaveFuncInfo; the ObjectDisposedException
                // from ThrowIfDisposed is raised outside the try and still propagates.
                Log.Error(e, "");
                return new ReturnedSaveFuncInfo(e);
            }
        }

        public virtual async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            var ret = new ReturnedSaveFuncInfo();
            // Null or empty input returns an error-free result without a database call.
            if (items == null || !items.Any()) return ret;
            try
            {
                ret.AddReturnedValue(await DbRepository.SaveRangeAsync(items, tryCount, token, tranName));
                if (!ret.HasError && UseCache)
                    foreach (var item in items.Where(p => p != null))
                        await TimingCache.UpdateTimeAsync(item.Guid, item, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        public virtual async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            var ret = await DbRepository.RemoveAsync(guid, tryCount, token, tranName);
            // Checks TimingCache rather than UseCache, so the entry is dropped even when caching
            // is disabled.
            if (!ret.HasError)
                TimingCache?.TryRemove(guid, out _);
            return ret;
        }

        /// <summary>
        /// Keeps the listed Guids in the store; cached items outside the list are dropped too.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            var ret = await DbRepository.KeepRangeAsync(items, tryCount, token, tranName);
            if (!ret.HasError && TimingCache != null)
            {
                // A null items gives an empty keep set, so every cached item is dropped. Example:
                // the cache holds A, B and C and items is A, so drop is B and C.
                var keep = new HashSet<Guid>(items ?? Enumerable.Empty<Guid>());
                var drop = TimingCache.GetAll()?.Where(p => p != null && !keep.Contains(p.Guid)).Select(p => p.Guid).ToList();
                if (drop?.Count > 0)
                    TimingCache.Clear(drop);
            }
            return ret;
        }

        public virtual async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null)
        {
            ThrowIfDisposed();
            var ret = await DbRepository.DeleteRangeAsync(items, tryCount, token, tranName);
            // A null list skips clearing even when the database call succeeded.
            if (!ret.HasError && items != null)
                TimingCache?.Clear(items);
            return ret;
        }

        #region IDisposable Support
        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Idempotent: releases the database repository and the cache once.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed) return;
                // Set before anything is released, so a second call returns at once and running
                // operations that check IsDisposed stop.
                IsDisposed = true;
                DbRepository?.Dispose();
                DbRepository = null;
                // If this or DbRepository.Dispose throws, the exception is logged and the later
                // steps are skipped, but IsDisposed stays true.
                TimingCache?.ClearAll();
                TimingCache?.Dispose();
                TimingCache = null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion
    }
}
