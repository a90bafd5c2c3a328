using EntityCache.Business.Accounting.Person;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Cores;
using EntityCache.Business.Depot.Anbar.Anbar;
using EntityCache.Business.Taxes;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Accounting.Person;
using EntityCache.Core.Repository.Accounting.Sanads;
using EntityCache.Core.Repository.Anbars;
using EntityCache.Core.Repository.Taxes;
using EntityCache.Mapping.BusinessMappers.Taxes;
using PacketParser.BusinessLayer.Models.Accounting;
using PacketParser.Caching;
using PacketParser.CommonServices;
using PacketParser.Entities;
using PacketParser.Entities.Data;
using PacketParser.Entities.Helpers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    /// <summary>
    /// Builds accounting sanads from orders.
    /// </summary>
    public interface IOrderSanadGenerator
    {
        /// <summary>
        /// oldOrder is passed alongside order, so the generator can take the previous state of the
        /// order into account when it builds the sanad.
        /// </summary>
        Task<SanadBusiness> GenerateSanadAsync(OrderBusiness order, OrderBusiness oldOrder, EnSystem system, CancellationToken token, string tranName);
        /// <summary>
        /// Returns the cover lines for the order without generating a sanad.
        /// </summary>
        Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(OrderBusiness order, EnSystem system, CancellationToken token, string tranName);
    }
}
