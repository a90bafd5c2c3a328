namespace PacketParser.Entities
{
    /// <summary>
    /// Starts at 1, so 0 is not a defined backup method.
    /// </summary>
    public enum BackUpMethod : int
    {
        SevenZip = 1,
        GZip = 2,
        Zip = 3,
        /// <summary>The exit backup the user asks for (packed as a zip).</summary>
        CreateManualBackUp = 4
    }
}
