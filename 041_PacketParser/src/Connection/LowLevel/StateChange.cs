using PacketParser.Entities;

namespace PacketParser.Connection.LowLevel
{
    /// <summary>
    /// One connection state transition, raised by IConnection.StateChanged.
    /// </summary>
    public class StateChange
    {
        public EnConnectionState OldState { get; set; }
        public EnConnectionState NewState { get; set; }
    }
}
