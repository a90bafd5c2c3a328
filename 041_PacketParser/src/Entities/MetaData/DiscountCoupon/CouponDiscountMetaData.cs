/*
 * Declares an empty class with no members or behavior of its own.
 */
namespace PacketParser.Entities.MetaData.DiscountCoupon
{
    public class CouponDiscountMetaData
    {
    }
}
