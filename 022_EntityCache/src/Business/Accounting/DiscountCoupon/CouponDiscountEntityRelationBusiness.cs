/*
 * Relation row linking a coupon detail to one product, product group, customer or customer group.
 * It exposes ContextGuid through IHasContext, and the constructor fills it.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using System;
using System.ComponentModel.DataAnnotations;

namespace EntityCache.Business.Accounting.DiscountCoupon
{
    public class CouponDiscountEntityRelationBusiness : Serializable<CouponDiscountEntityRelationBusiness>, ICouponDiscountEntityRelation, PacketParser.Entities.Interfaces.IHasContext
    {
        public Guid CouponDetailGuid { get; set; }
        public Guid EntityGuid { get; set; }
        public EntityPart EntityType { get; set; }
        public string ContextGuid { get; set; }

        /// <summary>
        /// CouponDiscountDetailBusiness.AddEntityGuidAsync builds relations here and sets the
        /// remaining properties.
        /// </summary>
        public CouponDiscountEntityRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
