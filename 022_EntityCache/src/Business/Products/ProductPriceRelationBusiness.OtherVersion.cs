/*
 * Holds one product's price at one price level, and gives static helpers that read such prices
 * from the context's cache repository and save the last purchase price. Every call is keyed by a
 * context string, which ClsCache.GetCache turns into the cache that holds the repository and the
 * database manager. The lookup helpers follow one path: load the active price levels of a type,
 * pick one level, load the product's relations of that type, pick the active relation on that
 * level, then reload it by Guid. Any step that comes up empty returns null. Saves run inside a
 * named transaction, and open and settle one themselves when the caller passes no name.
 */
using EntityCache.Business.Core;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Product;
using PacketParser.Entities.Structurs;
using PacketParser.EventArgs;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Products
{
    /// <summary>
    /// A single row linking a product to a price level. It carries the price, quantity, profit and
    /// unit for that pairing.
    /// </summary>
    public class ProductPriceRelationBusiness : BaseBusiness<ProductPriceRelationBusiness>, IProductPriceRelation
    {
        #region " Public Property "
        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        /// <summary>
        /// Obsolete with error set to true makes any code that reads or writes Status fail to
        /// compile, and JsonIgnore keeps it out of serialized output. The active flag used by the
        /// lookups below is the one on ProductPriceRelationModel.
        /// </summary>
        [JsonIgnore]
        [Obsolete("", true)]
        public bool Status { get; set; }
        public Guid ProductGuid { get; set; }
        public decimal Price { get; set; }
        public decimal Quantity { get; set; }
        public decimal Profit { get; set; }
        public decimal KasrRial { get; set; }
        public Guid PriceLevelGuid { get; set; }
        public EnPriceLevelType Type { get; set; }
        public Guid? UnitGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        #endregion

        #region " Society clock "
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public override string ContextGuid { get; set; }
        #endregion


        /// <summary>
        /// Resolved from ContextGuid on every access, so ContextGuid must be set before the
        /// database manager is used. The constructor sets it.
        /// </summary>
        public override EntityCache.Core.IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        public ProductPriceRelationBusiness(string contextGuid) : base()
        {
            this.ContextGuid = contextGuid;
            // Every new instance starts in the Change state.
            this.ChangeStatus = EntityChangeSt.Change;
        }

        #region " Public Static "
        /// <summary>
        /// Passes the filter straight to the repository. The result holds models, not business
        /// objects, so callers that need something they can save reload it with GetAsync.
        /// </summary>
        public static Task<IEnumerable<ProductPriceRelationModel>> GetAllAsync(string contextGuid, ProductPriceRelationFilter filter
            , System.Threading.CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceRelation.GetAllModelAsync(filter
                , token, tranName);
        }

        /// <summary>
        /// Builds display models by pairing each active price level with the relation in the list
        /// that sits on that level. Levels with no matching relation are dropped, and the output
        /// follows the order of the level list. Example: active levels A, B, C and relations on A
        /// and C give two models, A then C. A null or empty list returns null, and so does a
        /// context with no active levels.
        /// </summary>
        internal static async Task<IEnumerable<ProductPriceRelationModel>> UpdateListAsync(string contextGuid, IEnumerable<ProductPriceRelationBusiness> list
            , System.Threading.CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                if (list?.Any() != true)
                    return null;
                ProductPriceLevelFilter FilterPriceLevel = new ProductPriceLevelFilter
                {
                    Status = true
                };
                var PriceLevelList = await ProductPriceLevelBusiness.GetAllAsync(contextGuid, FilterPriceLevel, token, tranName);
                if (PriceLevelList == null || !PriceLevelList.Any())
                    return null;
                var Res = new List<ProductPriceRelationModel>();
                foreach (var Item in PriceLevelList)
                {
                    if (Item != null)
                    {
                        // SingleOrDefault throws InvalidOperationException when the list holds two
                        // relations for the same level. The catch below logs it and rethrows.
                        var fromDB = list.SingleOrDefault(q => q.PriceLevelGuid == Item.Guid);
                        if (fromDB != null)
                        {
                            // Guid, name, ordinal, status and type come from the price level.
                            // Price, profit, quantity, rounding and the level Guid come from the
                            // relation.
                            Res.Add(new ProductPriceRelationModel
                            {
                                Guid = Item.Guid,
                                KasrRial = fromDB.KasrRial,
                                Ordinal = Item.Ordinal,
                                Price = fromDB.Price,
                                PriceLevelGuid = fromDB.PriceLevelGuid,
                                PriceLevelName = Item.Name,
                                Profit = fromDB.Profit,
                                Quantity = fromDB.Quantity,
                                Status = Item.Status,
                                Type = Item.Type
                            });
                        }
                    }
                }
                return Res;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the business object rather than a model, so the caller can change its price and
        /// save it.
        /// </summary>
        public static Task<ProductPriceRelationBusiness> GetAsync(string contextGuid, Guid guid, System.Threading.CancellationToken token, string tranName)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceRelation.GetAsync(guid, token, tranName);
        }
        #endregion

        #region " Save "
        /// <summary>
        /// Saves this relation. It only throws if the cache lookup fails, because other errors are
        /// caught, logged and carried in the returned result.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> SaveAsync(System.Threading.CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // An empty tranName means this call owns the transaction. It makes up a name, begins
            // the transaction, and in finally passes HasError to ClsCache.TransactionDestiny to
            // settle it. When the caller gives a name, the transaction is left to the caller.
            var AutoTran = string.IsNullOrEmpty(tranName);
            if (AutoTran)
                tranName = Guid.NewGuid().ToString();
            try
            {
                if (AutoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Before every save, ServerStatus is reset to NotKnowYet and Modified is stamped
                // with local time.
                ServerStatus = ServerStatusForClient.NotKnowYet;
                Modified = DateTime.Now;
                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ProductPriceRelation.SaveAsync(this, priority: 1, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (AutoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError));
            }
            return res;
        }

        /// <summary>
        /// Null product or level Guids are passed through to the repository count unchanged.
        /// </summary>
        public static Task<int> DbCountAsync(string contextGuid, Guid? productGuid, Guid? priceLevelGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceRelation
                .DbCountAsync(productGuid, priceLevelGuid, token: token, tranName: tranName);
        }
        #endregion

        #region " Defaults "
        /// <summary>
        /// Finds the product's active relation on the last-buy level. That level is matched by the
        /// fixed Guid ParentDefaults.PriceLevel.LastBuy among active buy levels, with IsLoadSystem
        /// set so system levels are included.
        /// </summary>
        public static async Task<ProductPriceRelationBusiness> GetLastBuyAsync(string contextGuid, Guid productGuid, System.Threading.CancellationToken token = default, string tranName = "")
        {
            try
            {
                var PriceLevelFilter = new ProductPriceLevelFilter
                {
                    Type = EnPriceLevelType.Buy,
                    Status = true,
                    IsLoadSystem = true
                };
                var PriceLevelList = await ProductPriceLevelBusiness.GetAllAsync(contextGuid, PriceLevelFilter, token, tranName);
                if (PriceLevelList == null || !PriceLevelList.Any())
                    return null;
                // If more than one level carries that Guid, SingleOrDefault throws. The catch logs
                // the exception and rethrows it.
                var lastBuyType = PriceLevelList?.SingleOrDefault(q =>
                 q.Guid == ParentDefaults.PriceLevel.LastBuy);
                if (lastBuyType == null)
                    return null;
                var FilterPV = new ProductPriceRelationFilter
                {
                    Type = EnPriceLevelType.Buy,
                    ProductGuid = productGuid
                };
                var PVList = await ProductPriceRelationBusiness.GetAllAsync(contextGuid, FilterPV, token, tranName);
                if (PVList == null || !PVList.Any())
                    return null;
                // Only a relation with Status true counts. Two active relations on the same level
                // throw.
                var Item = PVList?.SingleOrDefault(q => q.Status &&
                                q.PriceLevelGuid == lastBuyType.Guid);
                if (Item == null)
                    return null;
                // Reloaded by Guid because GetAllAsync yields models, not business objects.
                var PM = await GetAsync(contextGuid, Item.Guid, token, tranName);
                return PM;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public static async Task<decimal> GetLastBuyDecimalAsync(string contextGuid, Guid productGuid, System.Threading.CancellationToken token = default, string tranName = "")
        {
            try
            {
                var Res = await GetLastBuyAsync(contextGuid, productGuid, token, tranName);
                // A missing relation becomes 0, so the caller cannot tell a missing price from a
                // zero price.
                return Res?.Price ?? 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Here the level is the active buy level with the lowest Ordinal; IsLoadSystem is not set.
        /// Example: levels with ordinals 3, 1 and 2 pick the one with 1. OrderBy is stable, so on a
        /// tie the first level in list order wins.
        /// </summary>
        public static async Task<ProductPriceRelationBusiness> GetFirstBuyAsync(string contextGuid, Guid productGuid, System.Threading.CancellationToken token = default, string tranName = "")
        {
            try
            {
                var PriceLevelFilter = new ProductPriceLevelFilter
                {
                    Type = EnPriceLevelType.Buy,
                    Status = true
                };
                var PriceLevelList = await ProductPriceLevelBusiness.GetAllAsync(contextGuid, PriceLevelFilter, token, tranName);
                if (PriceLevelList == null || !PriceLevelList.Any())
                    return null;
                // The variable name is kept, but it holds the lowest-ordinal level, not the
                // last-buy level.
                var lastBuyType = PriceLevelList?.OrderBy(q => q.Ordinal).FirstOrDefault();
                if (lastBuyType == null)
                    return null;
                var FilterPV = new ProductPriceRelationFilter
                {
                    Type = EnPriceLevelType.Buy,
                    ProductGuid = productGuid
                };
                var PVList = await ProductPriceRelationBusiness.GetAllAsync(contextGuid, FilterPV, token, tranName);
                if (PVList == null || !PVList.Any())
                    return null;
                var Item = PVList?.SingleOrDefault(q => q.Status &&
                                q.PriceLevelGuid == lastBuyType.Guid);
                if (Item == null)
                    return null;
                var PM = await GetAsync(contextGuid, Item.Guid, token, tranName);
                return PM;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public static async Task<decimal> GetFirstBuyDecimalAsync(string contextGuid, Guid productGuid, System.Threading.CancellationToken token = default, string tranName = "")
        {
            try
            {
                var Res = await GetFirstBuyAsync(contextGuid, productGuid, token, tranName);
                return Res?.Price ?? 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Requires a sell level whose Ordinal is exactly 1. If the lowest sell ordinal is 2, no
        /// level matches and the result is null. Two levels with Ordinal 1 throw.
        /// </summary>
        public static async Task<ProductPriceRelationBusiness> GetFirstSellAsync(string contextGuid, Guid productGuid, System.Threading.CancellationToken token = default, string tranName = "")
        {
            try
            {
                var PriceLevelFilter = new ProductPriceLevelFilter
                {
                    Type = EnPriceLevelType.Sell,
                    Status = true
                };
                var PriceLevelList = await ProductPriceLevelBusiness.GetAllAsync(contextGuid, PriceLevelFilter, token, tranName);
                if (PriceLevelList == null || !PriceLevelList.Any())
                    return null;
                var firstSellType = PriceLevelList?.SingleOrDefault(q => q.Ordinal == 1);
                if (firstSellType == null)
                    return null;
                var FilterPV = new ProductPriceRelationFilter
                {
                    Type = EnPriceLevelType.Sell,
                    ProductGuid = productGuid
                };
                var PVList = await ProductPriceRelationBusiness.GetAllAsync(contextGuid, FilterPV, token, tranName);
                if (PVList == null || !PVList.Any())
                    return null;
                var Item = PVList?.SingleOrDefault(q => q.Status &&
                                q.PriceLevelGuid == firstSellType.Guid);
                if (Item == null)
                    return null;
                var PM = await GetAsync(contextGuid, Item.Guid, token, tranName);
                return PM;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public static async Task<decimal> GetFirstSellDecimalAsync(string contextGuid, Guid productGuid, System.Threading.CancellationToken token = default, string tranName = "")
        {
            try
            {
                var Res = await GetFirstSellAsync(contextGuid, productGuid, token, tranName);
                // As with the buy helpers, a missing relation yields 0.
                return Res?.Price ?? 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Sets the product's last-buy price, first creating the last-buy level and the relation if
        /// either is absent. Errors other than an empty productGuid are returned in the result, not
        /// thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> UpdateLastBuyAsync(string contextGuid, Guid productGuid, decimal price, CancellationToken token = default, string tranName = "")
        {
            // Thrown before any transaction is opened, so nothing needs settling.
            if (productGuid == Guid.Empty)
                throw new ArgumentException("ProductGuid is Empty !!");
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var AutoTran = String.IsNullOrEmpty(tranName);
            if (AutoTran)
                tranName = Guid.NewGuid().ToString();
            try
            {
                if (AutoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                var Filter = new ProductPriceRelationFilter
                {
                    Type = EnPriceLevelType.Buy,
                    ProductGuid = productGuid
                };
                // A null result is allowed; the lookup further down then falls through to creating
                // a new relation.
                var list = await GetAllAsync(contextGuid, Filter, token, tranName);
                var PriceLevelFilter = new ProductPriceLevelFilter
                {
                    Type = EnPriceLevelType.Buy,
                    Status = true,
                    IsLoadSystem = true
                };
                var PriceLevelList = await ProductPriceLevelBusiness.GetAllAsync(contextGuid, PriceLevelFilter, token, tranName);
                // In this method the last-buy level is the single active system buy level that is
                // not the default. A second such level makes SingleOrDefault throw, and the catch
                // records that exception in res.
                var lastBuyType = PriceLevelList?.SingleOrDefault(q =>
                                q.IsSystem && !q.IsDefault);
                if (lastBuyType == null)
                {
                    // Creates the level with the fixed LastBuy Guid, a fixed name and description,
                    // and an ordinal one past the current maximum. Example: ordinals 1, 2 and 5
                    // give 6. With no levels at all, it gets 1.
                    lastBuyType = new ProductPriceLevelBusiness(contextGuid)
                    {
                        ChangeStatus = EntityChangeSt.Change
                        ,
                        ServerStatus = ServerStatusForClient.NotKnowYet

                        ,
                        Guid = ParentDefaults.PriceLevel.LastBuy
                        ,
                        ContextGuid = contextGuid
                        ,
                        Description = "پیش فرض سیستم"
                        ,
                        DiscountCoefficient = 0
                        ,
                        IsSystem = true
                        ,
                        Modified = DateTime.Now
                        ,
                        Name = "آخرین خرید"
                        ,
                        Ordinal = (short)((PriceLevelList?.Any() == true ? PriceLevelList.Max(q => q.Ordinal) + 1 : 1))
                        ,
                        Status = true
                        ,
                        Type = EnPriceLevelType.Buy
                    };
                    // The level is saved before the relation that points at it. On error the
                    // method returns at once, and finally still settles a transaction this call
                    // opened.
                    res.AddReturnedValue(await lastBuyType.SaveAsync(EnSystem.All, true, Priority.Normal, token, true, false, tranName));
                    if (res.HasError)
                        return res;
                }
                var lastBuy = list?.SingleOrDefault(q =>
                                q.Status == true && q.PriceLevelGuid == lastBuyType.Guid);
                // Reloaded as a business object so the existing row is updated, not duplicated.
                var map = lastBuy == null ? null : await GetAsync(contextGuid, lastBuy.Guid, token, tranName);
                if (map == null)
                {
                    map = new ProductPriceRelationBusiness(contextGuid)
                    {
                        Guid = Guid.NewGuid()
                        ,
                        ChangeStatus = EntityChangeSt.Change
                        ,
                        ContextGuid = contextGuid
                        ,
                        Price = price
                        ,
                        PriceLevelGuid = lastBuyType.Guid
                        ,
                        ProductGuid = productGuid
                        ,
                        Type = EnPriceLevelType.Buy
                    };
                }
                // Applied on both paths. A new relation already carries the price, so this line
                // matters for an existing one.
                map.Price = price;
                // tranName is never empty at this point, so SaveAsync joins this transaction
                // instead of opening its own.
                res.AddReturnedValue(await map.SaveAsync(token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (AutoTran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError));
            }
            return res;
        }
        #endregion

        #region " IEditableDelivery "
        /// <summary>
        /// Each of the three delivery members throws NotSupportedException when called.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
        {
            throw new NotSupportedException();
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
