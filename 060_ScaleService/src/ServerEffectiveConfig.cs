/*
 * Holds a server IP and port, set once through the constructor.
 */
namespace ScaleService
{
    public class ServerEffectiveConfig
    {
        public string Ip { get; private set; }
        public int Port { get; private set; }

        public ServerEffectiveConfig(string ip, int port)
        {
            this.Ip = ip;
            this.Port = port;
        }
    }
}
