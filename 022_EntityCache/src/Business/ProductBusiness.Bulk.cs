using EntityCache.Business.Accounting.Selection;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Changes made on many products at once (the menus of the products window, 033 FrmProductMain), over the
    /// product repository's bulk updates, and the group relations of one product.
    /// </summary>
    public partial class ProductBusiness
    {
        /// <summary>The automatic sale-price update (AutoSellSt) turned on or off for each product of the list.</summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateAutoSellPriceOfProductsAsync(string contextGuid, List<Guid> productGuids, bool autoSell,
            CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            foreach (var guid in productGuids ?? new List<Guid>())
            {
                var product = await GetAsync(contextGuid, guid, token);
                if (product == null || product.AutoSellSt == autoSell)
                    continue;
                product.AutoSellSt = autoSell;
                res.AddReturnedValue(await product.SaveAsync(true, "", "", 60000, token, EnSystem.Accounting, true));
            }
            return res;
        }

        /// <summary>Every product numbered again (the repository's ReNewAllCodesAsync).</summary>
        public static Task<ReturnedSaveFuncInfo> ReNewAllCodesAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProduct.ReNewAllCodesAsync(token, tranName);

        /// <summary>The products without a code get the next free codes.</summary>
        public static Task<ReturnedSaveFuncInfo> ReNewEmptyCodesAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProduct.ReNewEmptyCodesAsync(token, tranName);

        /// <summary>Each product of the list made active (true) or blocked (false).</summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateStatusAsync(string contextGuid, IEnumerable<Guid> productGuids, bool status,
            CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            foreach (var guid in productGuids ?? Enumerable.Empty<Guid>())
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IProduct.UpdateStatusAsync(guid, status, token, tranName));
            return res;
        }

        /// <summary>The tax and duty percents of the products of the list.</summary>
        public static Task<ReturnedSaveFuncInfo> ChangeTaxPercentAsync(string contextGuid, IEnumerable<Guid> productGuids, decimal taxPercent,
            decimal avarezPercent, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProduct.ChangeTaxPercentAsync(productGuids, taxPercent, avarezPercent, token, tranName);

        /// <summary>The row discount percent of each product of the list (product, percent).</summary>
        public static Task<ReturnedSaveFuncInfo> UpdateDiscountPercentAsync(string contextGuid, List<Tuple<Guid, decimal>> changes,
            CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IProduct.UpdateDiscountPercentAsync(changes, token, tranName);

        /// <summary>The groups this product belongs to, in their order.</summary>
        public async Task<List<ProductGroupRelationBusiness>> GetPrdGroupRelationAsync(CancellationToken token = default, string tranName = "")
            => (await ProductGroupRelationBusiness.GetAllAsync(ContextGuid, Guid, null, token, tranName))?.OrderBy(q => q.Ordinal).ToList()
               ?? new List<ProductGroupRelationBusiness>();
    }
}
