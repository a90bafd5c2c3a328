using System;
using PacketParser.Entities.Interfaces;
using EntityCache.Core;

namespace EntityCache.WebService {
    /// <summary>
    /// Adapter for remote calls of one entity at the web service side, over the cache's repository
    /// of that entity (the master-row counterpart of <see cref="WebServiceDetailRepository{T}"/>).
    /// Don't use directly; ClsCache creates the derived repositories.
    /// </summary>
    public class WebServiceRepository<T> : INpDisposable where T : class, IHasJustGuid, IHasContext {
        /// <summary>
        /// Set to null on dispose, so derived classes must not use it afterwards.
        /// </summary>
        protected IRepository<T> CacheRepository { get; set; }

        /// <summary>
        /// Throws a null reference once disposed, because the cache reference is cleared.
        /// </summary>
        public string ContextGuid => Cache.ContextGuid;

        protected ClsCache Cache;

        /// <summary>
        /// Both arguments are required; a null one throws immediately.
        /// </summary>
        public WebServiceRepository(IRepository<T> cacheRepository, ClsCache cache) {
            Cache = cache ?? throw new ArgumentNullException(nameof(cache));
            CacheRepository = cacheRepository ?? throw new ArgumentNullException(nameof(cacheRepository));
        }

        public virtual void Dispose() {
            Dispose(true);
        }

        /// <summary>
        /// Repeated calls do nothing; it drops references but does not dispose the repository it
        /// was given. A derived class may set IsDisposed itself before calling it.
        /// </summary>
        public virtual void Dispose(bool disposing) {
            try {
                if (Cache == null && CacheRepository == null) return;
                IsDisposed = true;
                Cache = null;
                CacheRepository = null;
            } catch (Exception e) {
                Serilog.Log.Error(e, "");
            }
        }

        public bool IsDisposed { get; protected set; }
    }
}
