/*
 * Auto-property implementation of the customer-coupon contract that stores whatever is assigned,
 * with no checks.
 */
using System;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;

namespace PacketParser.Entities
{
    public class WebCustomerCouponRelation : ICustomerCouponRelation
    {
        public Guid CustomerGuid { get; set; }
        public Guid DiscountCouponDetailGuid { get; set; }
        /// <summary>
        /// Until assigned, this reads as Contains, the enum's zero value.
        /// </summary>
        public EnDiscountCoupon Type { get; set; }
    }
}
