namespace PacketParser.Attendance.InterFaces
{
    /// <summary>
    /// Full person record of the attendance part (see PersonBase and WebAttPerson); the compact
    /// fields come through IPersonCompact. Callers only pass it on whole.
    /// </summary>
    public interface IPerson
    {
    }
}
