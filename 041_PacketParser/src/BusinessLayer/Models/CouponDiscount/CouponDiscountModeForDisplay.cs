/*
 * Wraps an EnCouponMode. Unlike the similar wrappers here, DiscountTypeForDisplay returns the
 * Utilities.GetDisplay text without passing it through GetTranslate.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.CouponDiscount
{
    public class CouponDiscountModeForDisplay
    {
        public EnCouponMode CouponMode { get; set; }
        public string DiscountTypeForDisplay => Utilities.GetDisplay(CouponMode);

        public CouponDiscountModeForDisplay(EnCouponMode couponMode)
        {
            CouponMode = couponMode;
        }
    }
}
