/*
 * Holds a host address and port, defaulting to localhost and 5000.
 */
namespace ScaleService;

public class HostingOptions
{
    public string Ip { get; set; } = "localhost";
    public int Port { get; set; } = 5000;
}
