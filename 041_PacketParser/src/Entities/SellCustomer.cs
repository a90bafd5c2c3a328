using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Who the customer of a sale invoice made for a user is (SellAccess.Sell_Customer): the cashier's default
    /// customer, the default one unless the user picks another, or one the user must pick.
    /// </summary>
    public enum SellCustomer : short
    {
        [PersianName("مشتری پیش فرض")] Default = 0,
        [PersianName("مشتری پیش فرض یا انتخاب مشتری")] DefaultOrSelect = 1,
        [PersianName("انتخاب مشتری")] Select = 2,
    }
}
