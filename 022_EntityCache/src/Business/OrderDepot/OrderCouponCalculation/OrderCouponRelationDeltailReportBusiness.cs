/*
 * Records one link between a coupon detail and an order detail with its discount; values are fixed
 * at construction because the setters are private.
 */
namespace EntityCache.Business.OrderDepot.OrderCouponCalculation
{
    using System;

    using PacketParser.Entities;
    using PacketParser.Settings.Accounting;

    public class OrderCouponRelationDeltailReportBusiness
    {
        public Guid CouponDetailGuid { get; private set; }

        public Guid OrderDetailGuid { get; private set; }

        public decimal Discount { get; private set; }

        /// <summary>
        /// Stores the arguments unchanged, without checks, so an empty Guid or a negative discount
        /// is kept as given.
        /// </summary>
        public OrderCouponRelationDeltailReportBusiness(Guid couponDetGuid, Guid orderDetGuid, decimal discount)
        {
            this.CouponDetailGuid = couponDetGuid;
            this.OrderDetailGuid = orderDetGuid;
            this.Discount = discount;
        }
    }
}
