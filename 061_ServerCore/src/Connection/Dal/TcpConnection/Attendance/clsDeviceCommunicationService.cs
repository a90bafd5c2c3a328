using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.EventArgs;

namespace Server.Core.Connection.Dal.TcpConnection.Attendance
{
    /// <summary>
    /// The server's handler for the device log-on records an attendance client sends, written from its caller
    /// (the hub's wiring): saved through the attendance devices' service (Initializer.Dal.DeviceService) and
    /// answered.
    /// </summary>
    public class clsDeviceCommunicationService
    {
        public static clsDeviceCommunicationService Instance { get; } = new clsDeviceCommunicationService();

        internal Task Instance_OnSaveRequest(object sender, ConnectionEventArgs<WebDeviceLogOnPerson> e)
            => EntityHandlers.SaveAndAnswerAsync(e, PacketType.AttendanceDeviceLogOnPersonel, (short)DeviceLogOnPersonActions.SaveRequest,
                connection => Server.Core.Assistance.Initializer.Dal.DeviceService.SaveAsync(e.Connection.DepId, e.ConnectionData, connection.cancellationToken),
                WebDeviceLogOnPerson.GenerateSaveResponse);
    }
}
