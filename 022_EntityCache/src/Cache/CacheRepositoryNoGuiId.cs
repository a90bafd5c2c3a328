/*
 * Wraps an INoGuidRepository so reads, counts and saves go straight to it, while a subclass
 * supplies a TimingCache and mapper. Shared state is the wrapped repository plus that cache, and
 * only Count and Dispose touch the cache here. Save methods turn exceptions into a
 * ReturnedSaveFuncInfo, whereas GetAllAsync logs and rethrows. Disposal tears down both the
 * repository and the cache, after which calls fail with ObjectDisposedException.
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


    public abstract class CacheRepositoryNoGuiId<T, TCacheKey> : INoGuidRepository<T>, IDisposable where T : class, IHasContext
    {

        protected abstract TimingCache<TCacheKey, T> TimingCache { get; set; }
        public abstract IItemAsyncMapper<T, T> Mapper { get;  }
        public abstract bool HasStatus { get; }
        public abstract bool HasModified { get; }
        /// <summary>
        /// Null once disposed, because Dispose clears DbRepository; ContextGuid follows it to null.
        /// </summary>
        public WebContextHolder Context => DbRepository?.Context;
        public string ContextGuid => Context?.Guid;
        protected INoGuidRepository<T> DbRepository { get; set; }

        /// <summary>
        /// Counts rows in the database, unlike Count, which counts entries held in the timing
        /// cache.
        /// </summary>
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            return DbRepository.DbCountAsync(status, token, tranName);
        }

        /// <summary>
        /// Stored for subclasses; nothing in this class reads it.
        /// </summary>
        protected int CachingTime { get; set; }
        protected CacheRepositoryNoGuiId(INoGuidRepository<T> dbRepository, int cachingTime)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                DbRepository = dbRepository;
                CachingTime = cachingTime;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Counts entries in the subclass-supplied timing cache, not in the database.
        /// </summary>
        public int Count()
        {
            return TimingCache.Count();
        }
        public virtual async Task<IEnumerable<T>> GetAllAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            try
            {
                return await DbRepository.GetAllAsync(token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, $"IsDisposed:{IsDisposed}");
                throw;
            }
        }



        /// <summary>
        /// Cancellation is wrapped without logging, while any other exception is logged and
        /// wrapped; callers must check the returned info rather than catch.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            try
            {
                return await DbRepository.SaveAsync(item, tryCount, token, tranName);
            }
            catch (OperationCanceledException e)
            {
                return new ReturnedSaveFuncInfo(e);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return new ReturnedSaveFuncInfo(e);
            }
        }

        public virtual async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName)
        {
            // Marks progress for the error log: 0 means the failure came before the repository
            // call, and 1 means it came from that call.
            int line = 0;
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            var ret = new ReturnedSaveFuncInfo();
            // A null or empty batch returns an empty result without touching the repository, but
            // only after the disposal check.
            if (items == null || !items.Any()) return ret;
            using var monitor = new JaegerMonitor();
            try
            {
                line = 1;
                ret.AddReturnedValue(await DbRepository.SaveRangeAsync(items, tryCount, token, tranName));
            }
            catch (Exception e)
            {
                // Serializes the whole batch into the log so the failing data can be inspected.
                Log.Error(e, $"line:{line}//IsDisposed:{IsDisposed}//Data:{items.ToStringJson()}");
                ret.AddReturnedValue(e);
            }
            return ret;
        }


        #region IDisposable Support
        public virtual void Dispose()
        {
            Dispose(true);
        }

        public virtual void Dispose(bool disposing)
        {
            try
            {
                // Makes repeat calls no-ops. The flag is set before teardown, so a teardown that
                // throws is logged and never retried.
                if (IsDisposed) return;
                IsDisposed = true;
                DbRepository?.Dispose();
                DbRepository = null;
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
