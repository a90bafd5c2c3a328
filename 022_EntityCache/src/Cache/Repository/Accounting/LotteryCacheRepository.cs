/*
 * Caches LotteryBusiness items through the generic CacheRepository and names every type in full,
 * listing IRepository, INoGuidRepository and IDisposable alongside ILotteryRepository. The
 * constructor stores the database repository and builds a Guid-keyed TimingCache from the base's
 * ContextGuid and CachingTime and this class's Mapper. GetAllAsync filters by status, a date pair
 * and cusGuid by awaiting the database repository directly, without the cache. Dispose checks the
 * base's IsDisposed, drops the repository and disposes the base.
 */
namespace EntityCache.Cache.Repository.Accounting
{
    public class LotteryCacheRepository : CacheRepository<EntityCache.Business.Accounting.LotteryBusiness>, EntityCache.Core.Repository.Accounting.ILotteryRepository, EntityCache.Core.IRepository<EntityCache.Business.Accounting.LotteryBusiness>, EntityCache.Core.INoGuidRepository<EntityCache.Business.Accounting.LotteryBusiness>, System.IDisposable
    {
        private EntityCache.Core.Repository.Accounting.ILotteryRepository dbRepository;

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

        public LotteryCacheRepository(EntityCache.Core.Repository.Accounting.ILotteryRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime, true)
        {
            // Reads the base's IsDisposed; this class declares no disposed flag of its own.
            if (base.IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }

            this.dbRepository = dbRepository;
            // Uses the base's CachingTime property, not the cachingTime parameter.
            this.TimingCache = new PacketParser.Caching.TimingCache<System.Guid, EntityCache.Business.Accounting.LotteryBusiness>(base.ContextGuid, this.Mapper, base.CachingTime);
        }

        protected override PacketParser.Caching.TimingCache<System.Guid, EntityCache.Business.Accounting.LotteryBusiness> TimingCache { get; set; }

        public override PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Accounting.LotteryBusiness, EntityCache.Business.Accounting.LotteryBusiness> Mapper => EntityCache.Mapping.BusinessMappers.Accounting.LotteryMapper.Instance;

        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<EntityCache.Business.Accounting.LotteryBusiness>> GetAllAsync(PacketParser.Entities.LotteryStatus status, System.DateTime date1, System.DateTime date2, System.Guid cusGuid, System.Threading.CancellationToken token, string tranName)
        {
            if (base.IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }

            // Nothing read here is put into TimingCache.
            return await this.dbRepository.GetAllAsync(status, date1, date2, cusGuid, token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                if (base.IsDisposed)
                {
                    return;
                }

                this.dbRepository = null;
                base.Dispose();
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Rethrows after logging so the caller still sees the failure.
                throw;
            }
        }

    }
}
