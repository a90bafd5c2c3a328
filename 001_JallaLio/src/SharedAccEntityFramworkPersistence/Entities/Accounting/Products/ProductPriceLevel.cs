/*
 * Maps one row of Acc_ProductPriceLevel, a named price level with an ordinal, a type, a
 * DiscountCoefficient, IsSystem and IsDefault flags, and the IDeliverableEntity delivery fields.
 * ProductPriceRelation rows refer to it by PriceLevelGuid to give per-product prices. Orders,
 * order details and customer roles reach it through the navigation collections.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Product;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Crm;
using SharedAccEntityFramworkPersistence.Entities.Customer;
using JallaLio.Entities.Details;
using JallaLio.Entities;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Products
{
    [Table("Acc_ProductPriceLevel")]
    public class ProductPriceLevel : IProductPriceLevel, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        /// <summary>
        /// [Required] makes the column non-null, and MaxLength caps it at 500 characters.
        /// </summary>
        [MaxLength(500)]
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// Unlike Name, Description has no length limit but is still required.
        /// </summary>
        [Required]
        public string Description { get; set; }
        public short Ordinal { get; set; }
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Floors the value at twenty years before the current time; a value set two years
                // ago passes unchanged, while DateTime.MinValue becomes now minus twenty years.
                DateTime val = ((value < DateTime.Now.AddYears(-20)) ? DateTime.Now.AddYears(-20) : value);
                _modified = val;
            }
        }
        public bool Status { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public EnPriceLevelType Type { get; set; }
        public decimal DiscountCoefficient { get; set; }
        public bool IsSystem { get; set; }
        public bool IsDefault { get; set; }


        #region Navigation
        public ICollection<ProductPriceRelation> ProductPriceRelation { get; set; }
        public ICollection<OrderDetail> OrderDetail { get; set; }
        public ICollection<Order> Order { get; set; }
        public ICollection<CustomerRole> CustomerRole { get; set; }
        #endregion
    }
}
