using System;

namespace PacketParser.Entities.CRM
{
    /// <summary>
    /// Data of one line of a device that lost its connection to the telephone line.
    /// </summary>
    public class LineDisconnectEventArgs : Entities.Serializable<LineDisconnectEventArgs>
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public short LineNumber { get; set; }
        public short DeviceNumber { get; set; }
        public string DeviceSerial { get; set; }
        /// <summary>
        /// True when the event came from another modem program over TCP rather than from a device
        /// here.
        /// </summary>
        public bool IsTcpEvent { get; set; }
    }
}
