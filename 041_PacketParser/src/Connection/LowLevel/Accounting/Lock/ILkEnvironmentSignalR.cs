/*
 * Combines a SignalR client, async disposal and the licence environment service, and adds a
 * handshake that reports success as a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    public interface ILkEnvironmentSignalR : IGenericSignalRClient, INpAsyncDisposable, ILkEnvironmentService
    {
        Task<ReturnedSaveFuncInfoWithValue<bool>> ShakingHandAsync(CancellationToken token);
    }
}
