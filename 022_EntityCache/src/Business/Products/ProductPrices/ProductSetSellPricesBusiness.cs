/*
 * Recalculates the sell prices stored on product-to-price-level relations by a percent per price
 * level, and saves them in one transaction. SaveRangeAsync takes a filled-in instance of this
 * class as its input. In Sell mode the base is each relation's current price. Otherwise the base
 * is each product's last kardex remaining unit price, or its last buy price, and missing relations
 * are created. Each new price is rounded down by SetKasr, the whole loaded relation list is saved,
 * and the affected products are flagged so clients download the new data.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Filters;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Products.ProductPrices
{
    /// <summary>
    /// کلاسی جهت ذخیره قیمت های فروش محصول اصافه کردن و از فروش کاستن
    /// </summary>
    public class ProductSetSellPricesBusiness
    {
        /// <summary>
        /// Each pair is a price level Guid and the percent to apply to it. Entries with an empty
        /// Guid or a percent of zero or less are skipped, while any percent above 100 rejects the
        /// whole call.
        /// </summary>
        public List<Tuple<Guid, decimal>> List { get; set; }

        /// <summary>
        /// Rounding step used by SetKasr; zero or less leaves prices unrounded.
        /// </summary>
        public decimal KasreRial { get; set; }

        /// <summary>
        /// Limits the work to these product groups. It goes to the relation filter as is, and to
        /// the product filter only when it has items.
        /// </summary>
        public List<Guid> GroupGuidList { get; set; }

        /// <summary>
        /// Profit applies the percent as an increase; any other value negates the percent so prices
        /// go down.
        /// </summary>
        public EnProductChangePriceType Type { get; set; }

        /// <summary>
        /// Sell bases the new price on each relation's current price; any other value bases it on
        /// the product's last buy cost.
        /// </summary>
        public EnPriceLevelType PriceLevelType { get; set; }

        /// <summary>
        /// Passed unchanged to FinancialCalculator.CalculateProfit, together with DigitAfterPoint.
        /// </summary>
        public bool UpToDown { get; set; }

        public int DigitAfterPoint { get; private set; }

        public ProductSetSellPricesBusiness(string contextGuid)
        {
            // Falls back to zero digits when the context has no cache or no language config.
            DigitAfterPoint = ClsCache.GetCache(contextGuid)?.MultiLanguageConfig?.DigitAfterPoint ?? 0;
        }

        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, EnSystem system, ProductSetSellPricesBusiness item
            , CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var returned = new ReturnedSaveFuncInfo();
            // A caller that passes its own transaction name owns that transaction, so this method
            // neither opens nor finishes it.
            bool needToCommit = string.IsNullOrEmpty(tranName);
            if (needToCommit)
            {
                var guid = Guid.NewGuid();
                tranName = guid.ToString();
            }

            // Set only after the cancellation check passes, so the early cancelled return does not
            // make the finally block finish a transaction that was never begun.
            bool isCommited = false;

            try
            {
                // The static semaphore serializes every call in the process across all contexts.
                // The guard's token is then used for the repository calls.
                using (var sem = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "ProductSetSellPricesBusiness/SaveRangeAsync"
                    , 300000, token).ConfigureAwait(false))
                {
                    var reqToken = sem.Token;

                    if (reqToken.IsCancellationRequested)
                    {
                        return returned.AddErrorTokenIsCancelled("", "", nameof(SaveRangeAsync));
                    }
                    else
                    {
                        if (needToCommit)
                        {//باز کردن تراکنش
                            returned.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName,300000).ConfigureAwait(false));
                        }

                        isCommited = true;

                        // A null item, a null list or an empty list all produce this error. Errors
                        // are collected, so both checks can report before returning.
                        if (!item?.List?.Any() ?? true)
                        {
                            await returned.AddErrorAsync(PacketParser.Utilities.GetTranslate("هیچ درصدی جهت تغییر قیمت وارد نشده است"), "").ConfigureAwait(false);
                        }

                        // Only the upper bound is an error here; percents of zero or less are
                        // skipped later, entry by entry.
                        if (item?.List?.Any(q => q.Item2 > 100) ?? false)
                        {
                            await returned.AddErrorAsync(PacketParser.Utilities.GetTranslate("درصد وارد شده نمی تواند از 100 بزرگتر باشد"), "").ConfigureAwait(false);
                        }

                        if (returned.HasError)
                        {
                            // Returning here still runs the finally block, which finishes an owned
                            // transaction with the error flag set.
                            return returned;
                        }
                        else
                        {
                            List<Guid> listOfProduct = null;
                            var filter = new PacketParser.Filters.ProductPriceRelationFilter()
                            {
                                ProductGroupGuidList = item.GroupGuidList
                            };

                            // Relations for the chosen groups are loaded once; the same list is
                            // edited, extended and then saved as a whole.
                            var allProductPriceRelations = (await ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceRelation
                                .GetAllAsync(filter, sem.Token, tranName).ConfigureAwait(false))?.ToList();

                            // With no relations found, nothing is saved and no product is flagged,
                            // in either mode.
                            if (!(allProductPriceRelations?.Any() ?? false))
                            {
                                return returned;
                            }

                            if (item.PriceLevelType == EnPriceLevelType.Sell)
                            {
                                foreach (var priceLevel in item.List)
                                {
                                    if ((priceLevel?.Item1 ?? System.Guid.Empty) == System.Guid.Empty)
                                    {
                                        continue;
                                    }

                                    if ((priceLevel?.Item2 ?? decimal.Zero) <= 0)
                                    {
                                        continue;
                                    }

                                    //بر روی یک سطح قیمت مورد نظر قیمت هارا تنظیم میکنیم

                                    var hasRelation = allProductPriceRelations.Where(q => q.PriceLevelGuid == priceLevel.Item1);

                                    if (hasRelation == null || hasRelation.Any() == false)
                                    {
                                        continue;
                                    }

                                    foreach (var rel in hasRelation)
                                    {
                                        if (rel == null)
                                            continue;


                                        // The base is the relation's current price. A percent of
                                        // 10 goes in as 10 when Type is Profit and as -10
                                        // otherwise.
                                        var profit = FinancialCalculator.CalculateProfit(rel.Price, item.Type == EnProductChangePriceType.Profit ? priceLevel.Item2 : -priceLevel.Item2
                                            , item.UpToDown, item.DigitAfterPoint);

                                        // Rounds the adjusted price down to a multiple of
                                        // KasreRial, so 12345 with a step of 100 becomes 12300.
                                        rel.Price = SetKasr(rel.Price + profit, item.KasreRial);
                                    }
                                }

                                // Every product in the loaded relations is flagged, including
                                // products whose price levels were not in the list.
                                listOfProduct = allProductPriceRelations.Select(q => q.ProductGuid).Distinct().ToList();
                            }
                            else
                            {
                                //اگر قیمت خرید باشد اینطور حساب میشود که ابتدا قیمت خرید محاسبه شده و با توجه به آخرین سند کاردکس خرید باید اعمال شود

                                var filterProduct = new ProductCompactFilter()
                                {
                                    LoadJustParents = false,
                                    Status = true
                                };

                                // Without groups, the product filter has no group limit and covers
                                // every active product.
                                if (item.GroupGuidList?.Any() ?? false)
                                {
                                    filterProduct.GroupGuids = item.GroupGuidList;
                                }

                                var allproducts = await ProductCompactBusiness.GetAllAsync(contextGuid, default(EnSystem), filterProduct, token, tranName).ConfigureAwait(false);

                                if (!(allproducts?.Any() ?? false))
                                {
                                    return returned;
                                }

                                foreach (var prd in allproducts)
                                {
                                    if (prd == null)
                                    {
                                        continue;
                                    }


                                    // Only the latest kardex record for the product is requested;
                                    // its remaining unit price is the preferred base.
                                    var price = (await KardexBusiness.GetLastRecordsByDateAsync(contextGuid, null, prd.Guid, null, token, tranName, 1).ConfigureAwait(false))?.FirstOrDefault();

                                    var lastBuy = price?.RemUnitPrice ?? decimal.Zero;

                                    if (lastBuy <= decimal.Zero)//اگر قیمتی ثبت نشده بود قیمت خرید آخرین را لحاظ کنیم
                                    {
                                        lastBuy = await ProductPriceRelationBusiness.GetLastBuyDecimalAsync(contextGuid, system, prd.Guid, token, tranName).ConfigureAwait(false);
                                    }

                                    // Products with no positive cost from either source keep their
                                    // prices and get no new relations.
                                    if (lastBuy <= 0)
                                    {
                                        continue;
                                    }

                                    foreach (var priceLevel in item.List)
                                    {
                                        if ((priceLevel?.Item1 ?? System.Guid.Empty) == System.Guid.Empty)
                                        {
                                            continue;
                                        }

                                        if ((priceLevel?.Item2 ?? decimal.Zero) <= 0)
                                        {
                                            continue;
                                        }

                                        //بر روی یک سطح قیمت مورد نظر قیمت هارا تنظیم میکنیم
                                        var hasRelation = allProductPriceRelations.SingleOrDefault(q => q.PriceLevelGuid == priceLevel.Item1
                                            && q.ProductGuid == prd.Guid);

                                        // A product without a relation for this level gets a new
                                        // Sell relation marked New. It is added to the shared list
                                        // so the range save inserts it. SingleOrDefault above
                                        // throws when two relations share the same product and
                                        // level, and that exception is logged by the general
                                        // handler.
                                        if (hasRelation == null)
                                        {
                                            hasRelation = new ProductPriceRelationBusiness(contextGuid)
                                            {
                                                Guid = System.Guid.NewGuid()
                                                ,
                                                ProductGuid = prd.Guid
                                                ,
                                                ChangeStatus = EntityChangeSt.New
                                                ,
                                                ContextGuid = contextGuid
                                                ,
                                                Modified = System.DateTime.Now
                                                ,
                                                PriceLevelGuid = priceLevel.Item1
                                                ,
                                                Type = EnPriceLevelType.Sell
                                                ,

                                            };

                                            allProductPriceRelations.Add(hasRelation);
                                        }

                                        var profit = FinancialCalculator.CalculateProfit(lastBuy, item.Type == EnProductChangePriceType.Profit ? priceLevel.Item2 : -priceLevel.Item2
                                            , item.UpToDown, item.DigitAfterPoint);

                                        // The base here is the last buy cost, not the old price,
                                        // so rerunning with the same cost and percent gives the
                                        // same price.
                                        hasRelation.Price = SetKasr(lastBuy + profit, item.KasreRial);
                                    }
                                }

                                // Every loaded product is flagged, including products skipped for
                                // having no cost.
                                listOfProduct = allproducts.Select(q => q.Guid)?.ToList();
                            }

                            // Saves the full relation list, changed or not, inside the same
                            // transaction.
                            returned.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ProductPriceRelation.SaveRangeAsync(allProductPriceRelations,sem.Token, tranName).ConfigureAwait(false));

                            if (returned.HasError || !(listOfProduct?.Any() ?? false))
                            {
                                return returned;
                            }

                            // Marks the products so clients know their price relation data must be
                            // downloaded again.
                            returned.AddReturnedValue(await ProductBusiness.UpdateServerStatusAsync(contextGuid, listOfProduct, ServerStatusForClient.UpdateServerStatus_Field_PriceRelationKey_Field_NeedDownloadData
                                , token, tranName).ConfigureAwait(false));


                        }
                    }
                }
            }
            catch (OperationCanceledException E)
            {
                // Cancellation is recorded in the result without being logged.
                returned.AddReturnedValue(E);
            }
            catch (Exception E)
            {
                WebErrorLog.Instance.StartLog(E);

                returned.AddReturnedValue(E);
            }
            finally
            {
                if (needToCommit && isCommited)
                {//کامیت کردن تراکنش
                    // TransactionDestiny receives whether any error was recorded, including
                    // validation errors, when it finishes the transaction this method opened.
                    returned.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, returned.HasError).ConfigureAwait(false));
                }
            }

            return returned;
        }

        

        /// <summary>
        /// Truncates p toward zero to a multiple of kasr, because the remainder keeps the sign of
        /// p: -12345 with a step of 100 gives -12300.
        /// </summary>
        static decimal SetKasr(decimal p, decimal kasr)
        {
            try
            {
                if (kasr <= 0)
                {
                    return p;
                }

                return p - (p % kasr);
            }
            catch (Exception E)
            {
                WebErrorLog.Instance.StartLog(E);
            }

            // Reached only when the calculation throws; the exception is logged and zero is
            // returned instead of the price.
            return decimal.Zero;
        }

        /// <summary>
        /// Shared by all instances and contexts with a count of one, so only one price update runs
        /// at a time.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
