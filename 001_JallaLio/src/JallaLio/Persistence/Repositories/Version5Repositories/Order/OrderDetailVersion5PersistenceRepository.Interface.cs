using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Order;

/// <summary>
/// IOrderDetailRepository on a version-5 database: the lines are read through SP_Factor_GetDetail
/// (GetAllDetailsAsync) and mapped into the order as EntityCache's order mapper does. Version 5 is read
/// only here, as OrderVersion5PersistenceRepository's own save and removal are.
/// </summary>
public partial class OrderDetailVersion5PersistenceRepository
{
    public async Task GetAllAsync(OrderBusiness order, CancellationToken token, string tranName)
    {
        var details = await GetAllDetailsAsync(order.Guid, order.FactorType, tranName, token).ConfigureAwait(false);
        var taxUnits = await LocalSettingBusiness.GetTaxUnitsAsync(ContextGuid).ConfigureAwait(false);
        foreach (var item in details ?? new List<WebOrderDetail>())
        {
            var det = await OrderDetailBusiness.OrderDetailFactoryAsync(ContextGuid, order, token, tranName).ConfigureAwait(false);
            order.AddDet(await OrderDetMapper.GetInstance(taxUnits).MapAsync(ContextGuid, item, det, tranName, token).ConfigureAwait(false), EnSystem.EntityCache, token);
        }
    }

    /// <summary>The version-5 lines are read by order and type; use the OrderBusiness overload.</summary>
    public Task<List<OrderDetailBusiness>> GetAllAsync(Guid MasterGuid, CancellationToken token, string tranName) =>
        throw new NotSupportedException("please use the OrderBusiness overload");

    public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<OrderDetailBusiness> items, Guid MasterGuid, short tryCount, CancellationToken token, string tranName) =>
        throw new NotSupportedException();

    public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, short tryCount, CancellationToken token, string tranName) =>
        throw new NotSupportedException();

    public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, Document orderType, CancellationToken token, string tranName) =>
        throw new NotSupportedException();
}
