/*
 * Extends the Guid-keyed cache repository with the synchronisation calls of ISyncRepository, sent
 * through a sync-typed reference to the same database repository given to the base. After a save
 * result or delivery is written, an entity already held in the cache is reloaded from the
 * database. Its state is then mapped onto the cached instance, so code holding that instance sees
 * the change. Entities not in the cache are not added. Errors in these calls are logged and
 * rethrown.
 */
namespace EntityCache.Cache
{
    using EntityCache.Core;
    using EntityCache.Core.Repository;
    using PacketParser.BusinessLayer;
    using PacketParser.Caching;
    using PacketParser.EventArgs;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Mapping;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public abstract class SyncCacheRepository<T> : CacheRepository<T>, ISyncRepository<T>
        where T : class,  IHasGuid, IHasContext
    {
        #region "Properties"
        public abstract override IItemAsyncMapper<T, T> Mapper { get; }
        /// <summary>
        /// Same object as the one passed to the base constructor, kept under its sync interface for
        /// the calls the base does not offer; Dispose sets it to null.
        /// </summary>
        protected ISyncRepository<T> DbSyncRepository { get; set; }

        #endregion

        #region "Ctors"
        protected SyncCacheRepository(ISyncRepository<T> dbRepo, int CachingTime, bool cachingEnable = true)
            : base(dbRepo, CachingTime, cachingEnable)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            DbSyncRepository = dbRepo;
        }
        #endregion

        /// <summary>
        /// Returns only Guids, read straight from the database; the cache is not consulted.
        /// </summary>
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            return DbSyncRepository.GetAllNotSentAsync(token,tranName);
        }

        /// <summary>
        /// Unlike the delivery path, the database copy here is fetched only when the item is
        /// already cached.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(this.GetType().Name);
               

                var ret = await DbSyncRepository.SetSaveResult( item,  token,  tryCount, tranName);
                TimingCache.TryGetValue(item.Guid, out T temp);
                if (temp != null)
                {
                    var x =await DbRepository.GetAsync(item.Guid, token, tranName);
                    // With a class-constrained T, != compares references, so mapping is skipped
                    // only when the database hands back the very instance held in the cache.
                    if (x != temp)
                        await Mapper.MapAsync(Context.Guid, x, temp);
                }

                return ret;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// A null database copy or an item not held in the cache returns early without touching
        /// the cache. Otherwise the stored state is mapped onto the cached instance.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName)
        {
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(this.GetType().Name);


                var ret = await DbSyncRepository.SetDeliveryAsync(del, token, tryCount, tranName);
                TimingCache.TryGetValue(del.Guid, out T temp);

                // This read runs before the checks below, so it happens even when nothing is
                // cached.
                var x = await DbRepository.GetAsync(del.Guid, token, tranName);
                if (x == null || temp == null)
                    return ret;
                if (x != temp)
                    await Mapper.MapAsync(Context.Guid, x, temp);
                return ret;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
      

        
        /// <summary>
        /// The sync reference is cleared before base.Dispose runs; any exception is logged and
        /// rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                DbSyncRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Forwarded with no cache step, so a cached instance is not refreshed by this call.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status,
            CancellationToken token, string tranName)
        {
            return DbSyncRepository.UpdateServerStatusAsync(guid, status, token, tranName);

        }
    }
}
