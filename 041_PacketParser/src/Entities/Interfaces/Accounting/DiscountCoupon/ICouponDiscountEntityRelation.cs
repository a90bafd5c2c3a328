/*
 * Links a coupon detail Guid to an entity Guid, with an EntityPart value giving the entity's kind.
 */
namespace PacketParser.Entities.Interfaces.Accounting.DiscountCoupon
{
    public interface ICouponDiscountEntityRelation
    {
        System.Guid CouponDetailGuid { get;set; }
        System.Guid EntityGuid { get; set; }
        EntityPart EntityType { get; set; }
    }
}
