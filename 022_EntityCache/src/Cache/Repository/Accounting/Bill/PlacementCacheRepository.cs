/*
 * Wraps a placement repository so that placements keyed by Guid are served through a timing cache,
 * while the number, type and report queries go straight to the wrapped repository. The constructor
 * hands the repository, caching time and enable flag to the base class. It also keeps its own
 * reference for the pass-through methods. It then builds the TimingCache from the base's
 * ContextGuid, the mapper and the same caching time.
 */
using EntityCache.Business.Accounting.Bill;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Business.Accounting.Bill.Reports;
using EntityCache.Cache.Repository.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Bill;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Mapping.BusinessMappers.Accounting.Bill;
using PacketParser.BusinessLayer.Models.Hotel;
using PacketParser.Caching;
using PacketParser.Filters.Hotel;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Bill
{
    public class PlacementCacheRepository : CacheRepository<PlacementBusiness>, IPlacementRepository
    {
        /// <summary>
        /// This is the same repository that is passed to the base class. Only the pass-through
        /// query methods below use it.
        /// </summary>
        IPlacementRepository _dbRepository;

        public override IItemAsyncMapper<PlacementBusiness, PlacementBusiness> Mapper => PlacementMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, PlacementBusiness> TimingCache { get; set; }

        public PlacementCacheRepository(IPlacementRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            // This runs after the base constructor, so ContextGuid is read as the base left it.
            // The cache lifetime is the same value the base receives.
            TimingCache = new TimingCache<Guid, PlacementBusiness>(this.ContextGuid, this.Mapper, CachingTime);
        }

        /// <summary>
        /// None of these queries reads or fills TimingCache. Each call reaches the repository and
        /// sees its current data.
        /// </summary>
        public Task<PlacementBusiness> GetAsync(int number, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(number, token, tranName);
        }

        public Task<int> GetNextNumber(CancellationToken token, string tranName)
        {
            return _dbRepository.GetNextNumber(token, tranName);
        }

        public  Task<List<Guid>> GetTypePlacementListAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetTypePlacementListAsync(token, tranName);

        }      
        
        public Task<List<RoomTypeModel>> GetTypeRoomCount(CancellationToken token, string tranName)
        {
            return _dbRepository.GetTypeRoomCount(token, tranName);
        }

        public Task<IEnumerable<PlacementReportsBusiness>> GetAllAsync(RoomFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }
    }
}
