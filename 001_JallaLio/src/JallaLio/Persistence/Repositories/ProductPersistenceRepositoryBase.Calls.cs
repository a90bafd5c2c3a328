using EntityCache.Business;
using EntityCache.Business.Accounting.Selection;
using JallaLio.Entities;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// IProductRepository's members in the form EntityCache calls them. The derived repository writes the
    /// stored procedures in the form of this version (tax by tax class, regular price by price level,
    /// discount list); the members here hand the interface's form to them, or read Acc_Product directly.
    /// </summary>
    public abstract partial class ProductPersistenceRepositoryBase
    {
        public abstract Task<ReturnedSaveFuncInfo> ChangeTaxPercentAsync(IEnumerable<Guid> productGuidList, Guid? taxGuid, CancellationToken token, string tranName);
        public abstract Task<ReturnedSaveFuncInfo> UpdateRegularPriceAsync(Guid priceLevelGuid, Guid regularPriceGuid, CancellationToken token, string tranName);
        public abstract Task<IEnumerable<ProductDiscountModel>> GetAllDiscountModelAsync(CancellationToken token, string tranName);

        /// <summary>
        /// The products take the tax class whose first row has these product (tax) and fee (avarez) percents;
        /// an error when no tax class has them.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeTaxPercentAsync(IEnumerable<Guid> productGuidList, decimal taxPercent, decimal avarezPercent,
            CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var taxGuid = await db.TaxDetail.Where(q => q.ProductTaxPercent == taxPercent && q.FeeTaxPercent == avarezPercent)
                .OrderBy(q => q.Ordinal).Select(q => (Guid?)q.MasterGuid).FirstOrDefaultAsync(token).ConfigureAwait(false);
            if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            if (taxGuid == null)
                return res.AddError($"ساختار مالیاتی با {taxPercent} درصد مالیات و {avarezPercent} درصد عوارض تعریف نشده است");
            return await ChangeTaxPercentAsync(productGuidList, taxGuid, token, tranName).ConfigureAwait(false);
        }

        /// <summary>The regular price of every product becomes its price at the sale level priceType names (sell1 to sell8).</summary>
        public Task<ReturnedSaveFuncInfo> UpdateRegularPriceAsync(EnPriceType priceType, CancellationToken token, string tranName)
        {
            var levels = ParentDefaults.PriceLevel;
            Guid level = priceType switch
            {
                EnPriceType.sell1 => levels.Sell1,
                EnPriceType.sell2 => levels.Sell2,
                EnPriceType.sell3 => levels.Sell3,
                EnPriceType.sell4 => levels.Sell4,
                EnPriceType.sell5 => levels.Sell5,
                EnPriceType.sell6 => levels.Sell6,
                EnPriceType.sell7 => levels.Sell7,
                EnPriceType.sell8 => levels.Sell8,
                _ => Guid.Empty,
            };
            if (level == Guid.Empty)
                return Task.FromResult(new ReturnedSaveFuncInfo().AddError($"سطح قیمت {priceType} سطح فروش نیست"));
            return UpdateRegularPriceAsync(level, levels.RegularPrice, token, tranName);
        }

        // The stored procedure of this version decides which other discounts count.
        public Task<IEnumerable<ProductDiscountModel>> GetAllDiscountModelAsync(bool KardexStandard, CancellationToken token, string tranName)
            => GetAllDiscountModelAsync(token, tranName);

        // The database holds no cache of its own, so there is nothing to reset here; the cache layer resets its copy.
        public void ResetCache(CancellationToken token, string tranName) { }

        public Task<ProductBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
            => GetAsync(guid, token, tranName);

        public async Task<List<ProductBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var rows = await db.Products.AsNoTracking().ToListAsync(token).ConfigureAwait(false);
                return await MapFromDatabase.MapListAsync(ContextGuid, rows, new List<ProductBusiness>(), tranName, token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        public Task<ProductBusiness> GetByIdProductAsync(string idProduct, CancellationToken token, string tranName)
            => GetOneAsync(q => q.IdProduct == idProduct, token, tranName);

        public Task<ProductBusiness> GetBySkuAsync(string sku, CancellationToken token, string tranName)
            => string.IsNullOrWhiteSpace(sku) ? Task.FromResult<ProductBusiness>(null) : GetOneAsync(q => q.Sku == sku, token, tranName);

        public Task<ProductBusiness> GetBySlugAsync(string slug, CancellationToken token, string tranName)
            => string.IsNullOrWhiteSpace(slug) ? Task.FromResult<ProductBusiness>(null) : GetOneAsync(q => q.Slug == slug, token, tranName);

        public Task<ProductBusiness> GetByMappedIdAsync(string mappedId, CancellationToken token, string tranName)
            => string.IsNullOrWhiteSpace(mappedId) ? Task.FromResult<ProductBusiness>(null) : GetOneAsync(q => q.MappId == mappedId, token, tranName);

        private async Task<ProductBusiness> GetOneAsync(System.Linq.Expressions.Expression<Func<Product, bool>> where, CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Guid? guid;
            try
            {
                guid = await db.Products.Where(where).Select(q => (Guid?)q.Guid).FirstOrDefaultAsync(token).ConfigureAwait(false);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
            return guid == null ? null : await GetAsync(guid.Value, token, tranName).ConfigureAwait(false);
        }

        /// <summary>
        /// The next product code in the group defGroupGuid (all products when it is empty): the smallest unused
        /// code from the group's lowest (100 when the group has none) with FillGaps, else one above the group's highest.
        /// </summary>
        public async Task<long> GetNextCodeAsync(Guid defGroupGuid, EnSuggestionType suggestionMode, CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var inGroup = defGroupGuid == Guid.Empty
                    ? db.Products.Select(p => p.Code)
                    : db.PrdGroupRelation.Where(r => r.GroupGuid == defGroupGuid).Select(r => r.Product.Code);
                var groupCodes = await inGroup.ToListAsync(token).ConfigureAwait(false);
                if (groupCodes.Count == 0)
                    groupCodes.Add(99);
                if (suggestionMode != EnSuggestionType.FillGaps)
                    return groupCodes.Max() + 1;
                var all = new HashSet<long>(await db.Products.Select(p => p.Code).ToListAsync(token).ConfigureAwait(false));
                var code = groupCodes.Min();
                while (all.Contains(code)) code++;
                return code;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>Up to count products whose indexing type is mode.</summary>
        public async Task<HashSet<Guid>> GetAllForIndexingAsync(EnProductIndex mode, int count, CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var list = await db.Products.Where(q => q.IndexingType == mode).Select(q => q.Guid).Take(count).ToListAsync(token).ConfigureAwait(false);
                return new HashSet<Guid>(list);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>The active products whose code or name holds the filter's IdProduct or Name (each when given).</summary>
        public async Task<IEnumerable<ProductReportBusiness>> GetAllWebProductsAsync(ProductBusiness filter, CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var q = db.Products.Where(p => p.Status);
                if (!string.IsNullOrWhiteSpace(filter?.IdProduct)) q = q.Where(p => p.IdProduct.Contains(filter.IdProduct));
                if (!string.IsNullOrWhiteSpace(filter?.Name)) q = q.Where(p => p.Name.Contains(filter.Name));
                var rows = await q.Select(p => new { p.Guid, p.IdProduct, p.Name }).ToListAsync(token).ConfigureAwait(false);
                return rows.Select(p => new ProductReportBusiness(ContextGuid) { Guid = p.Guid, Code = p.IdProduct, Name = p.Name }).ToList();
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>Web products saved as products (added or replaced), one after another in the same transaction.</summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebProduct> items, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            foreach (var item in items ?? Enumerable.Empty<WebProduct>())
            {
                if (item == null) continue;
                var prd = await EntityCache.Mapping.BusinessMappers.ProductMapper.Instance.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                res.AddReturnedValue(await SaveAsync(prd, token, tranName).ConfigureAwait(false));
                if (res.HasError) break;
            }
            return res;
        }

        public Task<ReturnedSaveFuncInfo> UpdateSendToServerDateAsync(Guid guid, CancellationToken token, string tranName)
            => UpdateRowAsync(guid, p => p.SendToServerDate = DateTime.Now, tranName);

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
            => UpdateRowAsync(guid, p => p.ServerStatus = status, tranName);

        // As UpdateStatusAsync: the change is tracked on the transaction's context, which its owner saves;
        // without a transaction name it is saved here.
        private async Task<ReturnedSaveFuncInfo> UpdateRowAsync(Guid guid, Action<Product> change, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            Acc_ModelContext db = null;
            try
            {
                db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var prd = await db.Products.FindAsync(guid).ConfigureAwait(false);
                if (prd == null) return res;
                change(prd);
                db.Products.Update(prd);
                if (string.IsNullOrEmpty(tranName))
                    await db.SaveChangesAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName) && db != null) await db.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }

        /// <summary>
        /// The product's group relations become those of list: stored groups not in it are removed and the
        /// others added or updated, all in the product's transaction.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveGroupListAsync(List<ProductGroupRelationBusiness> list, Guid productGuid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            if (list?.Any(q => q.ProductGuid != productGuid) == true)
                return res.AddError("GroupList is NotValid !!");
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var keep = list?.Select(q => q.GroupGuid).ToList() ?? new List<Guid>();
            var stale = await db.PrdGroupRelation.Where(q => q.ProductGuid == productGuid && !keep.Contains(q.GroupGuid)).ToListAsync(token).ConfigureAwait(false);
            if (stale.Any())
                db.PrdGroupRelation.RemoveRange(stale);
            foreach (var item in list ?? new List<ProductGroupRelationBusiness>())
            {
                res.AddReturnedValue(await _groupRepo.SaveAsync(item, token, tranName).ConfigureAwait(false));
                if (res.HasError) break;
            }
            return res;
        }
    }
}
