using EntityCache.Business.OrderDepot;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Order;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser.Caching;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Order
{
    /// <summary>
    /// class for TaxOrderLogCacheRepository
    /// </summary>
    public class TaxOrderLogCacheRepository : CacheRepository<TaxOrderLogBusiness>, ITaxOrderLogRepository
    {
        /// <summary>
        /// db repository
        /// </summary>
        private ITaxOrderLogRepository _dbRepository;
        /// <summary>
        /// mapper between business to log object
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<TaxOrderLogBusiness, TaxOrderLogBusiness> Mapper => TaxOrderLogMapper.Instance;
        /// <summary>
        /// has status, never return true
        /// </summary>
        public override bool HasStatus => false;
        /// <summary>
        /// has modified, never return true
        /// </summary>
        public override bool HasModified => false;
        /// <summary>
        /// timing cache repository fr caching
        /// </summary>
        protected override TimingCache<Guid, TaxOrderLogBusiness> TimingCache { get; set; }

        /// <summary>
        /// ctor: to build instance of TaxOrderLogCacheRepository
        /// </summary>
        /// <param name="dbRepository">db Repository</param>
        /// <param name="CachingTime">caching time</param>
        /// <param name="cachingEnable">state of soft caching</param>
        public TaxOrderLogCacheRepository(ITaxOrderLogRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            // Kept so the order-specific queries below can reach the database store.
            this._dbRepository = dbRepository;
            // Keyed by guid, and built after base construction because it needs ContextGuid and
            // Mapper.
            TimingCache = new TimingCache<Guid, TaxOrderLogBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// Unlike the cheque book repository, this Dispose logs a failure and swallows it, so
        /// callers never see a cleanup exception.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // IsDisposed is inherited, so an early return here depends on base.Dispose having
                // set it on an earlier call.
                if (IsDisposed)
                    return;

                // Cleared before base.Dispose, so any later GetLastAsync or GetAllAsync call
                // throws NullReferenceException.
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// to get last tax order log of specific invoice if exist
        /// </summary>
        /// <param name="orderGuid">order guid</param>
        /// <param name="token">cancellation token, maybe threw operation cancelled</param>
        /// <param name="tranName">transaction name</param>
        /// <returns></returns>
        public Task<TaxOrderLogBusiness> GetLastAsync(Guid orderGuid, CancellationToken token, string tranName)
        {
            // Reads only from the database and does not look in the timing cache.
            return _dbRepository.GetLastAsync(orderGuid, token, tranName);
        }

        /// <summary>
        /// to get all tax order log of specific invoice
        /// </summary>
        /// <param name="orderGuid">order guid</param>
        /// <param name="token">cancellation token, maybe threw operation cancelled</param>
        /// <param name="tranName">transaction name</param>
        /// <returns></returns>
        public Task<IEnumerable<TaxOrderLogBusiness>> GetAllAsync(Guid orderGuid, CancellationToken token, string tranName)
        {
            // Returns every log of the order straight from the database; nothing fetched here is
            // added to the cache.
            return _dbRepository.GetAllAsync(orderGuid, token, tranName);
        }

        /// <summary>
        /// to get all tax order log of specific invoice, for report
        /// </summary>
        /// <param name="orderGuid">order guid</param>
        /// <param name="token">cancellation token, maybe threw operation cancelled</param>
        /// <param name="tranName">transaction name</param>
        /// <returns></returns>
        public Task<IEnumerable<TaxOrderLogReportBusiness>> GetAllReportAsync(Guid orderGuid, CancellationToken token, string tranName)
        {
            // The report projection returns TaxOrderLogReportBusiness rather than the cached type,
            // so it can only come from the database.
            return _dbRepository.GetAllReportAsync(orderGuid, token, tranName);
        }

        public Task<IEnumerable<TaxOrderLogBusiness>> GetAllAsync(PacketParser.Filters.TaxOrderLogFilter filter, CancellationToken token, string tranName)
            => _dbRepository.GetAllAsync(filter, token, tranName);

        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RemoveRangAsync(List<Guid> lstGuid, CancellationToken token, string tranName)
            => _dbRepository.RemoveRangAsync(lstGuid, token, tranName);

        public Task<short> GetNextOrdinalAsync(Guid orderGuid, CancellationToken token, string tranName)
            => _dbRepository.GetNextOrdinalAsync(orderGuid, token, tranName);

        // The sync state lives in the database store only.
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = "")
            => _dbRepository.GetAllNotSentAsync(token, tranName);

        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetSaveResult(PacketParser.EventArgs.SaveResponse item, CancellationToken token, short tryCount, string tranName = "")
            => _dbRepository.SetSaveResult(item, token, tryCount, tranName);

        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, PacketParser.Entities.ServerStatusForClient status, CancellationToken token, string tranName = "")
            => _dbRepository.UpdateServerStatusAsync(guid, status, token, tranName);

        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetDeliveryAsync(PacketParser.Entities.WebDelivery del, CancellationToken token, short tryCount, string tranName)
            => _dbRepository.SetDeliveryAsync(del, token, tryCount, tranName);
    }
}
