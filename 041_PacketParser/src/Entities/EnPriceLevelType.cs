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
    }
}
