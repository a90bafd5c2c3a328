namespace PacketParser.EventArgs
{
    /// <summary>
    /// Stage of a request packet; a product read request goes out with Send in its first argument.
    /// </summary>
    public enum ReceiveStatus : short
    {
        Send
    }
}
