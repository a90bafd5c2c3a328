namespace Server.Core.Attendance
{
    /// <summary>
    /// The link to the attendance devices that AggregateDal hands on (DeviceService): the device log-on
    /// records a client sends are saved through it.
    /// </summary>
    public interface IDalAttendanceDeviceCommunicationService
    {
        System.Threading.Tasks.Task<System.Collections.Generic.List<PacketParser.EventArgs.SaveResponse>> SaveAsync(short depId,
            System.Collections.Generic.List<PacketParser.Entities.Attendance.WebDeviceLogOnPerson> lst, System.Threading.CancellationToken token);
    }
}
