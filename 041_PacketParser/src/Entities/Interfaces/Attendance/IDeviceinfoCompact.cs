/*
 * Short device description: name, short number, IP address, TCP port, serial number and model,
 * plus the inherited identity and status members.
 */
using PacketParser.Entities.Attendance;

namespace PacketParser.Entities.Interfaces.Attendance 
{
    public interface IDeviceInfoCompact : IHasGuid,IHasModified,IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        short No { get; set; }
        string Ip { get; set; }
        int TcpPort { get; set; }
        string SerialNumber { get; set; }
        DeviceModelEnumType Model { get; set; }
    }
}
