/*
 * Puts hall records behind a Guid-keyed TimingCache. It adds a lookup by title and a filtered
 * list, and both go straight to the wrapped repository. The constructor forwards the repository,
 * caching time and enable flag to the base and keeps the repository for these lookups. It then
 * builds the cache from ContextGuid, the mapper and the caching time.
 */
using EntityCache.Mapping.BusinessMappers.Accounting.Hotel;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using PacketParser.Filters.Hotel;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting.Hotel
{
    public class HallCacheRepository : CacheRepository<HallBusiness>, IHallRepository
    {
        IHallRepository _dbRepository;
        public override IItemAsyncMapper<HallBusiness, HallBusiness> Mapper => HallMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, HallBusiness> TimingCache { get; set; }

        public HallCacheRepository(IHallRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, HallBusiness>(this.ContextGuid, this.Mapper, CachingTime);
        }

        /// <summary>
        /// Neither lookup reads or fills TimingCache, so each call reaches the repository directly.
        /// </summary>
        public System.Threading.Tasks.Task<HallBusiness> GetAsync(string title, System.Threading.CancellationToken token, string tranName)
            => _dbRepository.GetAsync(title, token, tranName);

        public System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<HallBusiness>> GetAllAsync(HallFilter filter, System.Threading.CancellationToken token, string tranName)
            => _dbRepository.GetAllAsync(filter, token, tranName);
    }
}
