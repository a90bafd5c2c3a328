/*
 * Maps a row of Acc_CouponDiscountUsages that pairs a CouponDiscount, found through CouponGuid and
 * the Coupon navigation, with a TafsilGuid.
 */
using System;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon
{
    [Table("Acc_CouponDiscountUsages")]
    public class CouponDiscountUsages : ICouponDiscountUsages
    {
        public Guid CouponGuid { get; set; }
        public Guid TafsilGuid { get; set; }

        public CouponDiscount Coupon { get; set; }
    }
}
