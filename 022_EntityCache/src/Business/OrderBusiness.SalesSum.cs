using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Cache;
using PacketParser.Entities;

namespace EntityCache.Business;

public partial class OrderBusiness
{
    /// <summary>
    /// Sum of the orders of the given type to one account from a date on, as the order repository
    /// counts it (the customer's sales window on the price form).
    /// </summary>
    public static async Task<decimal> TotalSumOfSalesAsync(string contextGuid, Guid tafsilGuid, DateTime date, Document orderType,
        CancellationToken token = default, string tranName = "")
    {
        var cache = ClsCache.GetCache(contextGuid);
        return await cache.CacheRepository.IOrder.TotalSumOfSales(tafsilGuid, date, orderType, token, tranName);
    }
}
