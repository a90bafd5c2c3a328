/*
 * The base for the clients here: async-disposable, with a settable ContextGuid.
 */
using PacketParser.Entities.Interfaces;

namespace PacketParser.Connection.LowLevel
{
    public interface IGenericSignalRClient : INpAsyncDisposable
    {
        string ContextGuid { get; set; }
    }
}
