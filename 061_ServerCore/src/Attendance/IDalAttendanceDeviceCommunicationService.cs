namespace Server.Core.Attendance
{
    /// <summary>
    /// The link to the attendance devices that AggregateDal hands on (DeviceService); the server's code
    /// calls none of its members yet.
    /// </summary>
    public interface IDalAttendanceDeviceCommunicationService
    {
    }
}
