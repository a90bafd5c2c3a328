using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Annual = 0 is the default policy.
    /// </summary>
    public enum MaliYearPolicy : short
    {
        [PersianName("سالانه")]Annual = 0,
        [PersianName("فصلی")]Seasonal = 1,
        [PersianName("تاریخ متغیر")]VariableDate = 2,
        // The policy SqlCompany gives the fiscal years it takes over from the old list (AccountingDal).
        [PersianName("سند مالی")]Sanadmali = 3
    }
}
