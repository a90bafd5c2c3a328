namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// The time-attendance program's printed reports (048's ReportGenerator and FrmPrint). Each one's layout file is
    /// named by GetAttReportFileName for A4 paper; the A5 layout drops the trailing 4 and takes 5.
    /// </summary>
    public enum EnumPrintShow : short
    {
        Taradodkamel,
        Personel,
        Listfish,
        Listasnad,
        Sanad,
        Fish,
        Holiday,
        Jame,
        ListGharardad,
        Gharardad,
        TaradodComplate,
        Daily,
        All,
        InsuranceList,
        Vacations,
        AgreDedDet,
        VacationsTajmi,
        // Reports of the program's windows (049) that have no layout of their own here.
        CrystalReport,
        HolidayList,
        ListGharardadMain,
        MorkhasyDaily,
        RptManageTaradodPrints,
        TaradodFull,
        TaradodFullReport,
    }

    public static class EnumPrintShowExtensions
    {
        /// <summary>The A4 layout's file name (without .mrt): the report's own name but where its layout is named
        /// otherwise (the summary, the person's whole attendance, daily leave, all attendance, the contract, the
        /// pay slip list).</summary>
        public static string GetAttReportFileName(this EnumPrintShow report) => report switch
        {
            EnumPrintShow.Jame => "TaradodJame_A4",
            EnumPrintShow.TaradodComplate => "TaradodKolPerson_A4",
            EnumPrintShow.Daily => "MorakhasiDaily_A4",
            EnumPrintShow.All => "AllTaradod_A4",
            EnumPrintShow.Gharardad => "Gharadad_A4",
            EnumPrintShow.Listfish => "listFish_A4",
            _ => report + "_A4"
        };
    }
}
