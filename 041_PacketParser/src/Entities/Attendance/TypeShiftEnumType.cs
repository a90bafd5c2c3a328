namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// Kind of a shift code (ShiftCodeing.TypeShift, its TypeShift column), with the members the time-attendance
    /// data and windows name. All is the list filter that takes every kind. No file shows the stored numbers: they
    /// follow the order the shift windows list the kinds in, and the underlying type is short like the other
    /// attendance kinds' columns.
    /// </summary>
    public enum TypeShiftEnumType : short
    {
        All = 0,
        Normal,
        Shenavar,
        Surcease,
        Fixed,
        TwoShiftTreeExit,
        TwoShiftFourExit,
        NewOne,
        HaftehKar,
        GroupShift,
        SignInOut,
        Auto,
        StandingShort,
        StandingShortHours,
        BasedOnChart,
        ShiftWork1,
        ShiftWork2,
        ShiftWork3,
        RoundTrip,
        Cycle,
        Intermittent,
        NightWork,
        LastEntranceTime,
        AccessLimit,
        DayShift,
        NightShift,
        Split,
        Harkat,
        Tatil,
        Free,
    }
}
