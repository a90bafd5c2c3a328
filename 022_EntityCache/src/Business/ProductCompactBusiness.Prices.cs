using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Products;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;

namespace EntityCache.Business
{
    public partial class ProductCompactBusiness
    {
        /// <summary>
        /// قیمت های ذخیره شده این کالا در همه سطح های قیمتی (همان ProductBusiness.GetAllPricesAsync)؛
        /// کالای بی Guid هیچ قیمتی ندارد
        /// </summary>
        public async Task<IEnumerable<ProductPriceRelationModel>> GetAllPricesAsync(EnSystem system = default,
            CancellationToken token = default, string tranName = "")
        {
            if (Guid == Guid.Empty)
                return Enumerable.Empty<ProductPriceRelationModel>();
            var prices = await ProductPriceRelationBusiness.GetAllAsync(ContextGuid, system,
                new ProductPriceRelationFilter { ProductGuid = Guid }, token, tranName);
            return prices?.Where(p => p != null) ?? Enumerable.Empty<ProductPriceRelationModel>();
        }
    }
}
