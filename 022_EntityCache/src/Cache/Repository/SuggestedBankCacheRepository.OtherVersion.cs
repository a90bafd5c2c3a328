/*
 * Backs SuggestedBankBusiness records with a Guid-keyed TimingCache over an
 * ISuggestedBankRepository and adds a lookup by name. The constructor passes the repository to the
 * base and also stores it in a typed field. It builds the cache from ContextGuid, the mapper and
 * the caching time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository
{
    //دسترسی داده
    class SuggestedBankCacheRepository : CacheRepository<SuggestedBankBusiness>, ISuggestedBankRepository
    {
        private ISuggestedBankRepository dbRepository;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        

        public SuggestedBankCacheRepository(ISuggestedBankRepository _dbRepository, int CachingTime) : base(_dbRepository, CachingTime, true)
        {
            dbRepository = _dbRepository;
            TimingCache = new TimingCache<Guid, SuggestedBankBusiness>(ContextGuid, Mapper, CachingTime);
        }

        protected override TimingCache<Guid, SuggestedBankBusiness> TimingCache { get; set; }

        public override IItemAsyncMapper<SuggestedBankBusiness, SuggestedBankBusiness> Mapper => SuggestedBankMapper.Instance;

        /// <summary>
        /// An already-disposed instance returns at once. Otherwise the field is cleared before
        /// base.Dispose, and any failure is logged and rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
        }

        /// <summary>
        /// The name lookup goes to the store, not to TimingCache, and nothing from it is cached.
        /// </summary>
        public Task<SuggestedBankBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            return dbRepository.GetAsync(name, token, tranName);
        }
    }
}
