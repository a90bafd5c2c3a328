/*
 * Puts introduction methods keyed by Guid behind a TimingCache on the SyncCacheRepository base and
 * adds one name lookup, forwarded to the wrapped repository. The constructor passes the
 * repository, CachingTime and cachingEnable (true by default) to the base, then builds the
 * TimingCache and stores the repository. There is no Dispose override here, so the class itself
 * never clears the stored reference.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using EntityCache.Mapping.Global;
using PacketParser.Caching;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;

using Serilog;

namespace EntityCache.Cache.Repository.Global
{
    public class IntroductionMethodCacheRepository : SyncCacheRepository<IntroductionMethodBusiness>, IIntroductionMethodRepository
    {
        #region Properties

        public override bool HasModified => true;

        public override bool HasStatus => true;

        #region Mapping
        public override IItemAsyncMapper<IntroductionMethodBusiness, IntroductionMethodBusiness> Mapper
        {
            get
            {
                return IntroductionMethodMapper.Instance;
            }
        }
        #endregion
        #region CacheImplementations

        #endregion
        #region TimingCache
        protected override TimingCache<Guid, IntroductionMethodBusiness> TimingCache { get; set; }
        #endregion
        private IIntroductionMethodRepository _dbRepository;
        #endregion Properties

        public IntroductionMethodCacheRepository(IIntroductionMethodRepository dbRepo, int CachingTime, bool cachingEnable = true)
            : base(dbRepo, CachingTime, cachingEnable)
        {
            #region TimingCache
            // Built even when cachingEnable is false, since that flag goes only to the base.
            TimingCache = new TimingCache<Guid, IntroductionMethodBusiness>(ContextGuid, Mapper, CachingTime);
            #endregion
            _dbRepository = dbRepo;
        }

        /// <summary>
        /// Returns an item found by its name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        public Task<IntroductionMethodBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            // Reads straight from the wrapped repository; the result is not stored in TimingCache.
            return _dbRepository.GetAsync(name, token, tranName);
        }
    }
}
