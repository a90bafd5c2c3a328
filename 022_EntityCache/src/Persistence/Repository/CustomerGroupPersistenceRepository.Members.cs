/*
 * Maps customer groups received from the web into business objects and saves them through the
 * class's other SaveRangeAsync overload.
 */
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// The members of the newer ICustomerGroupRepository contract, over the same table.
    /// </summary>
    partial class CustomerGroupPersistenceRepository
    {
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebCusGroup> items, CancellationToken token, string tranName)
        {
            // The cast selects the web-to-business mapping of the shared CusGroupMapper instance.
            var list = await ((IItemAsyncMapper<WebCusGroup, CusGroupBusiness>)CusGroupMapper.Instance).MapListAsync(ContextGuid, items, null, tranName, token);
            // Hands the mapped list to the save overload with a try count of 10.
            return await SaveRangeAsync(list, 10, tranName);
        }
    }
}
