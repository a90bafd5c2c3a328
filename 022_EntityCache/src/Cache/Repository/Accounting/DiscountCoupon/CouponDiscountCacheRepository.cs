using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.DiscountCoupon;
using EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.EventArgs;
using PacketParser.Filters.CouponDiscount;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.DiscountCoupon
{
    /// <summary>
    /// class for CouponDiscount caching
    /// </summary>
    public class CouponDiscountCacheRepository : SyncCacheRepository<CouponDiscountBusiness>, ICouponDiscountRepository
    {

        /// <summary>
        /// db repository
        /// </summary>
        private ICouponDiscountRepository _dbRepository;
        /// <summary>
        /// mapper between business to log object
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<CouponDiscountBusiness, CouponDiscountBusiness> Mapper => CouponDiscountMapper.Instance;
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
        protected override TimingCache<Guid, CouponDiscountBusiness> TimingCache { get; set; }
        /// <summary>
        /// ctor: to build instance of CouponDiscountCacheRepository caching repository
        /// </summary>
        /// <param name="dbRepository">db repository</param>
        /// <param name="CachingTime">caching time</param>
        /// <param name="cachingEnable">state of soft caching</param>
        public CouponDiscountCacheRepository(ICouponDiscountRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            // Kept typed so that the coupon queries and SetSaveResult can reach the database
            // store.
            _dbRepository = dbRepository;
            // Built after base construction, since ContextGuid and Mapper come from the base type.
            TimingCache = new TimingCache<Guid, CouponDiscountBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// to get all couponDiscount 
        /// </summary>
        /// <param name="filter">filter of query for get couponDiscount </param>
        /// <param name="token">cancellation token, maybe threw operation cancelled</param>
        /// <param name="tranName">transaction name</param>
        /// <returns>list of couponDiscount invoice</returns>
        public Task<IEnumerable<CouponDiscountReportBusiness>> GetAllAsync(CouponFilter filter, CancellationToken token, string tranName)
        {
            // The filtered report query goes to the database and returns report objects, not
            // cached CouponDiscountBusiness entries.
            return _dbRepository.GetAllAsync(filter, token, tranName);
        }

        /// <summary>
        /// determine result of save couponDiscount to update status
        /// </summary>
        /// <param name="item">save result</param>
        /// <param name="token">cancellation token, maybe threw operation cancelled</param>
        /// <param name="tryCount">count of try to update</param>
        /// <param name="tranName">transaction name</param>
        /// <returns>save result info</returns>
        public override Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            // Overrides the base save-result handling and hands it to the database store; the cast
            // throws unless that store implements ISyncRepository<CouponDiscountBusiness>.
            return ((ISyncRepository<CouponDiscountBusiness>)_dbRepository).SetSaveResult(item, token, tryCount, tranName);
        }

        /// <summary>
        /// Matches coupons to an order by tafsil, date, sum and refId, always in the database.
        /// </summary>
        public Task<IEnumerable<Guid>> GetAllOrderRelationAsync(Guid tafsilGuid, DateTime orderDate, decimal orderSum, int refId, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllOrderRelationAsync(tafsilGuid, orderDate, orderSum, refId, token, tranName);
        }

        /// <summary>
        /// Looks a coupon up by its title in the database, since the cache is keyed only by guid.
        /// </summary>
        public Task<CouponDiscountReportBusiness> GetAsync(string title, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(title, token, tranName);
        }

    }
}
