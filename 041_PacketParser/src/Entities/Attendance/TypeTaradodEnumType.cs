namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// Kind of an attendance record (a clock entry, a leave, a mission, a computed work period).
    /// Stored as a short in the TrafficType columns, and lists such as LstTypeTaradod carry the
    /// value cast to short, so the underlying type is short. Traffic, an ordinary clock entry, is
    /// the default value 0.
    /// </summary>
    public enum TypeTaradodEnumType : short
    {
        [PersianName("تردد")] Traffic = 0,
        [PersianName("ورود")] Vorod = 1,
        [PersianName("تردد یکپارچه")] IntegratedTraffic = 2,
        [PersianName("ماموریت")] Mission = 3,
        [PersianName("مرخصی")] Vacation = 4,
        [PersianName("مرخصی ساعتی")] VacationHourly = 5,
        [PersianName("مرخصی بدون حقوق")] VacationFree = 6,
        VacationKarOutMorakhasi = 7,
        VacationKarOutMorakhasiFree = 8,
        VacationKarOutMorakhasiHourly = 9,
        [PersianName("دستگاه")] Device = 10,
        Hour = 11,
        [PersianName("مرخصی ساعتی")] HourlyLeave = 12,
        [PersianName("ماموریت ساعتی")] HourlyMission = 13,
        TransitionalSwipe = 14,
        [PersianName("شب کاری")] WorkNight = 15,
        [PersianName("نوبت کاری یک")] WorkShift1 = 16,
        [PersianName("نوبت کاری دو")] WorkShift2 = 17,
        [PersianName("نوبت کاری سه")] WorkShift3 = 18,
        [PersianName("تعطیل کاری")] WorkHoliday = 19,
        [PersianName("جمعه کاری")] WorkFriday = 20,
        [PersianName("حضور")] Presence = 21,
        [PersianName("غیبت")] Absence = 22,
        BonBast = 23,
        QorooBaKarWithOutHoquq = 24,
        [PersianName("اضافه کار")] EzafeKar = 25,
        MarkhasiStatRasmiNegahDar = 26,
        EzafeCalmeNiaCodingRestDayInSysInVirtualHoliday = 27,
        PresenceInCodingRestDayInSysOutVirtualHoliday = 28,
        [PersianName("سایر")] Sayer = 29,
        TARADODENTEZAMI = 30,
        [PersianName("تردد ندارد")] tarednadarad = 31,
        [PersianName("عادی")] Regular = 32,
        [PersianName("استفاده از اضافه کاری تشویقی")] EstefadeAzEzafeKari_Tashviqi = 33,
        [PersianName("استفاده از مرخصی تشویقی")] EstefadeAzMorakhasi_Tashviqi = 34,
        [PersianName("کارکرد با مرخصی")] KarKardWithMorakhasi = 35,
        LatKarDarGhasrEstehghaghi = 36,
        Barkht_Jaryan = 37,
        Barkht_Mamoriat = 38,
        Barkht_Mamoriat_KhareajEz_Shahr = 39,
        Barkht_Mamoriat_Shahri = 40
    }
}
