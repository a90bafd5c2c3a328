using PacketParser.Entities;
using System;

namespace PacketParser.BusinessLayer.Models.Attendance
{
    /// <summary>
    /// Connection details for one attendance terminal. Every field except Guid is fixed at
    /// construction; record equality compares all of them, Guid included.
    /// </summary>
    public record MicroDeviceInfo
    {
        public string Ip { get; private init; }
        public int Port { get; private init; }
        public int DeviceNumber { get; private init; }
        public int DevicePassword { get; private init; }
        public EnDeviceGroup Group { get; private init; }
        /// <summary>
        /// Take care of modification
        /// because you are passed it by ref
        /// for the purpose of semi-persistance
        /// </summary>
        public Guid Guid { get; set; }

        public MicroDeviceInfo(Guid guid, string ip, int port, int deviceNumber, int password, EnDeviceGroup group)
        {
            // Guid is the only settable member, so it can change after construction while the
            // other values stay as given.
            this.Guid = guid;
            this.Ip = ip;
            this.Port = port;
            this.DeviceNumber = deviceNumber;
            this.Group = group;
            this.DevicePassword = password;
        }
    }
}
