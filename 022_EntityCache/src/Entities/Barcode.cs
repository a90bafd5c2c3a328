/*
 * Maps one barcode to a product as a SQLite-net row. The code text itself is the primary key, so
 * each barcode appears once, and PrdGuid is indexed for finding all codes of a product.
 */
using PacketParser.Entities;
using SQLite;
using System;

namespace EntityCache.Entities
{
    public class Barcode : Serializable<IBarcode>, IBarcode
    {
        [PrimaryKey]
        public string BarCode { get; set; }
        [Indexed]
        public Guid PrdGuid { get; set; }
        public DateTime CreateDate { get; set; }
        public short DepotId { get; set; }
        public Guid? DepotGuid { get; set; } = null;
        public string Description { get; set; }
        public DateTime ExpireDate { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public EnPriceType PriceType { get; set; }
        public decimal Quantity { get; set; }
        public BarcodePriceType Type { get; set; }
    }
}
