/*
 * Price level repository contract on ISyncRepository. It adds a lookup by name and
 * EnPriceLevelType, the maximum ordinal, a filtered list, and a batch reordering from
 * ChangeOrdinalRecord entries that returns ReturnedSaveFuncInfo.
 */
using EntityCache.Business.Products;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Records.Products;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface IProductPriceLevelRepository : ISyncRepository<ProductPriceLevelBusiness>
    {
        Task<ProductPriceLevelBusiness> GetAsync(string name, EnPriceLevelType type, CancellationToken token, string tranName);
        Task<short> GetMaxOrdinalAsync(CancellationToken token, string tranName);
        /// <summary>
        /// The whole reorder list is handed over in one call.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ChangeOrdinalAsync(List<ChangeOrdinalRecord> list, CancellationToken token, string tranName);
        Task<IEnumerable<ProductPriceLevelBusiness>> GetAllAsync(ProductPriceLevelFilter filter, CancellationToken token, string tranName);
    }
}
