/*
 * Extends the IPersistenceMasterRepository contract for OrderDetailBusiness with removal by master
 * Guid and Document order type. It also adds a GetAllAsync that takes an OrderBusiness and returns
 * a bare Task, so it yields no value to the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.BusinessLayer;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository
{
    public interface IOrderDetailRepository : IPersistenceMasterRepository<OrderDetailBusiness>
    {
        
        Task GetAllAsync(OrderBusiness order, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid,Document orderType ,CancellationToken token, string tranName);

    }
}
