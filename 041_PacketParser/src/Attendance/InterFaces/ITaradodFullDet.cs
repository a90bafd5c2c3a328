namespace PacketParser.Attendance.InterFaces
{
    /// <summary>
    /// One display row of a person's attendance for a day (see WebAttTaradodFullDet). Callers
    /// only pass it on whole.
    /// </summary>
    public interface ITaradodFullDet
    {
    }
}
