/*
 * Pairs a detail repository with its owning cache for one entity type. The constructor throws
 * ArgumentNullException if either is null. ContextGuid is read through the cache, and Dispose only
 * drops both references.
 */
using System;
using PacketParser.Entities.Interfaces;
using EntityCache.Business;
using EntityCache.Core;

namespace EntityCache.WebService {
    /// <summary>
    /// Provides Adapter for Remote Calls at Web Service Application,
    /// Don't Use Directly, Use <see cref="ClsSlaveCache"/> to access it
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class WebServiceDetailRepository<T> : INpDisposable where T : class, IHasGuid, IHasContext {
        protected IDetailRepository<T> CacheRepository { get; set; }
        private bool _isDisposed;
        
        /// <summary>
        /// After Dispose, Cache is null, so reading this property throws NullReferenceException.
        /// </summary>
        public string ContextGuid => Cache.ContextGuid;

        protected ClsCache Cache;

        public WebServiceDetailRepository(IDetailRepository<T> cacheRepository, ClsCache cache) {
            Cache = cache ?? throw new ArgumentNullException(nameof(cache));
            CacheRepository = cacheRepository ?? throw new ArgumentNullException(nameof(cacheRepository));
        }

        /// <summary>
        /// Virtual so derived adapters can release more. Repeat calls return early. CacheRepository
        /// is set to null here but is not disposed.
        /// </summary>
        public virtual void Dispose() {
            try {
                if (_isDisposed) return;
                _isDisposed = true;
                Cache = null;
                CacheRepository = null;
            } catch (Exception e) {
                Serilog.Log.Error(e, "");
            }
        }

        public bool IsDisposed => _isDisposed;
    }
}
