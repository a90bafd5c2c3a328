/*
 * Ties a coupon detail to another entity by Guid; EntityType gives the EntityPart that EntityGuid
 * belongs to.
 */
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using System;

namespace PacketParser.Entities
{
    public class WebDiscountCouponDetailRelation : ICouponDiscountEntityRelation
    {
        public Guid CouponDetailGuid { get; set; }
        public Guid EntityGuid { get; set; }
        public EntityPart EntityType { get; set; }
    }
}
