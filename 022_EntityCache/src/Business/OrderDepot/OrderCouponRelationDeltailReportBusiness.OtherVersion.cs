/*
 * Immutable record that ties a coupon detail to an order detail and the discount amount applied to
 * it, with all three values fixed at construction.
 */
using System;

namespace EntityCache.Business.OrderDepot
{
    public class OrderCouponRelationDeltailReportBusiness
    {
        public Guid CouponDetailGuid { get; private set; }

        public Guid OrderDetailGuid { get; private set; }

        public decimal Discount { get; private set; }

        public OrderCouponRelationDeltailReportBusiness(Guid couponDetGuid, Guid orderDetGuid, decimal discount)
        {
            CouponDetailGuid = couponDetGuid;
            OrderDetailGuid = orderDetGuid;
            Discount = discount;
        }
    }
}
