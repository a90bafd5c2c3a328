/*
 * Maps one row of Acc_ProductPriceRelation, the price of one Product at one ProductPriceLevel,
 * optionally for a specific ProductVahed unit. The row carries quantity, profit and KasrRial
 * amounts along with the IDeliverableEntity delivery fields. ProductGuid, PriceLevelGuid and
 * UnitGuid back the three virtual navigations.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Product;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.Products
{
    [Table("Acc_ProductPriceRelation")]
    public class ProductPriceRelation : IProductPriceRelation, PacketParser.Entities.Interfaces.IDeliverableEntity
    {

        [NotMapped]
        private DateTime _modified;
        public Guid Guid { get; set; }
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Applies the shared twenty-year floor before storing the value.
                DateTime val = ((value < DateTime.Now.AddYears(-20)) ? DateTime.Now.AddYears(-20) : value);
                _modified = val;
            }
        }

        /// <summary>
        /// Status is not stored in the table, so an entity loaded from the database reads it back
        /// as false whatever was set before saving.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; }
        public Guid ProductGuid { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public decimal Profit { get; set; }
        public decimal KasrRial { get; set; }
        public Guid PriceLevelGuid { get; set; }
        /// <summary>
        /// Nullable, so a price may apply without naming a unit, and then UnitItem has no target.
        /// </summary>
        public Guid? UnitGuid { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public EnPriceLevelType Type { get; set; }

        public virtual Product ProductItem { get; set; }
        public virtual ProductPriceLevel PriceLevelItem { get; set; }
        public virtual ProductVahed UnitItem { get; set; }
    }
}
