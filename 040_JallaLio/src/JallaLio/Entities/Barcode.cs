/*
 * Maps one barcode row in Acc_Barcode. The BarCode string is the primary key, so a given barcode
 * text can occupy only one row. Each row carries product, depot, price, price-type and quantity
 * data, plus navigation properties to a Product and a Depot.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities
{
    [Table("Acc_Barcode")]
    public class Barcode : IBarcode
    {

        [Key]
        [Required]
        public string BarCode { get; set; }
        public Guid PrdGuid { get; set; }
        public DateTime CreateDate { get; set; }
        public short DepotId { get; set; }
        /// <summary>
        /// The depot appears twice, as a short DepotId and as a nullable DepotGuid. Nothing in this
        /// class keeps the two in step.
        /// </summary>
        public Guid? DepotGuid { get; set; }
        [Required]
        public string Description { get; set; }
        public DateTime ExpireDate { get; set; }
        [Required]
        public string Name { get; set; }
        public decimal Price { get; set; }
        public EnPriceType PriceType { get; set; }
        public decimal Quantity { get; set; }
        public Guid? PriceTypeGuid { get; set; }
        public BarcodePriceType Type { get; set; }
        public string MetaData { get; set; }
        // Fix_Barcode adds Ordinal (short, unique per product with PrdGuid).
        public short Ordinal { get; set; }
     
        public Product Products { get; set; }
        public Depot Depots { get; set; }
    }
}
