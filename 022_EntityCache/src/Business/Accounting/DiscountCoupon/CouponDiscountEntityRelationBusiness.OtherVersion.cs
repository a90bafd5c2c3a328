/*
 * Links one coupon detail, through CouponDetailGuid, to one entity, through EntityGuid, and
 * EntityType says what kind of entity it is. The constructor takes the context guid.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;

namespace EntityCache.Business.Accounting.DiscountCoupon
{
    public class CouponDiscountEntityRelationBusiness : Serializable<CouponDiscountEntityRelationBusiness>,
        ICouponDiscountEntityRelation
    {
        public Guid CouponDetailGuid { get; set; }
        public Guid EntityGuid { get; set; }
        public EntityPart EntityType { get; set; }
        public String ContextGuid { get; set; }

        /// <summary>
        /// Only the context is set here; callers such as AddEntityGuidAsync fill the other fields.
        /// </summary>
        public CouponDiscountEntityRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
