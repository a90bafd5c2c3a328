using EntityCache.Business.Accounting.DepotReceipt;
using EntityCache.Core.Repository.Accounting.DepotReceipt;
using EntityCache.Mapping.BusinessMappers.Accounting.DepotReceipt;
using EntityCache.Models.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.DepotReceipt
{
    /// <summary>
    /// class for depot receipt caching
    /// </summary>
    public class DepotReceiptCacheRepository : CacheRepository<DepotReceiptBusiness>, IDepotReceiptRepository
    {

        /// <summary>
        /// db repository
        /// </summary>
        private IDepotReceiptRepository _dbRepository;
        /// <summary>
        /// mapper between business to log object
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<DepotReceiptBusiness, DepotReceiptBusiness> Mapper => DepotReceiptMapper.Instance;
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
        protected override TimingCache<Guid, DepotReceiptBusiness> TimingCache { get; set; }
        /// <summary>
        /// ctor: to build instance of depot receipt caching repository
        /// </summary>
        /// <param name="dbRepository">db repository</param>
        /// <param name="CachingTime">caching time</param>
        /// <param name="cachingEnable">state of soft caching</param>
        public DepotReceiptCacheRepository(IDepotReceiptRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            // Kept typed so that numbering, lookup and reference updates can reach the database
            // store.
            _dbRepository = dbRepository;
            // Entries are keyed by guid; the cache is built after base construction because it
            // uses ContextGuid and Mapper.
            TimingCache = new TimingCache<Guid, DepotReceiptBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// Logs a failure and swallows it, so a failed dispose is not reported to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // Cleared before base.Dispose, so any pass-through call made afterwards throws
                // NullReferenceException.
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// to get next refrence number depot rseceipt using
        /// </summary>
        /// <param name="type">type of depot receipt</param>
        /// <param name="token">cancellation token, maybe threw operation cancelled</param>
        /// <param name="tranName">transaction name</param>
        /// <returns>result of task as id2</returns>
        public Task<int> GetNextNumberAsync(EnDepotReceiptType type, CancellationToken token, string tranName)
        {
            // The next number comes only from the database, so concurrent callers that ask before
            // either saves may receive the same value.
            return _dbRepository.GetNextNumberAsync(type, token, tranName);
        }

        /// <summary>
        /// to get depot receipt guid by id2
        /// </summary>
        /// <param name="type">type of depot receipt</param>
        /// <param name="id2">id2 of depot receipt</param>
        /// <param name="token">cancellation token, maybe threw operation cancelled</param>
        /// <param name="tranName">transaction name</param>
        /// <returns></returns>
        public Task<Guid> GetGuidById2Async(EnDepotReceiptType type, int id2, CancellationToken token, string tranName)
        {
            // Maps id2 to a guid within the given receipt type, in the database only.
            return _dbRepository.GetGuidById2Async(type, id2, token, tranName);
        }


        /// <summary>
        /// to get all depot receipts by filter as result of task
        /// </summary>
        /// <param name="filter">filter of depot receipt</param>
        /// <param name="token">cancellation token, maybe threw operation cancelled</param>
        /// <param name="tranName">transaction name</param>
        /// <returns>list of DepotReceiptReportBusiness</returns>
        public Task<IEnumerable<DepotReceiptReportBusiness>> GetAllAsync(DepotReceiptFilter filter, CancellationToken token, string tranName)
        {
            // Filtered report rows come from the database and are not added to the cache.
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateRefrenceGuidAsync(List<SanadAttchmentModel> model, CancellationToken token, string tranName)
        {
            // Updates reference guids in the database without evicting any cached
            // DepotReceiptBusiness, so cached copies may be stale until they expire.
            return _dbRepository.UpdateRefrenceGuidAsync(model, token, tranName);
        }

        /// <summary>
        /// Receipts of an order are read from the database only.
        /// </summary>
        public Task<IEnumerable<Guid>> GetAllByOrderGuidAsync(Guid orderGuid, CancellationToken token, string tranName)
            => _dbRepository.GetAllByOrderGuidAsync(orderGuid, token, tranName);
    }
}
