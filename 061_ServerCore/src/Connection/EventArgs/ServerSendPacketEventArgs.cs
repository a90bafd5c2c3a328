using PacketParser;
using PacketParser.Entities;

namespace Server.Core.Connection.EventArgs
{
    /// <summary>
    /// A packet that another server hands to this one (over the server-to-server hub) for one of the
    /// connections it holds.
    /// </summary>
    public class ServerSendPacketEventArgs : System.EventArgs
    {
        public ServerSendPacketEventArgs(Packet packet, Priority priority, string connectionUniqueId)
        {
            Packet = packet;
            SendPriority = priority;
            ConnectionUniqueId = connectionUniqueId;
        }

        public Packet Packet { get; }
        public Priority SendPriority { get; }
        public string ConnectionUniqueId { get; }
    }

    /// <summary>
    /// A client connection that another server reports as handled by it.
    /// </summary>
    public class HandleConnectionEventArgs : System.EventArgs
    {
        public ConnectionData connection { get; set; }
        public string ServerUniqueId { get; set; }
    }
}
