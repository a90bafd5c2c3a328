/*
 * Declares the contract for a coupon discount detail: coupon amount, discount type, MinBuy and
 * MaxBuy bounds, a discount cap, an optional gift Guid and two inclusion flags.
 */
namespace PacketParser.Entities.Interfaces.Accounting.DiscountCoupon
{
    public interface ICouponDiscountDetail:IHasGuid,IHasModified,IHasStatus,IHasJustGuid,IHasMasterGuid
    {
        decimal AmountCoupon { get; set; }
        EnDiscountType EnDiscountType { get; set; }
        decimal MinBuy { get; set; }
        decimal MaxBuy { get; set; }
        decimal MaxDiscountPrice { get; set; }
        System.Guid? GiftGuid { get; set; }
        bool ProductContains { get; set; }
        bool CustomerContains { get; set; }
    }
}
