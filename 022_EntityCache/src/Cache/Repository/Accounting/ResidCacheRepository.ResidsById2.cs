/*
 * Wraps the store repository for ResidBusiness items with a TimingCache and forwards several store
 * lookups: by Id2, by a related order or reception guid, by filter, plus the next Id2 and a
 * suggestion list. None of these forwarded calls reads or fills the TimingCache; each returns the
 * store's task as it is. The constructor keeps a typed store reference and builds the TimingCache
 * from the context guid, the mapper singleton and the base caching time. Dispose clears the store
 * reference before running the base teardown.
 */
using System.Collections.Generic;

namespace EntityCache.Cache.Repository.Accounting
{
    public class ResidCacheRepository : CacheRepository<EntityCache.Business.Accounting.ResidBusiness>, EntityCache.Core.Repository.Accounting.IResidRepository, EntityCache.Core.IRepository<EntityCache.Business.Accounting.ResidBusiness>, EntityCache.Core.INoGuidRepository<EntityCache.Business.Accounting.ResidBusiness>, System.IDisposable
    {
        private EntityCache.Core.Repository.Accounting.IResidRepository _dbRepository;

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

        public ResidCacheRepository(EntityCache.Core.Repository.Accounting.IResidRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            if (base.IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }

            this._dbRepository = dbRepository;
            // Uses base.CachingTime, the value the base constructor kept, instead of the parameter
            // directly.
            this.TimingCache = new PacketParser.Caching.TimingCache<System.Guid, EntityCache.Business.Accounting.ResidBusiness>(base.ContextGuid, this.Mapper, base.CachingTime);
        }

        protected override PacketParser.Caching.TimingCache<System.Guid, EntityCache.Business.Accounting.ResidBusiness> TimingCache { get; set; }

        public override PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Accounting.ResidBusiness, EntityCache.Business.Accounting.ResidBusiness> Mapper => EntityCache.Mapping.BusinessMappers.Accounting.ResidMapper.Instance;

        /// <summary>
        /// Not async, so the ObjectDisposedException is thrown synchronously at the call, before
        /// any task exists. The same holds for the other guarded methods in this class.
        /// </summary>
        public System.Threading.Tasks.Task<EntityCache.Business.Accounting.ResidBusiness> GetAsync(long Id2, System.Threading.CancellationToken token, string tranName)
        {
            if (base.IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }

            return this._dbRepository.GetAsync(Id2, token, tranName);
        }

        /// <summary>
        /// Takes no cancellation token, so the store call cannot be cancelled from here.
        /// </summary>
        public System.Threading.Tasks.Task<System.Collections.Generic.List<EntityCache.Business.Accounting.ResidBusiness>> GetResidsById2Async(long Id2, string tranName)
        {
            if (base.IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }

            return this._dbRepository.GetResidsById2Async(Id2, tranName);
        }

        /// <summary>
        /// filter goes to the store unchanged. The results are ResidCompactBusiness items rather
        /// than full ResidBusiness ones.
        /// </summary>
        public System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<EntityCache.Business.Accounting.ResidCompactBusiness>> GetAllCompactAsync(PacketParser.Filters.ResidFilter filter, System.Threading.CancellationToken token, string tranName)
        {
            return this._dbRepository.GetAllCompactAsync(filter, token, tranName);
        }

        /// <summary>
        /// The next Id2 comes from the store; this wrapper adds only the disposed check.
        /// </summary>
        public System.Threading.Tasks.Task<long> GetNextId2Async(System.Threading.CancellationToken token, string tranName)
        {
            if (base.IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }

            return this._dbRepository.GetNextId2Async(token, tranName);
        }

        /// <summary>
        /// Repeat calls return early, and an exception from the base teardown is logged with an
        /// empty message.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (base.IsDisposed)
                {
                    return;
                }

                this._dbRepository = null;
                base.Dispose();
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// guid is matched as an order guid; GetByReceptionGuidAsync below handles reception guids.
        /// </summary>
        public System.Threading.Tasks.Task<EntityCache.Business.Accounting.ResidBusiness> GetByOrderGuidAsync(System.Guid guid, System.Threading.CancellationToken token, string tranName)
        {
            return this._dbRepository.GetByOrderGuidAsync(guid, token, tranName);
        }

        public System.Threading.Tasks.Task<EntityCache.Business.Accounting.ResidBusiness> GetByReceptionGuidAsync(System.Guid guid, System.Threading.CancellationToken token, string tranName)
        {
            return this._dbRepository.GetByReceptionGuidAsync(guid, token, tranName);
        }

        /// <summary>
        /// The suggestion strings come straight from the store, and nothing here caches them.
        /// </summary>
        public System.Threading.Tasks.Task<List<string>> GetSuggestionListAsync(System.Threading.CancellationToken token, string tranName)
        {
            return _dbRepository.GetSuggestionListAsync(token, tranName);
        }
    }
}
