/*
 * Pairs a discount type value with display text derived from it.
 */
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.DiscountCoupon
{
    public class DitelDiscountTypeForDisplay
    {
        public EnDiscountType DiscountType { get; set; }
        /// <summary>
        /// Recomputed on every read, so it follows later assignments to DiscountType.
        /// </summary>
        public string DiscountTypeForDisplay => 
            Utilities.GetDisplay(DiscountType);

        public DitelDiscountTypeForDisplay(EnDiscountType discountType)
        {
            DiscountType = discountType;
        }
    }
}
