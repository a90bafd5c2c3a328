/*
 * Stores and looks up the price a product has at each price level, reading and writing through a
 * per-context cache repository chosen by ContextGuid. Every list read goes through GetAllAsync,
 * which drops relations whose price level the calling system cannot see. The first-buy, last-buy
 * and first-sell lookups each pick one price level, find the product's active relation on it, then
 * reload the full entity by Guid. Writes follow one transaction convention: an empty tranName
 * makes the method open its own transaction and settle it in finally, while a non-empty name joins
 * the caller's. Write errors are collected into ReturnedSaveFuncInfo rather than thrown, while
 * reads log and rethrow.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Product;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Products
{
    public partial class ProductPriceRelationBusiness : BaseBusiness<ProductPriceRelationBusiness>,
        IProductPriceRelation,
        ISyncFromClient2Server<ProductPriceRelationBusiness>
    {
        #region Properties
        public Guid Guid { set; get; }
        public DateTime Modified { set; get; }

        /// <summary>
        /// Obsolete with error set to true makes any compile-time use of this property a build
        /// error, and JsonIgnore keeps it out of serialized output.
        /// </summary>
        [JsonIgnore, Obsolete("", true)] 
        public bool Status { set; get; }

        public Guid ProductGuid { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public decimal Profit { get; set; }
        public decimal KasrRial { get; set; }
        public Guid PriceLevelGuid { get; set; }
        public EnPriceLevelType Type { get; set; }
        public Guid? UnitGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { set; get; }
        public int DeliveryId { set; get; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public override string ContextGuid { get; set; }

        [JsonIgnore]
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(this.ContextGuid).AccDatabaseManager;
        #endregion Properties

        public ProductPriceRelationBusiness(string contextGuid)
        {
            // ContextGuid selects which cache entry every later repository and transaction call
            // uses.
            this.ContextGuid = contextGuid;
            this.ChangeStatus = EntityChangeSt.New;
        }

        public static async Task<IEnumerable<ProductPriceRelationModel>> GetAllAsync(string contextGuid, EnSystem system, ProductPriceRelationFilter filter, CancellationToken token = new CancellationToken(), string tranName="")
        {
            try
            {
                var list = await ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceRelation.GetAllModelAsync(filter, token, tranName).ConfigureAwait(false);

                var accessedList = await ProductPriceLevelBusiness.GetAllAsync(contextGuid, system, null, token, tranName).ConfigureAwait(false);

                // Keeps a relation only if its PriceLevelGuid is among the levels the system can
                // access. When accessedList is null, the ?? false drops every row. A null list
                // stays null.
                list = list?.Where(q => accessedList?.Select(d => d.Guid)?.Contains(q.PriceLevelGuid) ?? false);

                return list;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without logging, so a cancelled read leaves no error
                // entry.
                throw;
            }
            catch (Exception e)
            {
                e.StartLog();
                throw;
            }
        }

        internal static async Task<IEnumerable<ProductPriceRelationModel>> UpdateListAsync(string contextGuid, IEnumerable<ProductPriceRelationBusiness> list, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                // Null or empty input returns null, not an empty list.
                if (list?.Any() != true) return null;

                var filter = new ProductPriceLevelFilter
                {
                    Status = true
                };
                var productPriceLevels = await ProductPriceLevelBusiness.GetAllAsync(contextGuid, EnSystem.CloudServer, filter, token, tranName).ConfigureAwait(false);

                // With no active price level, nothing can be matched, so the result is null.
                if (productPriceLevels?.Any() != true) return null;

                List<ProductPriceRelationModel> resList = new List<ProductPriceRelationModel>();

                // Output order follows the order of the price levels returned, not the input list.
                // Input items whose level is inactive or absent are silently dropped.
                foreach (var type in productPriceLevels)
                {
                    if (type == null) continue;

                    // SingleOrDefault throws InvalidOperationException when two input items share
                    // a PriceLevelGuid. The catch below logs that error and rethrows it.
                    var item = list.SingleOrDefault(q => q.PriceLevelGuid == type.Guid);
                    if (item == null) continue;

                    // The model's Guid is taken from the price level, not the relation, while
                    // Name, Ordinal, Status and Type come from the level and the amounts from the
                    // input item.
                    resList.Add(new ProductPriceRelationModel
                    {
                        Guid = type.Guid,
                        KasrRial = item.KasrRial,
                        Ordinal = type.Ordinal,
                        Price = item.Price,
                        PriceLevelGuid = item.PriceLevelGuid,
                        PriceLevelName = type.Name,
                        Profit = item.Profit,
                        Quantity = item.Quantity,
                        Status = type.Status,
                        Type = type.Type
                    });
                }

                return resList;
            }
            catch (Exception e)
            {
                e.StartLog();
                throw;
            }
        }

        public static Task<ProductPriceRelationBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token, string tranName)
        {
            // Reads straight from the repository with no access filtering, unlike GetAllAsync.
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceRelation.GetAsync(guid, token, tranName);
        }
        /// <summary>
        /// Writes this instance through the repository. When tranName is empty it opens and settles
        /// its own transaction. When a name is passed it only joins that transaction and leaves
        /// settling to the caller.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            bool transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                }
                // Set only after BeginTransactionAsync returns without throwing, so a throw while
                // beginning skips settlement in finally.
                transactionHasBeenCreated = true;
                // Every save marks the row as not yet sent and stamps Modified before the
                // repository write.
                this.ServerStatus = ServerStatusForClient.NotSent;
                this.Modified = DateTime.Now;
                res.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.ProductPriceRelation.SaveAsync(this, token, tranName).ConfigureAwait(false));

            }
            catch (Exception e)
            {
                e.StartLog();
                // The exception is recorded in res instead of propagating, which makes HasError
                // true for the settlement below.
                res.AddReturnedValue(e);
            }
            finally
            {
                // Settles only a transaction this call opened, passing HasError so the outcome of
                // the whole save decides how it ends.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, res.HasError).ConfigureAwait(false));
            }

            return res;
        }

        public static Task<int> DbCountAsync(string contextGuid, Guid? productGuid, Guid? priceLevelGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // A null productGuid or priceLevelGuid is passed through unchanged to the repository
            // count.
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceRelation.DbCountAsync(productGuid, priceLevelGuid, token, tranName);
        }
        public static async Task<ProductPriceRelationBusiness> GetLastBuyAsync(string contextGuid, EnSystem system, Guid productGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {

            try
            {
                // IsLoadSystem is set so system-defined levels are included, because the LastBuy
                // level searched for below is one of them.
                var plFilter = new ProductPriceLevelFilter
                {
                    Type = EnPriceLevelType.Buy,
                    Status = true,
                    IsLoadSystem = true,
                };
                var pls = await ProductPriceLevelBusiness.GetAllAsync(contextGuid, system, plFilter, token, tranName).ConfigureAwait(false);
                if (pls == null || !pls.Any()) return null;

                // Finds the level by the fixed ParentDefaults.PriceLevel.LastBuy Guid. If that
                // level is inactive or unreachable the result is null.
                var lastBuyType = pls?.SingleOrDefault(q => q.Guid == ParentDefaults.PriceLevel.LastBuy);
                if (lastBuyType == null) return null;

                ProductPriceRelationFilter filter = new ProductPriceRelationFilter
                {
                    Type = EnPriceLevelType.Buy,
                    ProductGuid = productGuid,
                };
                // Goes through GetAllAsync, so a relation on a level this system cannot access is
                // not found even when the product has one.
                var priceRelationList = await GetAllAsync(contextGuid, system, filter, token, tranName).ConfigureAwait(false);
                if (priceRelationList?.Any() != true) return null;

                // Only an active relation counts. More than one active relation on the same level
                // makes SingleOrDefault throw.
                var model = priceRelationList?.SingleOrDefault(q => q.Status && q.PriceLevelGuid == lastBuyType.Guid);
                if (model == null) return null;

                // The model list is used only to locate the Guid. The full business entity is then
                // loaded so callers get a savable object.
                var priceRelation = await GetAsync(contextGuid, model.Guid, token, tranName).ConfigureAwait(false);

                return priceRelation;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                e.StartLog();
                throw;
            }
        }
        public static async Task<decimal> GetLastBuyDecimalAsync(string contextGuid, EnSystem system, Guid productGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                var item = await GetLastBuyAsync(contextGuid, system, productGuid, token, tranName).ConfigureAwait(false);
                // A missing relation and a stored price of zero both yield 0, so callers cannot
                // tell them apart.
                return item?.Price ?? 0;
            }
            catch (Exception e)
            {
                e.StartLog();
                throw;
            }
        }

        public static async Task<ProductPriceRelationBusiness> GetFirstBuyAsync(string contextGuid, EnSystem system, Guid productGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {

            try
            {
                // Unlike GetLastBuyAsync, this filter does not set IsLoadSystem.
                var plFilter = new ProductPriceLevelFilter
                {
                    Type = EnPriceLevelType.Buy,
                    Status = true,
                };
                var pls = await ProductPriceLevelBusiness.GetAllAsync(contextGuid, system, plFilter, token, tranName).ConfigureAwait(false);
                if (pls == null || !pls.Any()) return null;

                // The first buy level is the active buy level with the smallest Ordinal. For
                // example, ordinals 2, 5 and 3 select the level with 2.
                var lastBuyType = pls.OrderBy(q => q.Ordinal).FirstOrDefault();
                if (lastBuyType == null) return null;

                ProductPriceRelationFilter filter = new ProductPriceRelationFilter
                {
                    Type = EnPriceLevelType.Buy,
                    ProductGuid = productGuid,
                };
                var priceRelationList = await GetAllAsync(contextGuid, system, filter, token, tranName).ConfigureAwait(false);
                if (priceRelationList?.Any() != true) return null;

                var model = priceRelationList?.SingleOrDefault(q => q.Status && q.PriceLevelGuid == lastBuyType.Guid);
                if (model == null) return null;

                var priceRelation = await GetAsync(contextGuid, model.Guid, token, tranName).ConfigureAwait(false);

                return priceRelation;
            }
            catch (Exception e)
            {
                e.StartLog();
                throw;
            }
        }

        public static async Task<decimal> GetFirstBuyDecimalAsync(string contextGuid, EnSystem system, Guid productGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                var item = await GetFirstBuyAsync(contextGuid, system, productGuid, token, tranName).ConfigureAwait(false);
                // Returns 0 when no first-buy relation exists, the same as a zero price.
                return item?.Price ?? 0;
            }
            catch (Exception e)
            {
                e.StartLog();
                throw;
            }
        }

        public static async Task<ProductPriceRelationBusiness> GetFirstSellAsync(string contextGuid, EnSystem system, Guid productGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {

            try
            {
                var plFilter = new ProductPriceLevelFilter
                {
                    Type = EnPriceLevelType.Sell,
                    Status = true,
                };
                var pls = await ProductPriceLevelBusiness.GetAllAsync(contextGuid, system, plFilter, token, tranName).ConfigureAwait(false);
                if (pls == null || !pls.Any()) return null;

                // The first sell level is the one with Ordinal exactly 1, not the lowest. If no
                // level has 1 the result is null, and two levels with 1 make SingleOrDefault
                // throw.
                var firstSellType = pls?.SingleOrDefault(q => q.Ordinal == 1);
                if (firstSellType == null) return null;

                ProductPriceRelationFilter filter = new ProductPriceRelationFilter
                {
                    Type = EnPriceLevelType.Sell,
                    ProductGuid = productGuid,
                };

                var priceRelationList = await GetAllAsync(contextGuid, system, filter, token, tranName).ConfigureAwait(false);
                if (priceRelationList?.Any() != true) return null;

                // Requires an active relation on that level. An inactive one gives null, so the
                // decimal wrapper returns 0.
                var model = priceRelationList?.SingleOrDefault(q => q.Status && q.PriceLevelGuid == firstSellType.Guid);
                if (model == null) return null;

                var priceRelation = await GetAsync(contextGuid, model.Guid, token, tranName).ConfigureAwait(false);

                return priceRelation;
            }
            catch (Exception e)
            {
                e.StartLog();
                throw;
            }
        }
        /// <summary>The first selling price, for callers that name no system (the kiosk): read as the shop.</summary>
        public static Task<decimal> GetFirstSellDecimalAsync(string contextGuid, Guid productGuid, CancellationToken token = default, string tranName = "")
            => GetFirstSellDecimalAsync(contextGuid, EnSystem.Shop, productGuid, token, tranName);

        public static async Task<decimal> GetFirstSellDecimalAsync(string contextGuid, EnSystem system, Guid productGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                var item = await GetFirstSellAsync(contextGuid, system, productGuid, token, tranName).ConfigureAwait(false);
                // Returns 0 when no first-sell relation is found.
                return item?.Price ?? 0;
            }
            catch (Exception e)
            {
                e.StartLog();
                throw;
            }
        }

        /// <summary>
        /// Records a new last purchase price for a product, creating the last-buy price level and
        /// the product's relation on it when they are missing. Everything runs in one transaction,
        /// owned here when tranName is empty.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateLastBuyAsync(string contextGuid, Guid productGuid, decimal price, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // Thrown before any transaction is opened, so nothing needs settling.
            if (productGuid == Guid.Empty)
                throw new ArgumentException("ProductGuid is Empty !!");
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            bool autoTran = string.IsNullOrEmpty(tranName);
            bool transactionHasBeenCreated = false;

            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            try
            {
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                }
                transactionHasBeenCreated = true;

                ProductPriceRelationFilter filter = new ProductPriceRelationFilter
                {
                    Type = EnPriceLevelType.Buy,
                    ProductGuid = productGuid
                };
                // Read as CloudServer and before the level is possibly created below, so a freshly
                // created level never has a matching relation in this list.
                var priceRelationList = await GetAllAsync(contextGuid, EnSystem.CloudServer, filter, token, tranName).ConfigureAwait(false);

                var plFilter = new ProductPriceLevelFilter
                {
                    Type = EnPriceLevelType.Buy,
                    Status = true,
                    IsLoadSystem = true,
                };
                var pls = await ProductPriceLevelBusiness.GetAllAsync(contextGuid, EnSystem.CloudServer, plFilter, token, tranName).ConfigureAwait(false);
                // The last-buy level is chosen as the active system buy level that is not a
                // default one. SingleOrDefault throws if more than one qualifies, and that error
                // is recorded in res.
                var lastBuyType = pls?.SingleOrDefault(q => q.IsSystem && !q.IsDefault);
                if (lastBuyType == null)
                {
                    // A missing level is created with the fixed LastBuy Guid. Its Ordinal is one
                    // past the highest existing buy ordinal, so ordinals 1, 2 and 4 give 5, and no
                    // levels gives 1. The checked cast throws OverflowException when the maximum
                    // is already short.MaxValue.
                    lastBuyType = new ProductPriceLevelBusiness(contextGuid)
                    {
                        ChangeStatus = EntityChangeSt.New,
                        ServerStatus = ServerStatusForClient.NotSent,
                        Guid = ParentDefaults.PriceLevel.LastBuy,
                        ContextGuid = contextGuid,
                        Description = PacketParser.Utilities.GetTranslate("پیش فرض سیستم"),
                        DiscountCoefficient = 0,
                        IsSystem = true,
                        Modified = DateTime.Now,
                        Name = PacketParser.Utilities.GetTranslate("آخرین خرید"),
                        Ordinal = checked((short)(pls?.Any() == true ? pls.Max(q => q.Ordinal) + 1 : 1)),
                        Status = true,
                        Type = EnPriceLevelType.Buy,
                    };
                    // Passes the current tranName so the level is written inside the same
                    // transaction as the relation.
                    res.AddReturnedValue(await lastBuyType.SaveAsync(EnSystem.CloudServer, true, Priority.Urgent, token, true, false, tranName).ConfigureAwait(false));
                    // Returning early still runs finally, which settles an owned transaction with
                    // HasError set.
                    if (res.HasError)
                        return res;
                }

                // An existing active relation is reloaded as a full entity so its other fields
                // survive the save.
                var model = priceRelationList?.SingleOrDefault(q => q.Status && q.PriceLevelGuid == lastBuyType.Guid);
                var priceRelation = model == null ? null : await GetAsync(contextGuid, model.Guid, token, tranName).ConfigureAwait(false);
                if (priceRelation == null)
                {
                    // A new relation is created only when none exists on the last-buy level.
                    priceRelation = new ProductPriceRelationBusiness(contextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        ChangeStatus = EntityChangeSt.New,
                        ContextGuid = contextGuid,
                        Price = price,
                        PriceLevelGuid = lastBuyType.Guid,
                        ProductGuid = productGuid,
                        Type = EnPriceLevelType.Buy,
                    };
                }
                // Applied again so an existing relation also receives the new price.
                priceRelation.Price = price;

                // Passing a non-empty tranName makes the instance SaveAsync join this transaction
                // instead of opening and settling its own.
                res.AddReturnedValue(await priceRelation.SaveAsync(token, tranName).ConfigureAwait(false));
            }
            catch (Exception e)
            {
                e.StartLog();
                // The error is returned in res rather than thrown, so callers must check HasError.
                res.AddReturnedValue(e);
            }
            finally
            {
                // Settles only a transaction this method opened. A caller that passed tranName
                // keeps control of commit and rollback.
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError).ConfigureAwait(false));
            }

            return res;
        }

        public override IEditableDelivery GetRepository()
        {
            // This entity exposes no delivery repository, so any call throws.
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
        {
            // Resending unsent rows is not supported for this entity, so any call throws.
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(PacketParser.EventArgs.SaveResponse item, CancellationToken token, string tranName)
        {
            // Server save results are not handled for this entity, so any call throws.
            throw new NotSupportedException();
        }
    }
}
