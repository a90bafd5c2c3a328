namespace PacketParser.Entities
{
    /// <summary>
    /// How data is compressed: on a connection's packets (GZip or Brotli; any other value sends
    /// them as they are) or on a stored file.
    /// </summary>
    public enum ENCompressedMode
    {
        None = 0,
        Normal = 1,
        Compress = 2,
        GZip = 3,
        Brotli = 4,
        Disable = 5,
        Smart = 6,
        SmartZipCompress = 7,
        Both = 8,
        // A stored file whose compression is settled and needs no further change.
        NoNeedToChange = 9
    }
}
