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
    public partial class ProductBusiness
    {
        /// <summary>
        /// قیمت های ذخیره شده این کالا در سطح های قیمتی که سیستم به آن دسترسی دارد (type: تنها یک نوع
        /// سطح، null: همه)؛ کالای تازه (بی Guid) هیچ قیمتی ندارد
        /// </summary>
        public async Task<IEnumerable<ProductPriceRelationModel>> GetAllPricesAsync(EnSystem system = default,
            EnPriceLevelType? type = null, CancellationToken token = default, string tranName = "")
        {
            if (Guid == Guid.Empty)
                return Enumerable.Empty<ProductPriceRelationModel>();
            var prices = await ProductPriceRelationBusiness.GetAllAsync(ContextGuid, system,
                new ProductPriceRelationFilter { ProductGuid = Guid, Type = type }, token, tranName);
            return prices?.Where(p => p != null && (type == null || p.Type == type.Value))
                ?? Enumerable.Empty<ProductPriceRelationModel>();
        }
    }
}
