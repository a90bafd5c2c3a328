using EntityCache.Business.Accounting.Gift;
using EntityCache.Mapping.BusinessMappers.Accounting.Gift;
using PacketParser.Caching;
using Serilog;
using System;
using EntityCache.Core.Repository.Accounting.Gift;

namespace EntityCache.Cache.Repository.Accounting.Gift
{
    /// <summary>
    /// class for gift caching
    /// </summary>
    public class GiftCacheRepository : SyncCacheRepository<GiftBusiness>, IGiftRepository
    {

        /// <summary>
        /// db repository
        /// </summary>
        private IGiftRepository _dbRepository;
        /// <summary>
        /// mapper between business to log object
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<GiftBusiness, GiftBusiness> Mapper => GiftMapper.Instance;
        /// <summary>
        /// it has status
        /// </summary>
        public override bool HasStatus => true;
        /// <summary>
        /// it has modified, alwayes return true
        /// </summary>
        public override bool HasModified => true;
        /// <summary>
        /// timing cache repository fr caching
        /// </summary>
        protected override TimingCache<Guid, GiftBusiness> TimingCache { get; set; }
        /// <summary>
        /// ctor: to build instance of gift caching repository
        /// </summary>
        /// <param name="dbRepo">db repository</param>
        /// <param name="CachingTime">caching time</param>
        /// <param name="cachingEnable">state of soft caching</param>
        public GiftCacheRepository(IGiftRepository dbRepo, int CachingTime, bool cachingEnable = true) : base(dbRepo, CachingTime, cachingEnable)
        {
            // Kept as a typed field even though this class adds no gift-specific members beyond
            // those its interface requires of the base.
            _dbRepository = dbRepo;
            // Entries are keyed by guid; the cache is built after base construction because it
            // uses ContextGuid and Mapper.
            TimingCache = new TimingCache<Guid, GiftBusiness>(ContextGuid, Mapper, CachingTime);
        }
    }
}
