/*
 * Maps one row of Acc_CouponDiscountDetail, a rule under a CouponDiscount header joined by
 * MasterGuid. The rule sets a coupon amount and discount type, purchase bounds MinBuy, MaxBuy and
 * MinBuyQuantity, a cap MaxDiscountPrice, and an optional Gift. CouponDiscountEntityRelation rows,
 * matched by their CouponDetailGuid, list the entities the rule is tied to. The
 * OrderDetailCouponCalculation and OrderDetail collections link the rule to orders.
 */
using SharedAccEntityFramworkPersistence.Entities.Accounting.OrderClass;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Gift;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon
{
    [Table("Acc_CouponDiscountDetail")]
    public class CouponDiscountDetail : ICouponDiscountDetail
    {
        /// <summary>
        /// Holds Modified after the setter below has applied the twenty-year floor.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }
        public string MetaData { get; set; }
        public decimal AmountCoupon { get; set; }
        public decimal MinBuy { get; set; }
        public decimal MaxBuy { get; set; }
        public decimal MaxDiscountPrice { get; set; }
        public bool Status { get; set; }
        public EnDiscountType EnDiscountType { get; set; }
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // A value earlier than DateTime.Now.AddYears(-20) is replaced by that moment
                // before it is stored.
                DateTime val = ((value < DateTime.Now.AddYears(-20)) ? DateTime.Now.AddYears(-20) : value);
                _modified = val;
            }
        }
        public Guid MasterGuid { get; set; }
        /// <summary>
        /// Nullable: a detail need not have a Gift, and then the Gift navigation has no target.
        /// </summary>
        public Guid? GiftGuid { get; set; }
        public bool ProductContains { get; set; }
        public bool CustomerContains { get; set; }
        public int GardeshAffectiveDays { get; set; }
        public decimal GardeshStartPrice { get; set; }
        public decimal GardeshEndPrice { get; set; }
        public decimal MinBuyQuantity { get; set; }

        #region navigation

        public CouponDiscount Master { get; set; }
        public Gift.Gift Gift { get; set; }
        public ICollection<OrderDetailCouponCalculation> OrderDetailCouponCalculation { get; set; }
        public ICollection<CouponDiscountEntityRelation> CouponDiscountEntityRelation { get; set; }
        public ICollection<OrderDetail> OrderDetails { get; set; }
        #endregion
    }
}
