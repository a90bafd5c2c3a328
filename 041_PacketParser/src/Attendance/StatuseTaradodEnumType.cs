using PacketParser.Assistance.MultiLingual;

namespace PacketParser.Attendance
{
    /// <summary>
    /// Daily attendance status. The values are stored as short, so existing numbers must stay
    /// fixed. Value 10 is not used, so the numbers are not a continuous range.
    /// </summary>
    public enum StatuseTaradodEnumType : short
    {
        [PersianNameAttribute.PersianName("هیچ کدام")]
        [MultiLangaugeAttribute.KeyName("[None]")]
        None = 0,

        [PersianNameAttribute.PersianName("ورود و خروج کامل")]
        [MultiLangaugeAttribute.KeyName("[VOKHKamel]")]
        VOKHKamel = 1, //حضور کامل

        [PersianNameAttribute.PersianName("ورود و خروج ناقص")]
        [MultiLangaugeAttribute.KeyName("[VOKHNaghes]")]
        VOKHNaghes = 2, //تاخیر در ورود تعجیل در خروج


        /// <summary>
        /// The member name is Gheybat but its key is "[Absence_Day]"; lookups go by the key, not
        /// the member name.
        /// </summary>
        [PersianNameAttribute.PersianName("غیبت")]
        [MultiLangaugeAttribute.KeyName("[Absence_Day]")]
        Gheybat = 3, //غیبت //حضور در دفتر مرخصی روزانه دفتر ماموریت ساعتی دفتر حضوری ندارد

        [PersianNameAttribute.PersianName("عدم قرارداد")]
        [MultiLangaugeAttribute.KeyName("[AdamGharardad]")]
        AdamGharardad = 4, //عدم قرارداد

        [PersianNameAttribute.PersianName("مرخصی روزانه")]
        [MultiLangaugeAttribute.KeyName("[Vacation_D]")]
        Morakhsi = 5, //مرخصی سالیانه حضور در دفتر مرخصی روانه دارد

        [PersianNameAttribute.PersianName("تعطیل رسمی")]
        [MultiLangaugeAttribute.KeyName("[TatilRasmi]")]
        TatilRasmi = 6, //تعطیل رسمی

        [PersianNameAttribute.PersianName("تعطیل")]
        [MultiLangaugeAttribute.KeyName("[Tatil]")]
        Tatil = 7, //تعطیل

        /// <summary>The official holiday, as the daily leave window names it beside Tatil (its two holidays).</summary>
        TatilKari = TatilRasmi,

        [PersianNameAttribute.PersianName("عدم شیفت")]
        [MultiLangaugeAttribute.KeyName("[AdamShift]")]
        AdamShift = 8, //عدم شیفت


        [PersianNameAttribute.PersianName("مرخص ساعتی")]
        [MultiLangaugeAttribute.KeyName("[Vacation_H]")]
        MorakhasiSaati = 9, //مرخصی ساعتی

        /// <summary>
        /// Numbering jumps from 9 to 11, so code must not assume the values are a run of
        /// consecutive numbers.
        /// </summary>
        [PersianNameAttribute.PersianName("استراحت")]
        [MultiLangaugeAttribute.KeyName("[Surcease]")]
        Surcease = 11, //استراحت
        /// <summary>
        /// Combined statuses from here on mark a holiday together with another event on the same
        /// day.
        /// </summary>
        [PersianNameAttribute.PersianName("تعطیل رسمی و غیبت")]
        [MultiLangaugeAttribute.KeyName("[TatilRasmiAndGheybat]")]
        TatilRasmiAndGheybat = 12, //تعطیل رسمی و غیبت
        [PersianNameAttribute.PersianName("تعطیل و غیبت")]
        [MultiLangaugeAttribute.KeyName("[TatilAndGheybat]")]
        TatilAndGheybat = 13, //تعطیل و غیبت
        [PersianNameAttribute.PersianName("ماموریت روزانه")]
        [MultiLangaugeAttribute.KeyName("[Mission]")]
        Mission = 14, //ماموریت روزانه

        [PersianNameAttribute.PersianName("تعجیل در خروج")]
        [MultiLangaugeAttribute.KeyName("[ExitHurry]")]
        ExitHurry = 15, //تعجیل در خروج
        [PersianNameAttribute.PersianName("تاخیر در ورود")]
        [MultiLangaugeAttribute.KeyName("[ArrivalDelay]")]
        ArrivalDelay = 16, //تاخیر در ورود
        [PersianNameAttribute.PersianName("ماموریت ساعتی")]
        [MultiLangaugeAttribute.KeyName("[Mission_H]")]
        HourlyMission = 17, //ماموریت ساعتی

        [PersianNameAttribute.PersianName("ترک کار")]
        [MultiLangaugeAttribute.KeyName("[LeavingWork]")]
        LeavingWork = 18, //ترک کار
        [PersianNameAttribute.PersianName("تعطیل رسمی و ترک کار")]
        [MultiLangaugeAttribute.KeyName("[TatilRasmiAndLeavingWork]")]
        TatilRasmiAndLeavingWork = 19, //تعطیل رسمی و ترک کار
        [PersianNameAttribute.PersianName("تعطیل و ترک کار")]
        [MultiLangaugeAttribute.KeyName("[TatilAndLeavingWork]")]
        TatilAndLeavingWork = 20, //تعطیل و ترک کار
        /// <summary>
        /// This is the only key that holds two bracketed keys joined by a comma. Code that reads it
        /// must split on the comma, or it will see one unknown key.
        /// </summary>
        [PersianNameAttribute.PersianName("تعطیل رسمی و ورود و خروج کامل")]
        [MultiLangaugeAttribute.KeyName("[TatilRasmi],[VOKHKamel]")]
        TatilRasmiAndVOKHKamel = 21, //تعطیل رسمی و حضور

        // Statuses the attendance day's calculation (063's TaradodFullDet) names that have no number above;
        // NotCalculate marks a day whose status is not worked out yet.
        [PersianNameAttribute.PersianName("محاسبه نشده")]
        NotCalculate = 22,
        [PersianNameAttribute.PersianName("مرخصی استعلاجی")]
        MorakhasiEstelaji = 23,
        [PersianNameAttribute.PersianName("مرخصی بدون حقوق")]
        MorakhasiBedoonHoghogh = 24,
        [PersianNameAttribute.PersianName("مرخصی تشویقی")]
        MorakhasiTashvighi = 25,
        [PersianNameAttribute.PersianName("جمعه")]
        Jomee = 26,
        [PersianNameAttribute.PersianName("تعطیل هفتگی")]
        TatilHafteghi = 27,
        // Statuses a sport club's day is counted by (063's TaradodSportClub).
        [PersianNameAttribute.PersianName("اضافه کاری")]
        Ezafe_Kari = 28,
        [PersianNameAttribute.PersianName("حکم مثبت")]
        Khkm_Mosbat = 29,
        // The sport club's report names the day's leave (Morakhsi) so.
        MorkhsAz = Morakhsi,
        // Statuses that report colours and describes (Friday and holiday work, credit, an extra punch) that have no number above.
        [PersianNameAttribute.PersianName("کار در جمعه")]
        FridayWorkday = 30,
        [PersianNameAttribute.PersianName("جمعه و تعطیل رسمی")]
        FridayHoliday = 31,
        [PersianNameAttribute.PersianName("جمعه و تعطیل")]
        FridayTatil = 32,
        [PersianNameAttribute.PersianName("روز کاری در جمعه")]
        WorkdayInFriday = 33,
        [PersianNameAttribute.PersianName("بستانکار")]
        Bestankar = 34,
        [PersianNameAttribute.PersianName("تردد اضافه")]
        Extra = 35,
        [PersianNameAttribute.PersianName("روز تعطیل به کار شده")]
        RoozeTatilBeKarShode = 36,
        [PersianNameAttribute.PersianName("مسکوب و روز تعطیل به کار شده")]
        MaskobVaRoozeTatilBeKarShode = 37,
        // Statuses the all-persons day report (049's FrmRptTaradodFullAll) colours and describes; the day's
        // calculation gives none of them.
        Selftaradod = 38,
        Esthelajikari = 39,
        Bimeh = 40,
        EstelajiMaghari = 41,

    }
}
