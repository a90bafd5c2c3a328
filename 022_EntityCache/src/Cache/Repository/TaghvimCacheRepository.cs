/*
 * Caches TaghvimBusiness through CacheRepository with a Guid-keyed TimingCache built from the
 * TaghvimMapper singleton. It adds a date-range query that goes to the database repository.
 * HasStatus and HasModified are both false. There is no Dispose override and no disposal check.
 */
using EntityCache.Attendance.Business;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.Attandance;
using PacketParser.Caching;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
    public class TaghvimCacheRepository : CacheRepository<TaghvimBusiness>, ITaghvimRepository
    {
        ITaghvimRepository _dbRepository;
        
        protected override TimingCache<Guid, TaghvimBusiness> TimingCache { get; set; }
        public override IItemAsyncMapper<TaghvimBusiness, TaghvimBusiness> Mapper { get { return TaghvimMapper.Instance; } }
        public override bool HasStatus
        {
            get { return false; }
        }
        public override bool HasModified
        {
            get { return false; }
        }

        /// <summary>
        /// The constructor accepts the general IRepository interface and casts it to
        /// ITaghvimRepository. The explicit cast throws InvalidCastException when the given
        /// instance does not implement that interface. TimingCache is built before the cast.
        /// </summary>
        public TaghvimCacheRepository(IRepository<TaghvimBusiness> dbRepository, int CachingTime) : base(dbRepository, CachingTime, true)
        {
            TimingCache = new TimingCache<Guid, TaghvimBusiness>(this.ContextGuid, this.Mapper, CachingTime);
            _dbRepository = (ITaghvimRepository)dbRepository;
        }

        /// <summary>
        /// Either bound may be null. The nullable dates are handed to the database repository
        /// unchanged.
        /// </summary>
        public Task<IEnumerable<TaghvimBusiness>> GetAllAsync(DateTime? d1, DateTime? d2, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(d1, d2, token, tranName);
        }
    }
}
