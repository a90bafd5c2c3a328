/*
 * A single operation: saving one WebLkInfo under a cancellation token, reported through
 * ReturnedSaveFuncInfo.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.Department;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalLkInfo
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(WebLkInfo info, CancellationToken token);
    }
}
