/*
 * Wraps an EnDiscountType from the constructor and exposes it as translated display text, built
 * from Utilities.GetDisplay and then Utilities.GetTranslate on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.CouponDiscount
{
    public class CouponDiscountDetailTypeForDisplay
    {
        public EnDiscountType DiscountType { get; set; }

        public string DiscountTypeForDisplay => Utilities.GetTranslate(Utilities.GetDisplay(DiscountType));

        public CouponDiscountDetailTypeForDisplay(EnDiscountType discountType)
        {
            DiscountType = discountType;
        }
    }
}
