/*
 * No-Guid repository contract for coupon usage records, adding a query that returns every usage
 * tied to one coupon Guid.
 */
using EntityCache.Business.Accounting.DiscountCoupon;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.DiscountCoupon
{
    public interface ICouponDiscountUsagesRepository : INoGuidRepository<CouponDiscountUsagesBusiness>
    {
        Task<IEnumerable<CouponDiscountUsagesBusiness>> GetAllAsync(Guid couponGuid, CancellationToken token, string tranName);
    }
}
