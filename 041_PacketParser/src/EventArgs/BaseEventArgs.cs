using Newtonsoft.Json;
using PacketParser.Entities;
using System;
using System.Xml.Serialization;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Fields every packet event carries: which packet (reference id and part) it answers and
    /// which connection it came in on. The connection itself never travels in JSON.
    /// </summary>
    public class BaseEventArgs : System.EventArgs
    {
        public Guid PacketReferenceId { get; set; }
        public short Part { get; set; }
        public short TotalParts { get; set; }
        public string ConnectionUniqueId { get; set; }

        [JsonIgnore]
        [XmlIgnore]
        public ConnectionData Connection { get; set; }

        /// <summary>
        /// Same key as Packet.UniqueKey: the reference id followed by the part number.
        /// </summary>
        public string UniqueKey()
        {
            return PacketReferenceId.ToString() + Part.ToString();
        }
    }
}
