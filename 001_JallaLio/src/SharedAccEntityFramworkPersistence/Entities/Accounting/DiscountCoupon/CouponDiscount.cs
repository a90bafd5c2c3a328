/*
 * Maps one row of Acc_CouponDiscount, the header of a discount coupon owned by a cashier. It holds
 * the title, a validity window from DateFrom to DateTo, use limits and counters, type and mode,
 * and the delivery fields of IDeliverableEntity. CouponDiscountDetail rows hang under it through
 * the CouponDiscountDetails collection, and CouponDiscountUsages rows pair it with a TafsilGuid
 * through CouponGuid.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon
{
    [Table("Acc_CouponDiscount")]
    public class CouponDiscount : ICouponDiscount, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }
        public Guid CashierGuid { get; set; }

        [MaxLength(500)]
        public string Title { get; set; }
        public string MetaData { get; set; }
        /// <summary>
        /// Both bounds are nullable, so either end of the validity window can be left open.
        /// </summary>
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Raises any value older than twenty years before now to exactly that limit, so an
                // unset DateTime.MinValue becomes the current time minus twenty years; newer
                // values pass through unchanged.
                DateTime val = ((value < DateTime.Now.AddYears(-20)) ? DateTime.Now.AddYears(-20) : value);
                _modified = val;
            }
        }
        public bool SingleUse { get; set; }
        public int CountCouponUse { get; set; }
        public int CountCouponUseForUser { get; set; }
        public bool Status { get; set; }

        /// <summary>
        /// ServerStatus through HostRefrenced are the IDeliverableEntity members, the same set that
        /// ProductPriceLevel, ProductPriceRelation and Reservation carry.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public EnCouponType Type { get; set; }
        public EnCouponMode Mode { get; set; }
        public int DeadLineForUse { get; set; }
        public bool IsImmediateUseAllowed { get; set; }
        public int Version { get; set; }
        public int UsedCount { get; set; }
        public bool AutoGenerate { get; set; }

        #region Navigation

        public Cashier Cashier { get; set; }
        public Order Order { get; set; }
        public ICollection<CouponDiscountDetail> CouponDiscountDetails { get; set; }
        public ICollection<CouponDiscountUsages> CouponDiscountUsages { get; set; }
        #endregion
    }
}
