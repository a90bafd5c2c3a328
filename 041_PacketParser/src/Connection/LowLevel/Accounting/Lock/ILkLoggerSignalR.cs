/*
 * Initialises a SignalR logger with an assembly version, source, LK serial and path, and returns
 * the save outcome.
 */
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    public interface ILkLoggerSignalR : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfo> InitAsync(string assembleVersion, ENSource source, long lkSerial, string path);
    }

}
