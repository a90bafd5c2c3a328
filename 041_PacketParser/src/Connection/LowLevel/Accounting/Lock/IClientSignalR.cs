/*
 * Connects to a server at an ip and short port for a package, with an added PreCon flag, and
 * returns success as a bool.
 */
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    public interface IClientSignalR : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<bool>> ConnectAsync(Package package, string ip, short port, bool PreCon);
    }
}
