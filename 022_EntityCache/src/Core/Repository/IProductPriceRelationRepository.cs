/*
 * Product price relation contract on ISyncRepository, with two filtered queries, one returning
 * models and one returning business objects, and a count in which the product and price level
 * Guids are both optional.
 */
using EntityCache.Business.Products;
using PacketParser.BusinessLayer.Models;
using PacketParser.Filters;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface IProductPriceRelationRepository : ISyncRepository<ProductPriceRelationBusiness>
    {
        Task<System.Collections.Generic.IEnumerable<ProductPriceRelationModel>> GetAllModelAsync(ProductPriceRelationFilter filter, CancellationToken token, string tranName);
        Task<System.Collections.Generic.IEnumerable<ProductPriceRelationBusiness>> GetAllAsync(ProductPriceRelationFilter filter, CancellationToken token, string tranName);
        Task<int> DbCountAsync(Guid? productGuid, Guid? priceLevelGuid, CancellationToken token, string tranName);
    }
}
