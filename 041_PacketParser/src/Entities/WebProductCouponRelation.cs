/*
 * Auto-property implementation of the product-coupon contract that stores assigned values without
 * validation.
 */
using System;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;

namespace PacketParser.Entities
{
    public class WebProductCouponRelation : IProductCouponRelation
    {
        public Guid ProductGuid { get; set; }
        public Guid DiscountCouponDetailGuid { get; set; }
        /// <summary>
        /// Starts at zero and accepts any decimal, including negative values.
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// Until assigned, this reads as Contains.
        /// </summary>
        public EnDiscountCoupon Type { get; set; }
    }
}
