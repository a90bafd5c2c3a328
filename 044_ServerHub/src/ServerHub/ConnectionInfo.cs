using System;
using PacketParser;
using PacketParser.Entities;

namespace ServerHub
{
    /// <summary>
    /// Session state kept per connection. LastActive starts at local server time when the instance
    /// is created.
    /// </summary>
    public class ConnectionInfo
    {
        /// <summary>
        /// Last Time Stamp of Receiving Package.
        /// </summary>
        public long Lk { get; set; }
        /// <summary>
        /// Department Id - if applicable.
        /// </summary>
        public short DepId { get; set; }
        /// <summary>
        /// User Id - if applicable.
        /// </summary>
        public int UId { get; set; }
        /// <summary>
        /// Source
        /// </summary>
        public ENSource Source { get; set; }
        /// <summary>
        /// ID of Connection.
        /// </summary>
        public int HashAll { get; set; }
        /// <summary>
        /// Used When Active Connection has User Id (UId).
        /// </summary>
        public short UserAccId { get; set; }
        /// <summary>
        /// Server date-time last active of Connection
        /// </summary>
        public DateTime LastActive { get; set; } = DateTime.Now;
    }
}
