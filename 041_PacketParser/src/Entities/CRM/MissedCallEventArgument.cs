using System;

namespace PacketParser.Entities.CRM
{
    /// <summary>
    /// Data of one missed call on a device line; Action tells what the device reported.
    /// </summary>
    public class MissedCallEventArgument : Entities.Serializable<MissedCallEventArgument>
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public short LineNumber { get; set; }
        public string Action { get; set; }
        public short DeviceNumber { get; set; }
        public string DeviceSerial { get; set; }
        /// <summary>
        /// True when the event came from another modem program over TCP rather than from a device
        /// here.
        /// </summary>
        public bool IsTcpEvent { get; set; }
    }
}
