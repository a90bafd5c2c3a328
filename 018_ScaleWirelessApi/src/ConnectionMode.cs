/*
 * Two roles a scale connection can take: Server or Client.
 */
namespace ScaleWirelessApi
{
    public enum ConnectionMode
    {
        Server,
        Client
    }
}
