/*
 * Holds an IP address and port pair, both set once through the constructor.
 */
namespace FenviRel.SystemVariable;

public class ServerEffectiveConfig
{
    public string Ip { get; private set; }
    public int Port { get; private set; }

    public ServerEffectiveConfig(string ip, int port)
    {
        Ip = ip;
        Port = port;
    }
}
