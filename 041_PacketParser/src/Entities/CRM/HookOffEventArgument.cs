using System;

namespace PacketParser.Entities.CRM
{
    /// <summary>
    /// Data of one hook-off (pick-up) event from a device line.
    /// </summary>
    public class HookOffEventArgument : Entities.Serializable<HookOffEventArgument>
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
