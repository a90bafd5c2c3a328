/*
 * Host name and port a client connection is given to reach.
 */
namespace ScaleWirelessApi
{
    public interface IClientConnection
	{
        string HostName { get; set; }
        int Port { get; set; }
    }
}
