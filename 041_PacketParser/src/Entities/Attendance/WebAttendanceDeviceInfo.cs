using System;

namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// An attendance device known to the server: its serial, model and terminal id, the port it
    /// talks on, the department it belongs to (none until it is assigned) and when it last
    /// answered.
    /// </summary>
    public class WebAttendanceDeviceInfo
    {
        public Guid Guid { get; set; }
        public int TerminalId { get; set; }
        public DeviceModelEnumType TerminalType { get; set; }
        /// <summary>The device model as text, for the attendance messages.</summary>
        public string TerminalTypeString => TerminalType.ToString();
        public short? DepId { get; set; }
        public string DepName { get; set; }
        public int PortNumber { get; set; }
        public long SerialId { get; set; }
        /// <summary>
        /// The serial as the device reports it; it may hold more than SerialId can.
        /// </summary>
        public string SerialIdString { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Modified { get; set; }
        public DateTime? LastPingTime { get; set; }
        public bool Status { get; set; }

        /// <summary>The model a terminal reports by its type text ("NP587", "NP587_N": the name before any '_'); EC160 when
        /// the text names no model.</summary>
        public static DeviceModelEnumType DetectDeviceType(string terminalType) =>
            Enum.TryParse((terminalType ?? "").Split('_')[0].Trim(), true, out DeviceModelEnumType model) ? model : DeviceModelEnumType.EC160;
    }
}
