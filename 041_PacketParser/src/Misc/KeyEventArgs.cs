namespace PacketParser.Misc
{
    /// <summary>
    /// The AES key and IV agreed with the server once the channel is secured.
    /// </summary>
    public class KeyEventArgs : System.EventArgs
    {
        public byte[] SymmetricKey { get; set; }
        public byte[] SymmetricIv { get; set; }
    }
}
