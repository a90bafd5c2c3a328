/*
 * Plain settings holder for an extension number, hub, IP and port, none of which have defaults.
 */
namespace PacketParser.Settings.Crm
{
    public class CallCenterClientConfig
    {
        public int ExtentionNumber { get; set; }
        public string ServerHub { get; set; }
        public string Ip { get; set; }
        public int Port { get; set; }
    }
}
