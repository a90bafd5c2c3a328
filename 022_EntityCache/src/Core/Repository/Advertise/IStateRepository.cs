/*
 * Declares the state repository. It adds a search listing with a cancellation token and a nullable
 * status, returned as a List.
 */
using EntityCache.Business.Advertise;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Advertise
{
    public interface IStateRepository : IRepository<StateBusiness>
    {
        Task<List<StateBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName);
    }
}
