using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Part of the program a stored description preset belongs to. None means the text box
    /// offers no presets.
    /// </summary>
    public enum DescSection : short
    {
        [PersianName("بدون بخش")]
        None = 0,

        [PersianName("فاکتور فروش")]
        SellFactor = 1,

        [PersianName("فاکتور خرید")]
        BuyFactor = 2,

        [PersianName("برگشت از فروش")]
        BackSellDesc = 3,

        [PersianName("برگشت از خرید")]
        BackBuyDesc = 4,

        [PersianName("سفارش")]
        SellOrder = 5,

        [PersianName("سند حسابداری")]
        Sanad = 6,

        [PersianName("یادداشت")]
        BaseNote = 7,

        [PersianName("تنخواه")]
        PettyCahs = 8,

        [PersianName("رسید انبار")]
        DepotReceipt = 9,

    }
}
