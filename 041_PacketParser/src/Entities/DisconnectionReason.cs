/*
 * Why a connection ended; the values are implicit, so PingTimeout is 0 and ClientShutdown is 2.
 */
namespace PacketParser.Entities
{
    public enum DisconnectionReason
    {
        PingTimeout,
        ReceiveTimeout,
        ClientShutdown
    }
}
