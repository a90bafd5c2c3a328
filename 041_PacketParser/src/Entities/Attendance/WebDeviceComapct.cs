namespace PacketParser.Entities.Attendance
{
    using PacketParser.Entities.Interfaces.Attendance;
    using System;

    /// <summary>
    /// WebDeviceComapct
    /// </summary>
    public class WebDeviceComapct : IDeviceInfoCompact
    {
        /// <summary>
        /// Name
        /// </summary>
        public string Name {get; set; }


        /// <summary>
        /// No
        /// </summary>
        public short No {get; set; }


        /// <summary>
        /// Ip
        /// </summary>
        public string Ip {get; set; }


        /// <summary>
        /// TcpPort
        /// </summary>
        public int TcpPort {get; set; }


        /// <summary>
        /// SerialNumber
        /// </summary>
        public string SerialNumber {get; set; }


        /// <summary>
        /// Model
        /// </summary>
        public DeviceModelEnumType Model {get; set; }

        /// <summary>
        /// Modified
        /// </summary>
        public DateTime Modified { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        public bool Status { get; set; }

        /// <summary>
        /// Guid
        /// </summary>
        public Guid Guid { get; set; }
    }
}
