/*
 * Caches NaghzBusiness items with fully qualified type names, listing IRepository,
 * INoGuidRepository and IDisposable next to INaghzRepository. The constructor keeps the database
 * repository and builds a Guid-keyed TimingCache from the base's ContextGuid and CachingTime plus
 * this class's Mapper. GetAsync, which takes no key, checks the base's IsDisposed and awaits the
 * database repository without using the cache. Dispose drops the repository and disposes the base,
 * logging and rethrowing failures.
 */
namespace EntityCache.Cache.Repository.Accounting
{

    public class NaghzCacheRepository : CacheRepository<EntityCache.Business.Accounting.NaghzBusiness>, EntityCache.Core.Repository.Accounting.INaghzRepository, EntityCache.Core.IRepository<EntityCache.Business.Accounting.NaghzBusiness>, EntityCache.Core.INoGuidRepository<EntityCache.Business.Accounting.NaghzBusiness>, System.IDisposable
    {
        private EntityCache.Core.Repository.Accounting.INaghzRepository dbRepository;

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

        public NaghzCacheRepository(EntityCache.Core.Repository.Accounting.INaghzRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (base.IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }

            this.dbRepository = dbRepository;
            // Takes CachingTime from the base property, not from the constructor parameter of the
            // same name.
            this.TimingCache = new PacketParser.Caching.TimingCache<System.Guid, EntityCache.Business.Accounting.NaghzBusiness>(base.ContextGuid, this.Mapper, base.CachingTime);
        }

        protected override PacketParser.Caching.TimingCache<System.Guid, EntityCache.Business.Accounting.NaghzBusiness> TimingCache { get; set; }

        public override PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Accounting.NaghzBusiness, EntityCache.Business.Accounting.NaghzBusiness> Mapper => EntityCache.Mapping.BusinessMappers.Accounting.NaghzMapper.Instance;

        public async System.Threading.Tasks.Task<EntityCache.Business.Accounting.NaghzBusiness> GetAsync(System.Threading.CancellationToken token, string tranName)
        {
            if (base.IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }

            // Nothing read here is added to TimingCache.
            return await dbRepository.GetAsync(token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                // Returns early once the base reports itself disposed.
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
                throw;
            }
        }

    }
}
