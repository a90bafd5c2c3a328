namespace PacketParser.Connection.LowLevel
{
    /// <summary>
    /// The server's public key as a base64 CSP blob, raised by IHasEncryption.PublicKeyReceived.
    /// </summary>
    public class PublicKeyEventArgs : System.EventArgs
    {
        public string Data { get; set; }
    }
}
