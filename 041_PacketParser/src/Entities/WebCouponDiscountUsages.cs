/*
 * Links a coupon to a tafsil record by pairing their two Guids.
 */
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using System;

namespace PacketParser.Entities
{
    public class WebCouponDiscountUsages : ICouponDiscountUsages
    {
        public Guid TafsilGuid { get; set; }
        public Guid CouponGuid { get; set; }
    }
}
