/*
 * Serves user accounts through a Guid-keyed timing cache over a database repository. The
 * constructor builds that cache from the base context guid, the mapper and the caching time. A
 * lookup by name reads the database and stores what it finds in the cache, while the sync-status
 * calls pass straight through. Dispose sets the disposed flag before dropping the repository
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    /// <summary>
    /// Caches user accounts by Guid over the database repository; a lookup by name goes to the
    /// database and caches what it finds.
    /// </summary>
    public class UserAccCacheRepository : CacheRepository<UserAccBusiness>, IUserAccRepository
    {
        private IUserAccRepository dbRepository;

        public override IItemAsyncMapper<UserAccBusiness, UserAccBusiness> Mapper => UserAccMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        public bool IsDisposed { get; private set; }

        protected override TimingCache<Guid, UserAccBusiness> TimingCache { get; set; }

        public UserAccCacheRepository(IUserAccRepository dbRepository, int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            this.dbRepository = dbRepository;
            // The constructor's own CachingTime argument sets how long entries live, together with
            // the base context guid.
            TimingCache = new TimingCache<Guid, UserAccBusiness>(ContextGuid, Mapper, CachingTime);
        }

        public async Task<UserAccBusiness> GetAsync(string name, CancellationToken token, string tranName = null)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            // A name lookup is never answered from the cache; it always reads the database.
            var ret = await dbRepository.GetAsync(name, token, tranName);
            // Since the cache is keyed by Guid, accounts without a Guid would all share the empty
            // key, so they are returned but not stored.
            if (ret != null && ret.Guid != Guid.Empty)
            {
                await TimingCache.UpdateTimeAsync(ret.Guid, ret, tranName);
            }
            return ret;
        }

        #region SyncCacheRepository
        /// <summary>
        /// These sync calls go straight to the database, with no disposal check and no cache
        /// update.
        /// </summary>
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            return dbRepository.GetAllNotSentAsync(token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName)
        {
            return dbRepository.SetDeliveryAsync(del, token, tryCount, tranName);
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResult(PacketParser.EventArgs.SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            return dbRepository.SetSaveResult(item, token, tryCount, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            return dbRepository.UpdateServerStatusAsync(guid, status, token, tranName);
        }
        #endregion

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // Set before the repository is cleared, so a second Dispose returns early and
                // base.Dispose runs only once.
                IsDisposed = true;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown, so the caller never sees a failed
                // disposal.
                Log.Error(e, "");
            }
        }
    }
}
