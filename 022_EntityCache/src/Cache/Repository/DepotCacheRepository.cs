/*
 * Depots use the caching from CacheRepository<DepotBusiness>, with a TimingCache keyed by guid and
 * DepotMapper for copying. The class adds depot-specific operations, all forwarded to the same
 * repository cast to IDepotRepository. The name lookup and the delivery, save-result and
 * server-status updates go to the database and never read or update the timed cache. ResetCache
 * empties the timed cache so later reads through the base class reload from the database.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository
{
    public class DepotCacheRepository : CacheRepository<DepotBusiness>, IDepotRepository
    {
        /// <summary>
        /// Protected so subclasses can reach the depot-specific database calls; it is set to null
        /// on Dispose.
        /// </summary>
        protected IDepotRepository DbDepotRepository { get; set; }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public DepotCacheRepository(IRepository<DepotBusiness> dbRepository, int cachingTime) : base(dbRepository, cachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);
            // The cast throws InvalidCastException if the repository does not also implement
            // IDepotRepository.
            DbDepotRepository = (IDepotRepository)dbRepository;
            // Uses the base's ContextGuid and CachingTime together with DepotMapper for the timed
            // cache.
            TimingCache = new TimingCache<Guid, DepotBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, DepotBusiness> TimingCache { get; set; }
        /// <summary>
        /// Always asks the database; the result is not cached and the cache is not searched by
        /// name.
        /// </summary>
        public Task<DepotBusiness> GetByNameAsync(string name, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return DbDepotRepository.GetByNameAsync(name, token, tranName);
        }

        public override IItemAsyncMapper<DepotBusiness, DepotBusiness> Mapper => DepotMapper.Instance;

        public override void Dispose()
        {
            try
            {
                // A repeated Dispose returns here, so base.Dispose runs only once.
                if (this.IsDisposed)
                    return;
                DbDepotRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public void ResetCache(CancellationToken token, string tranName)
        {
            // The null-conditional makes this a no-op when no timed cache exists; the token and
            // transaction name are not used.
            TimingCache?.ClearAll();
        }

        /// <summary>
        /// Returns only the guids reported by the database, not depot objects.
        /// </summary>
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            return DbDepotRepository.GetAllNotSentAsync(token, tranName);
        }

        /// <summary>
        /// The retry count is passed through unchanged; this class does no retrying itself.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName)
        {
           return DbDepotRepository.SetDeliveryAsync(del, token, tryCount, tranName);
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            return DbDepotRepository.SetSaveResult(item, token, tryCount, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            return DbDepotRepository.UpdateServerStatusAsync(guid, status, token, tranName);
        }
    }
}
