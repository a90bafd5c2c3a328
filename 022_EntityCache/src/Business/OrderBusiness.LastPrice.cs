using System;
using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>
        /// The last price of each product of this order for its customer (what the order-detail repository
        /// stores per customer and product): the price of the product's last row, dated with the order.
        /// </summary>
        public List<LastPriceBusiness> LastPriceList =>
            ListKala.Where(p => p.ProductGuid != Guid.Empty)
                .GroupBy(p => p.ProductGuid)
                .Select(g => new LastPriceBusiness(ContextGuid)
                {
                    Guid = g.Last().Guid,
                    PrdGuid = g.Key,
                    TafsilGuid = TafsilGuid,
                    Price = g.Last().Price,
                    Date = GetDate(),
                    AsGuid = Guid,
                    AsType = FactorType,
                    Status = true,
                })
                .ToList();
    }
}
