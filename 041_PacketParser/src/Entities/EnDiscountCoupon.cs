/*
 * Two-state flag held in the Type property of each coupon relation.
 */
namespace PacketParser.Entities
{
    public enum EnDiscountCoupon
    {
        Contains,
        NotContains
    }
}
