using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// How a bank transfer row was received: a plain transfer, a card terminal (POS), a web
    /// service payment, or a transfer carrying a signature of trust income.
    /// </summary>
    public enum ENHavaleType : short
    {
        [PersianName("حواله عادی")]
        Normal = 0,

        [PersianName("کارتخوان")]
        Pos = 1,

        [PersianName("وب سرویس")]
        WebService = 2,

        [PersianName("حواله امضای درآمد امانی")]
        HavaleEmzayeDaramadAmany = 3,

        /// <summary>
        /// Other names used by callers for the same kinds.
        /// </summary>
        [PersianName("حواله عادی")]
        HavaleAdi = Normal,

        [PersianName("کارتخوان")]
        POS = Pos,

        [PersianName("کارتخوان")]
        InputPos = Pos,
        // Members EntityCache callers name.
        None = 4,
        Pardakht = 5,
        // A cash invoice's settlement taken straight from the treasury (033 FRM_Factor.SaveCashAsync).
        [PersianName("برداشت از خزانه")]
        BardashtAzKhazane = 6,
        // A cash invoice settled by a bank transfer from the sale panel (033 UCFactor.Reception_Naght2SandoghAsync).
        [PersianName("حواله فاکتور نقدی")]
        FromCSH = 7,

    }
}
