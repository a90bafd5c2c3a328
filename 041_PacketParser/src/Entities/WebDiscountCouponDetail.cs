using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using System;
using System.ComponentModel;

namespace PacketParser.Entities
{
    /// <summary>
    /// One rule of a discount coupon (MasterGuid): the amount and kind of the discount, the purchase
    /// range it applies to, its cap, and the turnover window (Gardesh*) a customer must reach.
    /// </summary>
    [Serializable]
    public class WebDiscountCouponDetail : Serializable<WebDiscountCouponDetail>, ICouponDiscountDetail
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public Guid MasterGuid { get; set; }
        public DateTime Modified { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public decimal AmountCoupon { get; set; }
        public EnDiscountType EnDiscountType { get; set; }
        public decimal MinBuy { get; set; }
        public decimal MaxBuy { get; set; }
        public decimal MaxDiscountPrice { get; set; }
        public Guid? GiftGuid { get; set; }
        public bool ProductContains { get; set; }
        public bool CustomerContains { get; set; }
        /// <summary>
        /// How many days back the customer's turnover is counted.
        /// </summary>
        public int GardeshAffectiveDays { get; set; }
        public decimal GardeshStartPrice { get; set; }
        public decimal GardeshEndPrice { get; set; }
    }
}
