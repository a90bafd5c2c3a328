/*
 * Extends CacheRepository with a Guid-keyed timing cache for ReciptBusiness and also satisfies
 * IReceptRepository. The constructor forwards the database repository, the caching time and the
 * cachingEnable switch to the base, which is on by default. It then builds TimingCache from
 * ContextGuid, ReciptMapper and that caching time. The next-number and report queries go directly
 * to the database repository.
 */
using PacketParser.BusinessLayer;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Business.Accounting.Hotel.ReportsT;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Mapping.BusinessMappers.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Caching;
using PacketParser.Mapping;
using PacketParser.Filters.Hotel;

namespace EntityCache.Cache.Repository.Accounting.Hotel
{
    public class ReceptCacheRepository: CacheRepository<ReciptBusiness>, IReceptRepository
    {
        IReceptRepository _dbRepository;

        public override IItemAsyncMapper<ReciptBusiness, ReciptBusiness> Mapper => ReciptMapper.Instance;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        protected override TimingCache<Guid, ReciptBusiness> TimingCache { get; set; }

        public ReceptCacheRepository(IReceptRepository dbRepository, int CachingTime, bool cachingEnable = true):base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
           
            TimingCache = new TimingCache<Guid, ReciptBusiness>(ContextGuid, Mapper, CachingTime);
        }


        /// <summary>
        /// The number comes from the database repository and is not worked out from any cached
        /// recipts.
        /// </summary>
        public Task<int> GetNextNumberRecipt(string tranName) => _dbRepository.GetNextNumberRecipt(tranName);


        /// <summary>
        /// This is an explicit interface implementation, so it can only be called through an
        /// IReceptRepository reference. It returns report rows, not cached ReciptBusiness items.
        /// </summary>
        Task<IEnumerable<ReceptReportBusiness>> IReceptRepository.GetAllAsync(ReceptFilter filter, string tranName) => _dbRepository.GetAllAsync(filter, tranName);
    }

}
