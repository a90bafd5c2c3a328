using PacketParser.Entities;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>The line lookup the invoice grid (033 ClsFactorGrid) adds products through.</summary>
    public partial class OrderBusiness
    {
        /// <summary>
        /// The order's line of this product, its quantity raised by forceQuantity; without one a new
        /// line of the product is added with that quantity (and forcePrice, when above zero).
        /// </summary>
        public async Task<OrderDetailBusiness> GetAsync(EnSystem modDef, Guid prdGuid, bool useOriginalUnitPrice, decimal forcePrice,
            decimal forceQuantity, CancellationToken token = default, string tranName = "")
        {
            var det = ListKala?.FirstOrDefault(p => p.ProductGuid == prdGuid);
            if (det != null)
            {
                await det.SetQuantityAsync(modDef, det.Quantity + forceQuantity, token, tranName);
                return det;
            }

            det = await AddDetAsync(modDef, false, useOriginalUnitPrice, false, token, tranName);
            await det.SetProductGuidAsync(modDef, prdGuid, useOriginalUnitPrice, tranName, token);
            await det.SetQuantityAsync(modDef, forceQuantity, token, tranName);
            if (forcePrice > 0)
                await det.SetPriceAsync(modDef, forcePrice, token, tranName);
            await RaiseOnSumChangedAsync(token);
            return det;
        }
    }
}
