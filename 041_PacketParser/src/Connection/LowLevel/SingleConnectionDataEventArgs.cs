namespace PacketParser.Connection.LowLevel
{
    /// <summary>
    /// Raw payload of one packet received on a single connection; null when the packet could not
    /// be parsed.
    /// </summary>
    public class SingleConnectionDataEventArgs : System.EventArgs
    {
        public byte[] Data { get; set; }
    }
}
