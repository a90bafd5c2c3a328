/*
 * Wraps a gift type choice with its display text, which is looked up again on each read so it
 * follows later GiftType changes.
 */
using PacketParser.Entities;

namespace AccountingUi.DiscountCoupon.Gift
{
    public class GiftTypeForDisplay
    {
        public EnTypeChose GiftType { get;  set; }

        public string TypeForDisplay
        {
            get => PacketParser.Utilities.GetDisplay(GiftType);
        }

        public GiftTypeForDisplay(EnTypeChose giftType)
        {
            GiftType = giftType;
        }

    }
}
