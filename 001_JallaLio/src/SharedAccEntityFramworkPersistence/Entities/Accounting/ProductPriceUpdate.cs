/*
 * Maps one regular-price change of a product to its own row, so a product's price history is the
 * set of rows sharing its ProductGuid, reached back through the Product navigation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities;
using PacketParser.Entities.Interfaces;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting
{
    /// <summary>
    /// A change of a product's regular price at DateM (Acc_ProductPriceUpdate); Product.Updates
    /// holds a product's history (Acc_ModelContext.OnModelCreatingProductPriceUpdate).
    /// </summary>
    [Table("Acc_ProductPriceUpdate")]
    public class ProductPriceUpdate : IProductPriceUpdate, IHasGuid
    {
        /// <summary>
        /// Each change has its own Guid key, so one product can hold many changes at different
        /// DateM values.
        /// </summary>
        [Key]
        public Guid Guid { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Guid ProductGuid { get; set; }
        /// <summary>
        /// Stored as decimal(18, 3): up to 15 digits before the point and 3 after.
        /// </summary>
        [Column(TypeName = "decimal(18, 3)")]
        public decimal RegularPrice { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime DateM { get; set; }

        public Product Product { get; set; }
    }
}
