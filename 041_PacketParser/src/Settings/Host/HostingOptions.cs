/*
 * Host address and port, defaulting to localhost and 5000.
 */
namespace PacketParser.Settings.Host
{
    public class HostingOptions
    {
        public string Ip { get; set; } = "localhost";
        public int Port { get; set; } = 5000;
    }
}
