/*
 * SignalR hub address and port, defaulting to localhost and 5000.
 */
namespace PacketParser.SignalR
{
    public class SignalRConnectionConfig
    {
        public string BaseHubIp { get; set; } = "localhost";
        public int BaseHubPort { get; set; } = 5000;
    }
}
