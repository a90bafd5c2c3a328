/*
 * Ways a product price change is applied (increase, decrease or profit), numbered 1 to 3, each
 * with a Persian label.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnProductChangePriceType : short
    {
        [PersianName("افزایش")] Increase = 1,
        [PersianName("کاهش")] Decrease = 2,
        [PersianName("سود")] Profit = 3,
    }
}
