/*
 * Caches LotteryScoreBusiness items in a TimingCache and forwards two store-specific operations, a
 * filtered listing and StartLottery, directly to the store repository. The constructor keeps a
 * typed reference to the store, then builds the TimingCache from the context guid, the mapper
 * singleton and the base class's caching time. Each forwarded method checks the disposed flag
 * inside an async body, so the ObjectDisposedException surfaces through the returned task rather
 * than at the call itself. Dispose returns early when already disposed, clears the store
 * reference, and logs then rethrows anything the base teardown throws.
 */
namespace EntityCache.Cache.Repository.Accounting
{
    public class LotteryScoreCacheRepository : CacheRepository<EntityCache.Business.Accounting.LotteryScoreBusiness>, EntityCache.Core.Repository.Accounting.ILotteryScoreRepository, EntityCache.Core.IRepository<EntityCache.Business.Accounting.LotteryScoreBusiness>, EntityCache.Core.INoGuidRepository<EntityCache.Business.Accounting.LotteryScoreBusiness>, System.IDisposable
    {
        private EntityCache.Core.Repository.Accounting.ILotteryScoreRepository dbRepository;

        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }

        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        public LotteryScoreCacheRepository(EntityCache.Core.Repository.Accounting.ILotteryScoreRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime, true)
        {
            if (base.IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }

            this.dbRepository = dbRepository;
            // Reads base.CachingTime rather than the cachingTime parameter, so the TimingCache
            // gets whatever value the base constructor stored.
            this.TimingCache = new PacketParser.Caching.TimingCache<System.Guid, EntityCache.Business.Accounting.LotteryScoreBusiness>(base.ContextGuid, this.Mapper, base.CachingTime);
        }

        protected override PacketParser.Caching.TimingCache<System.Guid, EntityCache.Business.Accounting.LotteryScoreBusiness> TimingCache { get; set; }

        public override PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Accounting.LotteryScoreBusiness, EntityCache.Business.Accounting.LotteryScoreBusiness> Mapper => EntityCache.Mapping.BusinessMappers.Accounting.LotteryScoreMapper.Instance;

        /// <summary>
        /// Both dates, status and cusGuid go to the store unchanged. The result is returned as the
        /// store produces it and is not placed in the TimingCache.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<EntityCache.Business.Accounting.LotteryScoreBusiness>> GetAllAsync(System.DateTime date1, System.DateTime date2, PacketParser.Entities.LotteryStatus status, System.Guid cusGuid, System.Threading.CancellationToken token, string tranName)
        {
            if (base.IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }

            return await this.dbRepository.GetAllAsync(date1, date2, status, cusGuid, token, tranName);
        }

        /// <summary>
        /// count is handed to the store unchanged, and the returned Guid list comes straight from
        /// the store.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<System.Guid>> StartLottery(int count, System.Threading.CancellationToken token, string tranName)
        {
            if (base.IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }

            return await this.dbRepository.StartLottery(count, token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                if (base.IsDisposed)
                {
                    return;
                }

                // The store reference is cleared before the base teardown, so this wrapper no
                // longer holds it once disposal starts.
                this.dbRepository = null;
                base.Dispose();
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

    }
}
