using Newtonsoft.Json;
using PacketParser.Entities;
using System;
using System.Xml.Serialization;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// A client's request to log in, as the server receives it: what the client sent
    /// (ConnectionData), the connection and address it came from, and the context it belongs to.
    /// It can be written out as JSON (for logs); the connection and context stay out of it.
    /// </summary>
    public class LoginRequestEventArgs : Serializable<LoginRequestEventArgs>
    {
        public LoginExtention ConnectionData { get; set; }
        public string ConnectionUniqueId { get; set; }
        public Guid PacketReferenceId { get; set; }
        /// <summary>
        /// The address of the client, as the connection saw it.
        /// </summary>
        public string Ip { get; set; }

        [JsonIgnore]
        [XmlIgnore]
        public ConnectionData Connection { get; set; }

        [JsonIgnore]
        [XmlIgnore]
        public WebContextHolder Context { get; set; }
    }
}
