/*
 * Carries the connection mode handed to scale connections; RetriableClientConnection always sets
 * it to client mode.
 */
using PacketParser.Scale;

namespace ScaleWirelessApi
{
    public class ScaleConnectionSettings
    {
        public ConnectionMode Mode { get; set; }
    }
}
