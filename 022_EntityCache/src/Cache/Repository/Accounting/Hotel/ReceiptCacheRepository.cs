/*
 * Puts receipt records behind a Guid-keyed TimingCache and forwards the next-number and filtered
 * report queries to the wrapped repository. The constructor forwards the repository, caching time
 * and enable flag to the base. It then stores the repository and builds the cache inside a try
 * block. GetAllAsync with a ReceiptFilter is an explicit interface member, so it can only be
 * reached through an IReceiptRepository reference.
 */
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Mapping.BusinessMappers.Accounting.Hotel;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Filters.Hotel;
using EntityCache.Business.Accounting.Hotel.ReportsT;

namespace EntityCache.Cache.Repository.Accounting.Hotel
{
    public class ReceiptCacheRepository : CacheRepository<ReceiptBusiness>, IReceiptRepository
    {
        IReceiptRepository _dbRepository;
        public override IItemAsyncMapper<ReceiptBusiness, ReceiptBusiness> Mapper => ReceiptMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        protected override TimingCache<Guid, ReceiptBusiness> TimingCache { get; set; }

        public ReceiptCacheRepository(IReceiptRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            // An exception from either step is logged through Serilog with an empty message and is
            // not rethrown, so the object is still created. If the throw comes while building the
            // cache, TimingCache does not receive the new cache.
            try
            {
                _dbRepository = dbRepository;
                TimingCache = new TimingCache<Guid, ReceiptBusiness>(this.ContextGuid, this.Mapper, CachingTime);
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }

        public Task<int> GetNextNumberRecipt(CancellationToken token, string tranName)
        {
            return _dbRepository.GetNextNumberRecipt(token, tranName);

        }

        /// <summary>
        /// The report rows come from the repository on each call. TimingCache is not involved.
        /// </summary>
        Task<IEnumerable<ReceiptReportBusiness>> IReceiptRepository.GetAllAsync(ReceiptFilter filter, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }
    }
}
