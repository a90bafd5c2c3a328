using PacketParser.Connection;

namespace PacketParser.Issabel
{
    /// <summary>
    /// One client connection of a hub (BaseHub): its SignalR connection id and the settings the
    /// client announced (null until it sends them).
    /// </summary>
    public class BaseConnectionInfo
    {
        public string ConnectionUniqueid { get; set; }
        public ClientConnectionSettings Setting { get; set; }
    }
}
