namespace ClientHub.WelreTra.LockApi
{
    /// <summary>
    /// Address of the licence service (FenviRel) for the REST lock clients. The service listens
    /// on its Host Ip and Port; set these from the client's lock settings. A client built with a
    /// null base address uses BaseAddress.
    /// </summary>
    public static class LockApiAddress
    {
        public static string Ip { get; set; } = "localhost";
        public static int Port { get; set; } = 7596;
        public static string BaseAddress => $"https://{Ip}:{Port}/";
    }
}
