using System;

namespace PacketParser.Entities.CRM
{
    /// <summary>
    /// Data of one outgoing call: the number dialled on a device line.
    /// </summary>
    public class DialedEventArgumen : Entities.Serializable<DialedEventArgumen>
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public short LineNumber { get; set; }
        public string Number { get; set; }
        public short DeviceNumber { get; set; }
        public string DeviceSerial { get; set; }
        /// <summary>
        /// True when the event came from another modem program over TCP rather than from a device
        /// here.
        /// </summary>
        public bool IsTcpEvent { get; set; }
    }
}
