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
        CreateManualBackUp = 4,
        /// <summary>The time-attendance program's backup of the old version before an upgrade (packed as a zip).</summary>
        Hybrid = 5,
        /// <summary>The time-attendance program's exit backup that replaces the previous file (packed as a zip).</summary>
        Replace = 6
    }
}
