namespace PacketParser.Entities
{
    /// <summary>
    /// Which report the common filter window (FRMFilterForms) opens: it picks the window's title,
    /// the filters shown and the report form that gets the chosen values.
    /// </summary>
    public enum ENFilterType : short
    {
        Custom = 0,
        Gardesh_Shakhs = 1,
        Gardesh_Hazine = 2,
        Gardesh_Bardasht = 3,
        Gardesh_Hesab = 4,
        Gardesh_Takhfif = 5,
        Gardesh_Arze = 6,
        Rozname = 7,
        RoznameKol = 8,
        ManageTolid = 9,
        ProductsCardexBazaryaft = 10,
        ProductsCardexMasraf = 11,
        ProductsCardexTrans = 12,
        ProductTransfer = 13,
        AnbarGardani = 14,
        TolidMain = 15,
        TolidSummary = 16,
        Sanad = 17,
        ReportResid = 18,
        // The cash boxes' report (the main window's cash box report, the hotel window's bills).
        Sandogh = 19,
        // The banks' report the main window's menu opens.
        Bank = 20
    }
}
