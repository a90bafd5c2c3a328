namespace PacketParser.Attendance
{
    /// <summary>The days of the Persian week from Saturday, the first; a day names the last working day of the week.</summary>
    public enum EnWorkdayEnumType : short
    {
        Saturday = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 3,
        Wednesday = 4,
        Thursday = 5,
        Friday = 6,
    }
}
