using System;

namespace PacketParser.Entities.CRM
{
    /// <summary>
    /// Data of a device-level event (a device connected or disconnected): what happened (Action), a
    /// message and the number of lines of the device.
    /// </summary>
    public class OtherEventArgumant : Entities.Serializable<OtherEventArgumant>
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public short LineCount { get; set; }
        public string Action { get; set; }
        public string Msg { get; set; }
        public short DeviceNumber { get; set; }
        public string DeviceSerial { get; set; }
        /// <summary>
        /// True when the event came from another modem program over TCP rather than from a device
        /// here.
        /// </summary>
        public bool IsTcpEvent { get; set; }
    }
}
