using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    /// <summary>
    /// Sell = 0 is the default price level kind.
    /// </summary>
    public enum EnPriceLevelType : short
    {
        [PersianName("فروش")] Sell = 0,
        [PersianName("خرید")] Buy = 1,
        PriceOwned = 2,
        /// <summary>The sale price the system derives for a product (the lowest price of its Ordinal-2 price level).</summary>
        SystemDefault = 3,
    }
}
