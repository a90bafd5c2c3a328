/*
 * Works with named transactions: begin takes a config, a name and a timeout; commit and rollback
 * take a flag for disposing the context; and ExistsAsync checks a name.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface IContextHolderSignalRClient :
        IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfo> RollBackTransactionAsync(EnCacheConfig config, string tranName, bool disposeContext);
        Task<ReturnedSaveFuncInfo> BeginTransactionAsync(EnCacheConfig config, string tranName, int timeout);
        Task<ReturnedSaveFuncInfo> CommitTransactionAsync(EnCacheConfig config, string tranName, bool disposedContext);
        Task<bool> ExistsAsync(string tranName);
    }
}
