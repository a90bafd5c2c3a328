/*
 * Repository contract for offline lock records: the generic sync operations plus a lookup by
 * serial within a given context.
 */
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using EntityCache.Business.Department;

namespace EntityCache.Core.Repository.Department
{
    public interface ILkInfoOfflineRepository : ISyncRepository<LkInfoOffLineBusiness>
    {
        Task<LkInfoOffLineBusiness> GetAsync(string contextGuid,long serial, CancellationToken token, string tranName = "");
    }
}
