/*
 * Contract for building an accounting sanad from an order: GenerateSanadAsync receives both the
 * current order and the prior order state, and GetSanadCoverListAsync returns the cover rows for
 * an order within a given EnSystem.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Caching;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    public interface IOrderSanadGenerator
    {
        Task<SanadBusiness> GenerateSanadAsync(OrderBusiness order, OrderBusiness oldOrder, EnSystem system, CancellationToken token, string tranName);
        Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(OrderBusiness order, EnSystem system, CancellationToken token, string tranName);
    }
}
