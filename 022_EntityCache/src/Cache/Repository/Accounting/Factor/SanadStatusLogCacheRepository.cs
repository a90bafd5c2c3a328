using EntityCache.Business.Accounting.Factor;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Accounting.Factor;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;
using EntityCache.Core.Repository.Accounting.Factor;

namespace EntityCache.Cache.Repository.Accounting.Factor
{
    /// <summary>
    /// class for sanadStatusLogCaching
    /// </summary>
    public class SanadStatusLogCacheRepository : CacheRepository<SanadStatusLogBusiness>, ISanadStatusLogRepository
    {
        /// <summary>
        /// db repository
        /// </summary>
        public ISanadStatusLogRepository _dbRepository;
        /// <summary>
        /// mapper between business to log object
        /// </summary>
        public override IItemAsyncMapper<SanadStatusLogBusiness, SanadStatusLogBusiness> Mapper => SanadStatusLogMapper.Instance;
        /// <summary>
        /// has status, never return true
        /// </summary>
        public override bool HasStatus => false;
        /// <summary>
        /// has modified, alwayes return true
        /// </summary>
        public override bool HasModified => true;
        /// <summary>
        /// timing cache repository fr caching
        /// </summary>
        protected override TimingCache<Guid, SanadStatusLogBusiness> TimingCache { get; set; }

        /// <summary>
        /// ctor: to build instance of sanadStatusLogCahreRepository
        /// </summary>
        /// <param name="dbRepository">db Repository</param>
        /// <param name="CachingTime">caching time</param>
        /// <param name="cachingEnable">state of soft caching</param>
        public SanadStatusLogCacheRepository(IRepository<SanadStatusLogBusiness> dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            // The constructor takes the general IRepository, and the cast throws
            // InvalidCastException at construction unless the store also implements
            // ISanadStatusLogRepository.
            this._dbRepository = (ISanadStatusLogRepository)dbRepository;
            // Created after base construction, since ContextGuid and Mapper are taken from the
            // base; entries are keyed by guid.
            TimingCache = new TimingCache<Guid, SanadStatusLogBusiness>(ContextGuid, Mapper, CachingTime);
        }
    }
}
