/*
 * Extends the ISyncRepository contract for CusGroupBusiness with a lookup by name, an active count
 * per group Guid, and a ranged save of WebCusGroup items. That save reports through
 * ReturnedSaveFuncInfo and takes no tryCount.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Core.Repository
{
    public interface ICustomerGroupRepository : ISyncRepository<CusGroupBusiness>
    {
        Task<CusGroupBusiness> GetAsync(string name, CancellationToken token, string tranName);
        Task<int> CountInGroupActiveAsync(System.Guid selectedGroupGuid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebCusGroup> items, CancellationToken token, string tranName);
    }
}
