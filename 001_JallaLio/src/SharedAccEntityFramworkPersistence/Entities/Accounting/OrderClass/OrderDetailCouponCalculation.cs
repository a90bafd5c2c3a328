/*
 * Database row for the Acc_OrderDetailCouponCalculation table that stores, per product, the
 * quantity, price, discount and row sum, with an optional coupon detail. The navigation properties
 * are virtual, so EF proxies can override them when lazy loading is enabled.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.Order;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.OrderClass
{

    [Table("Acc_OrderDetailCouponCalculation")]
    public class OrderDetailCouponCalculation: IOrderDetailCouponCalculation
    {
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        public Guid  ProductGuid { get; set; }

        /// <summary>
        /// Nullable, so a row can be stored without a coupon detail.
        /// </summary>
        public Guid? DicountCouponDetailGuid { get; set; }

        public decimal Quantity { get; set; }

        public decimal Price { get; set; }

        public decimal Discount { get; set; }

        /// <summary>
        /// Stored as given; this class does not derive it from Quantity, Price and Discount.
        /// </summary>
        public decimal RowSum { get; set; }

        public int RefrencedId { get; set; }

        public DateTime Modified
        {
            get => _modified;
            // A value older than now minus twenty years becomes the current time; for example,
            // default(DateTime) is stored as the moment of assignment.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
        }

        /// <summary>
        /// Not mapped, so it is never persisted.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }

        public virtual JallaLio.Entities.Product ProductItem { get; set; }

        public virtual SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon.CouponDiscountDetail Coupon { get; set; }
    }
}
