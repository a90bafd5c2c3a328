namespace PacketParser.Scale
{
    /// <summary>
    /// State of one scale or TCP connection as its owner reports it.
    /// </summary>
    public enum ConnectionStatus
    {
        Connected,
        Disconnected,
        Connecting,
        Failed,
        NotConnected,
        OnlyAddress,
        NotReady,
        Open,
        Closed,
        Connect,
        Disconnect,
        Error,
        BaseMeetsScale
    }
}
