/*
 * Int-backed action codes without display names; ReadRequest is pinned at 5, so DisconnectRequest
 * becomes 9 and DisconnectResponse 10.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum BioMetricActions
    {
        Unknown,
        SaveRequest,
        SaveResponse,
        ReadRequest = 5,

        ReadResponse,

        Reset,
        DeleteRequest,
        DisconnectRequest,
        DisconnectResponse
    }
}
