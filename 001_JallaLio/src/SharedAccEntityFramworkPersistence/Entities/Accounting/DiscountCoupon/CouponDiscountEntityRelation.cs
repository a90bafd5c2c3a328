/*
 * Maps a row of Acc_CouponDiscountEntityRelation that links one CouponDiscountDetail, by
 * CouponDetailGuid, to an entity given by EntityGuid. The row is tagged with an EntityPart value
 * in EntityType.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon
{
    [Table("Acc_CouponDiscountEntityRelation")]
    public class CouponDiscountEntityRelation : ICouponDiscountEntityRelation
    {
        public Guid CouponDetailGuid { get; set; }
        public Guid EntityGuid { get; set; }
        public EntityPart EntityType { get; set; }


        #region Navigation

        public CouponDiscountDetail Coupon { get; set; }
        #endregion
    }
}
