/*
 * Checks whether a client, identified by a unique id, holds a valid licence for a package, and
 * returns the result as a clsLkError.
 */
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.LkService;
using PacketParser.Entities;

namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    public interface ILkServerService
    {
        Task<ReturnedSaveFuncInfoWithValue<clsLkError>> CheckValidLkClientAsync(string uniqueId, Package package, CancellationToken token);
    }
}
