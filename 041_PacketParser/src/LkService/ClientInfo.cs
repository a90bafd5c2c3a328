/*
 * A record holding a client IP address as a string.
 */
namespace PacketParser.LkService
{
    public record ClientInfo
    {
        public string Ip { get; set; }
    }
}
