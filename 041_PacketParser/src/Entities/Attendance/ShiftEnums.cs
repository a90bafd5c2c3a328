namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// How the time spent in a shift counts (ShiftCodeing.TypeTaradodInShift, its typeTaradodInShift column), with
    /// the members the attendance calculation names; the stored numbers follow that order (no file shows them).
    /// </summary>
    public enum TypeTaradodInShiftEnum : short
    {
        Presence = 0,
        Absence,
        KarKard,
        EzafeKar,
        QorooBaKarBaDarNazarGereftaneMazaya,
    }

    /// <summary>
    /// Whether the punches of a shift are split from a neighbouring shift's (ShiftCodeing.ShiftSeparation, its
    /// ShiftSeparation column): nothing to apply, or merged while the punches are parsed.
    /// </summary>
    public enum ShiftSeparationEnumType : short
    {
        NoItems = 0,
        ApplyMergeInCalcParsing,
    }
}
