namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// How tax is applied for a contract. The contract form saves ApplyToSalary when its tax box
    /// is ticked and ticks the box again only for معافیت_مالیاتی, so the two names stand for one
    /// value.
    /// </summary>
    public enum TaxGharadadEnumType : short
    {
        ApplyToNetPayment = 0,
        ApplyToSalary = 1,

        معافیت_مالیاتی = ApplyToSalary
    }
}
