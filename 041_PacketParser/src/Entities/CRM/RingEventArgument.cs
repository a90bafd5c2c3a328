using System;

namespace PacketParser.Entities.CRM
{
    /// <summary>
    /// Data of one ring of an incoming call on a device line; RingNo counts the rings of the call
    /// from 1.
    /// </summary>
    public class RingEventArgument : Entities.Serializable<RingEventArgument>
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public short LineNumber { get; set; }
        public short RingNo { get; set; }
        public short DeviceNumber { get; set; }
        public string DeviceSerial { get; set; }
        /// <summary>
        /// True when the event came from another modem program over TCP rather than from a device
        /// here.
        /// </summary>
        public bool IsTcpEvent { get; set; }
    }
}
