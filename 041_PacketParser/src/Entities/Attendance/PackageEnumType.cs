namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// Kind of a shift as a contract holds it (the PackageType column of the valid contracts): a work shift of the
    /// attendance contracts, or a sport club's package sold by the month or by a number of sessions (Periodic). No
    /// file shows the stored numbers: they are chosen in this order, and the underlying type is short like the other
    /// attendance kinds' columns.
    /// </summary>
    public enum PackageEnumType : short
    {
        Attendance = 0,
        OnMonth = 1,
        Periodic = 2,

        /// <summary>List filters of the shift lists (Shifts.SelectAllAsync, ShiftViewModel.SelectAllAsync), never stored:
        /// the packages of both kinds; every shift; every shift with the contract's "no shift" entry first.</summary>
        Package = 3,
        HasShift = 4,
        GharardadShift = 5
    }
}
