namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// How an attendance record came to be saved (read from a device, made by the program,
    /// entered or edited by an operator ...). RealTaradod, a record read from a device, is the
    /// default value 0.
    /// </summary>
    public enum SavedTaradodEnumType : short
    {
        RealTaradod = 0,
        Virtual = 1,
        Image = 2,
        ImageRe = 3,
        SenftajiRecord = 4,
        MainLog = 5,
        ChangedVirtual = 6,
        EditByOperator = 7,
        AddByOperator = 8,
        TaradodOmumi_Tardodinshift = 9,
        DaryaftShodeDastiMablagh = 10,
        DaryaftShodeAkharin = 11,
        Auto = 12,
        HandEnter = 13,
        Normal1 = 14
    }
}
