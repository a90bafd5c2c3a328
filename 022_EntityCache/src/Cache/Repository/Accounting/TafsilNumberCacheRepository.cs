/*
 * Caches TafsilNumberBusiness items through the no-guid base repository, keyed by Guid in a
 * TimingCache, and forwards every number-specific query and removal to the store repository.
 * Lookups by tafsil guid, by number with an optional status, by calc number, and the title list
 * all return the store's results without touching the TimingCache. Three RemoveAsync overloads
 * remove by a list of guids, by a single guid, or by a guid together with a number, each passing
 * the retry count through. Every forwarding method checks the disposed flag before using the store
 * reference that Dispose clears.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting
{
    /// <summary>
    /// Derives from CacheRepositoryNoGuiId with Guid as its second type argument. Its base
    /// constructor takes only the store and the caching time.
    /// </summary>
    public class TafsilNumberCacheRepository : CacheRepositoryNoGuiId<TafsilNumberBusiness, Guid>, ITafsilNumberRepository, INoGuidRepository<TafsilNumberBusiness>, IDisposable
    {
        private ITafsilNumberRepository dbRepository;
        protected override PacketParser.Caching.TimingCache<Guid, TafsilNumberBusiness> TimingCache { get; set; }
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override PacketParser.Mapping.IItemAsyncMapper<TafsilNumberBusiness, TafsilNumberBusiness> Mapper => TafsilNumberMapper.Instance;

        public TafsilNumberCacheRepository(ITafsilNumberRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            TimingCache = new PacketParser.Caching.TimingCache<Guid, TafsilNumberBusiness>(ContextGuid, Mapper, CachingTime);
        }

        public async Task<List<TafsilNumberBusiness>> GetAllAsync(Guid tafsilGuid, CancellationToken token, string traName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await dbRepository.GetAllAsync(tafsilGuid, token, traName);
        }

        /// <summary>
        /// status is nullable and forwarded unchanged; how null is treated is up to the store.
        /// </summary>
        public async Task<List<TafsilNumberBusiness>> GetInfoAsync(long number, bool? status, CancellationToken token, string traName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await dbRepository.GetInfoAsync(number, status, token, traName);
        }

        /// <summary>
        /// Non-async, so a disposed instance throws at the call itself. GetAllAsync and the other
        /// async methods here put the exception into the returned task instead.
        /// </summary>
        public Task<List<string>> GetTitleListAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return dbRepository.GetTitleListAsync(token, tranName);
        }

        public async Task<List<TafsilNumberBusiness>> GetInfoByCalcNumberAsync(long number, CancellationToken token, string traName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await dbRepository.GetInfoByCalcNumberAsync(number, token, traName);
        }

        /// <summary>
        /// The guid list and tryCount go to the store unchanged. Its ReturnedSaveFuncInfo is
        /// returned with no TimingCache update in this class.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(List<Guid> tafsilGuids, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return dbRepository.RemoveAsync(tafsilGuids, tryCount, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return dbRepository.RemoveAsync(tafsilGuid, tryCount, token, tranName);
        }

        /// <summary>
        /// Adds Number alongside the guid before forwarding. Like the other overloads, it makes no
        /// TimingCache change here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, long Number, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return await dbRepository.RemoveAsync(tafsilGuid, Number, tryCount, token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // The store reference is cleared before the base teardown; any exception from that
                // teardown is logged and rethrown.
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
