using PacketParser.Entities;

namespace PacketParser.EventArgs.Connection
{
    /// <summary>
    /// A link's move from PreviousState to NewState (call centre and relay clients).
    /// </summary>
    public class ConnectionStateEventArgs : System.EventArgs
    {
        public EnConnectionState NewState { get; set; }
        public EnConnectionState PreviousState { get; set; }
    }
}
