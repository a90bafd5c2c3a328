using EntityCache.Business.OrderDepot;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Order;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Order
{
    /// <summary>
    /// class for OrderDetailCouponCalculationCacheRepository
    /// </summary>
    public class OrderDetailCouponCalculationCacheRepository : CacheRepository<OrderDetailCouponCalculationBusiness>, IOrderDetailCouponCalculationRepository
    {
        /// <summary>
        /// db repository
        /// </summary>
        private IOrderDetailCouponCalculationRepository _dbRepository;
        /// <summary>
        /// mapper between business to log object
        /// </summary>
        public override IItemAsyncMapper<OrderDetailCouponCalculationBusiness, OrderDetailCouponCalculationBusiness> Mapper => OrderDetailCouponCalculationMapper.Instance;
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
        protected override TimingCache<Guid, OrderDetailCouponCalculationBusiness> TimingCache { get; set; }

        /// <summary>
        /// ctor: to build instance of OrderDetailCouponCalculationCacheRepository
        /// </summary>
        /// <param name="dbRepository">db Repository</param>
        /// <param name="CachingTime">caching time</param>
        /// <param name="cachingEnable">state of soft caching</param>
        public OrderDetailCouponCalculationCacheRepository(IOrderDetailCouponCalculationRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            // Kept as the specific interface so that GetNextRefrencedAsync can reach the database
            // store.
            this._dbRepository = dbRepository;
            // The cache needs ContextGuid and Mapper from the base type, so it can only be built
            // here in the constructor body, after base has run.
            TimingCache = new TimingCache<Guid, OrderDetailCouponCalculationBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// to get next refrenceid 
        /// </summary>
        /// <param name="token">cancellation token, maybe threw operation cancelled</param>
        /// <param name="tranName">transaction name</param>
        /// <returns>instance of value</returns>
        public Task<ReturnedSaveFuncInfoWithValue<int>> GetNextRefrencedAsync(CancellationToken token, string tranName)
        {
            // Passed straight to the database with no IsDisposed check, so a call after dispose
            // fails on whatever state the base leaves behind.
            return _dbRepository.GetNextRefrencedAsync(token, tranName);
        }
    }
}
