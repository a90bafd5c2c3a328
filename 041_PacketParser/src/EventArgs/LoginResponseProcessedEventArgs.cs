namespace PacketParser.EventArgs
{
    /// <summary>
    /// The client has taken in the answer to its login; ConnectionUniqueId names the connection
    /// that may now start its work (for example the sync).
    /// </summary>
    public class LoginResponseProcessedEventArgs : BaseEventArgs
    {
    }
}
