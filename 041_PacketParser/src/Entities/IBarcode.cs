using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// A barcode of a product (PrdGuid), with the price it carries and how that price is read
    /// (Type).
    /// </summary>
    public interface IBarcode
    {
        string BarCode { get; set; }
        Guid PrdGuid { get; set; }
        DateTime CreateDate { get; set; }
        Guid? DepotGuid { get; set; }
        string Description { get; set; }
        string Name { get; set; }
        decimal Price { get; set; }
        BarcodePriceType Type { get; set; }
    }
}
