/*
 * Wraps the coupon-usage database repository in a string-keyed timing cache through
 * CacheRepositoryNoGuiId, and passes GetAllAsync for one coupon straight to the database. It
 * declares no status or modified tracking, and it adds no Dispose override.
 */
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Core.Repository.Accounting.DiscountCoupon;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.DiscountCoupon
{
    public class CouponDiscountUsagesCacheRepository : CacheRepositoryNoGuiId<CouponDiscountUsagesBusiness, string>, ICouponDiscountUsagesRepository
    {
        private ICouponDiscountUsagesRepository _dbRepository;
        public override IItemAsyncMapper<CouponDiscountUsagesBusiness, CouponDiscountUsagesBusiness> Mapper => EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon.CouponDiscountUsagesMapper.Instans;
        public override bool HasStatus => false;
        public override bool HasModified => false;
        protected override TimingCache<string, CouponDiscountUsagesBusiness> TimingCache { get; set; }

        /// <summary>
        /// TimingCache is built from ContextGuid and the mapper after the base constructor has run,
        /// using the same caching time that was handed to the base.
        /// </summary>
        public CouponDiscountUsagesCacheRepository(ICouponDiscountUsagesRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<string, CouponDiscountUsagesBusiness>(ContextGuid, Mapper, cachingTime);
        }
        /// <summary>
        /// Reads every usage row for the coupon from the database repository, bypassing the cache.
        /// </summary>
        public Task<IEnumerable<CouponDiscountUsagesBusiness>> GetAllAsync(Guid couponGuid, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(couponGuid, token, tranName);
        }
    }
}
