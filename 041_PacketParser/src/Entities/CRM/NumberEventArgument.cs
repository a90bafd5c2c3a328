using System;

namespace PacketParser.Entities.CRM
{
    /// <summary>
    /// Data of one caller-id event: the number of the caller on a device line, as received
    /// (CallerIdNumber) and as read for searching (Prefix and Number, Mobile when it is a mobile
    /// number).
    /// </summary>
    public class NumberEventArgument : Entities.Serializable<NumberEventArgument>
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public short LineNumber { get; set; }
        public string CallerIdNumber { get; set; }
        public string Prefix { get; set; }
        public string Number { get; set; }
        public bool Mobile { get; set; }
        public short DeviceNumber { get; set; }
        public string DeviceSerial { get; set; }
        /// <summary>
        /// True when the event came from another modem program over TCP rather than from a device
        /// here.
        /// </summary>
        public bool IsTcpEvent { get; set; }
    }
}
