/*
 * Caches GPSBusiness records in a TimingCache, with the generic cache and store logic inherited
 * from SyncCacheRepository and the database repository as the backing store. The two GPS-specific
 * queries skip the cache entirely: GetAllNotSentAsync and RemoveAllAsync call the database
 * repository directly, so the cache does not see their results or removals. Each public member
 * checks IsDisposed first, and Dispose drops the database reference before the base class tears
 * down the shared state.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class GpsCacheRepository : SyncCacheRepository<GPSBusiness>,IGpsRepository
    {
        /// <summary>
        /// Kept separately from the base class so the queries that only this class has can reach
        /// the store directly; set to null on Dispose.
        /// </summary>
        private IGpsRepository dbRepository;
        #region Overrides
        
        public override bool HasStatus => true;
        public override bool HasModified => true;

        #endregion

        public GpsCacheRepository(IGpsRepository dbRepository, int CachingTimeSeconds) : base(dbRepository, CachingTimeSeconds, true)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            this.dbRepository = dbRepository;
            // Built after the base constructor has run, because it needs the ContextGuid, Mapper
            // and CachingTime values from the base.
            TimingCache = new TimingCache<Guid, GPSBusiness>(ContextGuid, Mapper, CachingTime);
        }
        protected override TimingCache<Guid, GPSBusiness> TimingCache { get; set; }

        public async Task<List<GPSBusiness>> GetAllNotSentAsync(int count, CancellationToken token,string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (var monitor = new JaegerMonitor(nameof(GetAllNotSentAsync)))
            {
                try
                {
                    // The monitor wraps the database call only; a failure is logged and rethrown
                    // with its stack intact, so callers still get the exception.
                    return await dbRepository.GetAllNotSentAsync(count, token,tranName);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
            

        }
        /// <summary>
        /// Pass-through with no monitor or logging; the cache is not told which ids were removed.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAllAsync(IEnumerable<Guid> res,short MaxTryCount, CancellationToken token,string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.RemoveAllAsync(res, MaxTryCount, token,tranName);
        }

        public override IItemAsyncMapper<GPSBusiness, GPSBusiness> Mapper => GpsMapper.Instance;
        #region Dispose Pattern

        public override void Dispose()
        {
            try
            {
                // Nulling the reference first means any later call that gets past the IsDisposed
                // check fails rather than reaching the store.
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion

    }
}
