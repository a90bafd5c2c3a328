namespace PacketParser.Scale
{
    /// <summary>
    /// Combined state of several scale services: all down, all up, or some of each.
    /// </summary>
    public enum MultipleConnectionStatus
    {
        Disconnected,
        Connecting,
        Connected,
        InProgress
    }
}
