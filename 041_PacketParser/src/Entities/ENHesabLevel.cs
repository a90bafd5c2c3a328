using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Level of an account in the chart of accounts: general (Kol), ledger (Moein) or detail
    /// (Tafsil), plus the grouping levels above and beside them. Stored as a short.
    /// </summary>
    public enum ENHesabLevel : short
    {
        [PersianName("نامشخص")]
        None = 0,

        [PersianName("کل")]
        Kol = 1,

        [PersianName("معین")]
        Moein = 2,

        [PersianName("تفصیلی")]
        Tafsil = 3,

        [PersianName("گروه حساب")]
        HesabGroup = 4,

        [PersianName("گروه تفصیلی")]
        TafsilGroup = 5,

        [PersianName("نوع حساب")]
        HesabType = 6,
        // Members EntityCache callers name.
        End = 8,
        H3 = 7,
    }
}
