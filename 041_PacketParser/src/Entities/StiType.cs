using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Report layout a printed report is built from.
    /// </summary>
    public enum StiType : short
    {
        [PersianName("فاکتور")]
        Factor = 0,

        [PersianName("سند حسابداری بزرگ")]
        SanadLarge = 1,

        [PersianName("سند حسابداری کوچک")]
        SanadSmall = 2,

        [PersianName("دفتر روزنامه")]
        DailyMali = 3,

        [PersianName("اسناد دائم تفصیلی")]
        SenadDaemiTafsili = 4,

        [PersianName("مانده حساب به تاریخ و مبلغ")]
        DaemHesabDateAmount = 5,

        [PersianName("لیست نهایی")]
        FinalList = 6,

        [PersianName("لیست نهایی چک ها")]
        FinalListCheque = 7,

        [PersianName("چک دریافتی")]
        CheckM = 8,

        [PersianName("چک پرداختی")]
        CheckSh = 9,

        [PersianName("حواله انتقال بین انبار")]
        EnteghalPrint = 10,

        [PersianName("انبارگردانی")]
        AnbarGardani = 11,

        [PersianName("اقساط ماهانه و قرارداد")]
        MonthSaveAndContract = 12,

        [PersianName("یادداشت")]
        Note = 13,

        [PersianName("رسید")]
        Resid = 14,

        [PersianName("تولید")]
        Tolid = 15,
    }
}
