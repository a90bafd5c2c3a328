/*
 * Declares two short-backed enums: the login method and an order handling type with Persian
 * display names.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum TypeLogin : short
    {
        /// <summary>
        /// Backed by short, so LoginByUserName is 0 and LoginByExtantionNumber is 1.
        /// </summary>
        LoginByUserName,
        LoginByExtantionNumber
    }

    public enum WooOrderType : short
    {
        [PersianName("بدون اقدام")]
        NoAction,
        [PersianName("بلاتکلیف")]
        Undecided,
        [PersianName("فاکتور فروش")]
        OrderSell,
        [PersianName("پیش فاکتور فروش")]
        PishFactor
    }
}
