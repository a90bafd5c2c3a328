/*
 * Holds connection settings: a SignalR service URL, an enable flag, a port and an IP.
 */
namespace PacketParser.Issabel
{
    public class SolvereneClientSettings
    {
        public string SignalRServiceUrl { get; set; }
        public bool SolvereneSettingEnable { get; set; }
        public int Port { get; set; }
        public string Ip { get; set; }
    }
}
