namespace PacketParser
{
    /// <summary>
    /// Holds the brand texts the running program shows (company name, addresses, links). It starts
    /// with the defaults of TextBrandResourceManagement; a program replaces it at start with its
    /// own set.
    /// </summary>
    public static class ResourceManagement
    {
        public static TextBrandResourceManagement TextBrandResourceManagement { get; set; } = new TextBrandResourceManagement();
    }
}
