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

        /// <summary>The port a terminal's type text carries after its model ("NP587_5005"); null when it carries none.</summary>
        public static string DetectDevicePort(string terminalType)
        {
            var parts = (terminalType ?? "").Split('_');
            return parts.Length > 1 ? parts[parts.Length - 1].Trim() : null;
        }

        /// <summary>A terminal that reports itself is known by its serial number and reached on a numeric port.</summary>
        public static PacketParser.BusinessLayer.ReturnedSaveFuncInfo CheckValidtion(string serialNumber, int terminalId, string portNumber)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            if (string.IsNullOrWhiteSpace(serialNumber))
                ret.AddError("the terminal reports no serial number", nameof(SerialIdString));
            if (!int.TryParse(portNumber, out _))
                ret.AddError($"the terminal's port ({portNumber}) is not a number", nameof(PortNumber));
            return ret;
        }
    }
}
