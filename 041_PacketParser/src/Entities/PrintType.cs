using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Document a print template or footer is for. none is the zero value and has no footer.
    /// </summary>
    public enum PrintType : short
    {
        [PersianName("هیچکدام")]
        none = 0,
        // The name the main server's print styles (050 CLSUserInformation) give it.
        Null = none,

        [PersianName("فروش")]
        Sell = 1,

        [PersianName("خرید")]
        Buy = 2,

        [PersianName("برگشت از فروش")]
        BackSell = 3,

        [PersianName("برگشت از خرید")]
        BackBuy = 4,

        [PersianName("دریافت")]
        Reception = 5,

        [PersianName("پرداخت")]
        Payement = 6,

        [PersianName("گردش تفصیلی")]
        GardeshTafsili = 7,

        [PersianName("گردش تجمیعی")]
        GardeshTajmi = 8,

        [PersianName("پیش فاکتور")]
        PishFactor = 9,
    }
}
