/*
 * Extends the ISyncRepository contract for DepotBusiness with an asynchronous lookup by name and a
 * synchronous ResetCache that takes the same token and tranName.
 */
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities.Interfaces;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository
{
    public interface IDepotRepository : ISyncRepository<DepotBusiness>
    {
        Task<DepotBusiness> GetByNameAsync(string name, CancellationToken token , string tranName);
        void ResetCache(CancellationToken token, string tranName);
    }
}
