/*
 * Layers a Guid-keyed timing cache over a database cashier repository. Most lookups and every sync
 * operation pass straight through to the wrapped repository. Only the username lookup writes its
 * result into the cache, and ResetCache empties it. The constructor hands the repository to the
 * base class, keeps its own typed reference to it, then builds the cache. Dispose sets IsDisposed
 * and drops that reference, so the guarded methods then throw ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    public class CashierCacheRepository: CacheRepository<CashierBusiness>, ICashierRepository
    {
        /// <summary>
        /// This is the same object passed to the base constructor, typed for the cashier-specific
        /// and sync calls. Dispose sets it to null.
        /// </summary>
        private ICashierRepository dbRepository;
        
        public override IItemAsyncMapper<CashierBusiness, CashierBusiness> Mapper => CashierMapper.Instance;
        
        public override bool HasStatus => true;
        
        public override bool HasModified => true;
        
        /// <summary>
        /// This flag is set only by Dispose, and it is what the guarded methods check before they
        /// touch dbRepository.
        /// </summary>
        public bool IsDisposed { get; private set; }

        protected override TimingCache<Guid, CashierBusiness> TimingCache { get; set; }

        public CashierCacheRepository(ICashierRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            // The cache has to be created after the base constructor has run, because it needs
            // ContextGuid and Mapper. CachingTime is passed through unchanged.
            TimingCache = new TimingCache<Guid, CashierBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// This forwards to the database repository without a disposed check or any cache
        /// involvement.
        /// </summary>
        public Task<bool> CheckUserNameAsync(string uName, Guid _guid, CancellationToken token, string tranName)
        {
            return dbRepository.CheckUserNameAsync(uName, _guid, token, tranName);
        }

        public Task<CashierBusiness> GetAsync(string uName, CancellationToken token, string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            
            return dbRepository.GetAsync(uName, token, tranName);
        }

        public Task<CashierBusiness> GetByNameAsync(string name, CancellationToken token, string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.GetByNameAsync(name, token, tranName);
        }

        public Task<IEnumerable<CashierBusiness>> GetAllAsync(Guid userGuid, bool? status, CancellationToken token, string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.GetAllAsync(userGuid, status, token, tranName);
        }

        /// <summary>
        /// This is the one lookup here that feeds the cache. The database result is returned either
        /// way, and a hit is stored as well.
        /// </summary>
        public async Task<CashierBusiness> GetByUsernameAsync(string username, CancellationToken token, string tranName)
        {
            if(IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            var ret = await dbRepository.GetByUsernameAsync(username, token, tranName);
            WebErrorLog.Instance.Debug($"Cachier exists: {ret != null}. username is: {username}");
            // A cashier is cached only when it was found and has a non-empty Guid, because the
            // Guid is the cache key.
            if (ret != null && ret.Guid != Guid.Empty)
            {
                // The update is awaited, so the entry is in the cache before the cashier is
                // returned.
                await TimingCache.UpdateTimeAsync(ret.Guid, ret, tranName);
            }

            return ret;
        }
        
        #region SyncCacheRepository
        

        /// <summary>
        /// The cast throws InvalidCastException if the wrapped repository does not also implement
        /// ISyncRepository&lt;CashierBusiness&gt;.
        /// </summary>
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            return ((ISyncRepository<CashierBusiness>) dbRepository).GetAllNotSentAsync(token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName)
        {
            return dbRepository.SetDeliveryAsync(del, token, tryCount, tranName);
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResult(PacketParser.EventArgs.SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            return ((ISyncRepository<CashierBusiness>) dbRepository).SetSaveResult(item, token, tryCount, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            return ((ISyncRepository<CashierBusiness>) dbRepository).UpdateServerStatusAsync(guid, status, token, tranName);
        }
        #endregion
        
        /// <summary>
        /// A second call returns at once. Any exception inside the try block is logged and not
        /// rethrown, so disposal failures do not reach the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// The token and transaction name are unused. Clearing every entry means later username
        /// lookups have to repopulate the cache from the database.
        /// </summary>
        public void ResetCache(CancellationToken token, string tranName)
        {
            TimingCache.ClearAll();
        }
    }
}
