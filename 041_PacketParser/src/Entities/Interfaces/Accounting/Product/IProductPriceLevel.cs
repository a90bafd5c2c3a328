using System;

namespace PacketParser.Entities.Interfaces.Accounting.Product
{
    /// <summary>
    /// Named price level with display order, type and discount coefficient; IsSystem and IsDefault
    /// flag built-in and default levels.
    /// </summary>
    public interface IProductPriceLevel : IHasGuid,IHasModified,IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        string Description { get; set; }
        short Ordinal { get; set; }
        EnPriceLevelType Type { get; set; }
        decimal DiscountCoefficient { get; set; }
        bool IsSystem { get; set; }
        bool IsDefault { get; set; }
    }
}
