/*
 * Turns text scanned by a data collector into document rows. Each parser splits the text into
 * lines of barcode and count separated by a tab and resolves every barcode to a product through
 * CollectProductAsync. It then either builds a list of stock-count or transfer rows or adds rows
 * to a given order. Unknown barcodes become warnings on the returned result, and exceptions inside
 * the parsing loop are logged and stored on that result instead of escaping. CheckAccessAsync is a
 * separate activation check that polls until it gets a final answer.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingDal.AnbarGardani
{
    public class DataCollectorDataParser
    {
        /// <summary>
        /// Returns a stock-count list with one row per product, and repeated scans of the same
        /// product add up, so lines "A\t2" and "A\t3" give a single row with QtRealAmount 5. A null
        /// or empty context or scanned text throws before any work; later failures are caught and
        /// recorded on the result.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<PrdAnbarGardaniDetBusiness>>> ParseDataAnbarGardaniAsync(string contextGuid, string scanedData, Guid depotGuid, EnSystem system)
        {
            if (string.IsNullOrEmpty(contextGuid))
                throw new ArgumentNullException("contextGuid");
            if (string.IsNullOrEmpty(scanedData))
                throw new ArgumentNullException("scanedData");
            ReturnedSaveFuncInfoWithValue<List<PrdAnbarGardaniDetBusiness>> ret = new ReturnedSaveFuncInfoWithValue<List<PrdAnbarGardaniDetBusiness>>();
            try
            {
                // Splits on each character of Environment.NewLine separately, so a CRLF pair
                // leaves an empty entry between two lines; the IsNullOrEmpty check below skips
                // those entries.
                string[] splited = scanedData.Split(Environment.NewLine.ToCharArray());
                if (splited == null || splited.Any() == false)
                    return ret;
                ret.value = new List<PrdAnbarGardaniDetBusiness>();
                // The depot is read once, and only its name is copied into each new row; a null
                // depot leaves PrdDepotName null.
                var depot = await DepotBusiness.GetAsync(contextGuid, depotGuid);
                foreach (var s in splited)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        // Column 0 is the barcode and column 1 the counted amount; a line with no
                        // tab makes data[1] throw, which ends the whole parse in the catch below
                        // and keeps the rows built so far.
                        var data = s.Split('\t');
                        var product = await CollectProductAsync(contextGuid, data[0], system);
                        if (product == null)
                        {
                            await ret.AddWarningAsync($"کالایی با بارکد {data[0]} و به تعداد {data[1]} یافت نشد");
                        }
                        else
                        {
                            // decimal.Parse uses the current culture, so the decimal separator in
                            // the scanned count must match it; a value that does not parse ends
                            // the parse through the catch.
                            var qtRealAmount = decimal.Parse(data[1]);
                            // Matching on PrdGuid merges repeated scans of one product into the
                            // row already built instead of adding a second row.
                            var det = ret.value.FirstOrDefault(w => w.PrdGuid == product.Guid);
                            if (det != null)
                            {
                                det.QtRealAmount = det.QtRealAmount + qtRealAmount;
                            }
                            else
                            {
                                {
                                    // The product-depot relation supplies the Amount stored beside
                                    // the counted QtRealAmount on the new row.
                                    var rel = await PrdAnbarRelationBusiness.GetAsync(contextGuid, system, product.Guid, depotGuid, default);
                                    // Asks the kardex for one record, the latest, of this product
                                    // in this depot with a null date; its RemUnitPrice becomes the
                                    // unit price, or 0 when no record comes back.
                                    var kardexBusiness=await KardexBusiness.GetLastRecordsByDateAsync(contextGuid,default(DateTime?),rel.PrdGuid, depotGuid,default(System.Threading.CancellationToken),"",1);
                                    det = new PrdAnbarGardaniDetBusiness(contextGuid)
                                    {
                                        Guid = Guid.NewGuid(),
                                        Amount=rel.Amount,
                                        UnitPrice=kardexBusiness?.FirstOrDefault()?.RemUnitPrice??0,
                                        PrdGuid = product.Guid,
                                        QtRealAmount = qtRealAmount,
                                        DptGuid = depotGuid,
                                        PrdName = product.Name,
                                        PrdCode = product.IdProduct,
                                        PrdVahedName = product.VahedName,
                                        PrdGroupName = product.GroupName,
                                        ProductGroupGuid = product.GuidGroup,
                                        PrdDepotName = depot?.Name,
                                    };
                                    ret.value.Add(det);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and attached to ret, so callers must inspect the result rather
                // than catch; rows added before the failure stay in ret.value.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }




        /// <summary>
        /// Adds a new detail to master for every recognised line; unlike the list parsers it does
        /// not merge repeated barcodes, so scanning a product twice gives two rows.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> ParseDataOrderAsync(string contextGuid, string scanedData,
            OrderBusiness master, Guid depotGuid, EnSystem system)
        {
            if (string.IsNullOrEmpty(contextGuid))
                throw new ArgumentNullException("contextGuid");
            if (string.IsNullOrEmpty(scanedData))
                throw new ArgumentNullException("scanedData");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                string[] splited = scanedData.Split(Environment.NewLine.ToCharArray());
                if (splited == null || splited.Any() == false)
                    return ret;
                var depot = await DepotBusiness.GetAsync(contextGuid, depotGuid);
                // The local setting is read once, and its AddOriginalPriceToOrder flag is passed
                // both when each row is created and when its product is set.
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);
                foreach (var s in splited)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        var data = s.Split('\t');
                        var product = await CollectProductAsync(contextGuid, data[0], system);
                        if (product == null)
                        {
                            await ret.AddWarningAsync($"کالایی با بارکد {data[0]} و به تعداد {data[1]} یافت نشد");
                        }
                        else
                        {
                            var quantity = decimal.Parse(data[1]);
                            var det = await master.AddDetAsync(system,true,setting.Sells.AddOriginalPriceToOrder);
                            det.Guid = Guid.NewGuid();
                            await det.SetProductGuidAsync(system, product.Guid, setting.Sells.AddOriginalPriceToOrder);
                            await det.SetQuantityAsync(system,quantity);
                            await det.SetDepotGuidAsync(depotGuid);
                            // The price is the product's sell price for the order's PriceType and
                            // is set last, after product, quantity and depot.
                            var price =await product.GetSellAsync(master.PriceType);
                            await det.SetPriceAsync(system, price);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


        /// <summary>
        /// Returns true only when the cache source is LK and the activation check ends in
        /// Gheymat_License or All; any other source, any other level or an exception gives false.
        /// </summary>
        public async static Task<bool> CheckAccessAsync(string contextGuid, PacketParser.Assistance.ILkUiFactory owner)
        {
            try
            {
                var source = EntityCache.ClsCache.GetCache(contextGuid).Source;
                if (source == ENSource.LK)
                {
                    var response = await JALLEDEX.CheckActivation.CheckActivation_Accounting(source, contextGuid, owner);

                    // lbl3Try is treated as not yet final: the check is repeated once a second,
                    // with no retry limit, until a different level comes back.
                    while (response.value == Level_Accounting.lbl3Try)
                    {
                        await Task.Delay(1000);
                        response = await JALLEDEX.CheckActivation.CheckActivation_Accounting(source, contextGuid, owner);
                    }

                    switch (response.value)
                    {
                        case Level_Accounting.Gheymat_License:
                        case Level_Accounting.All:
                            return true;
                        default:
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return false;
        }

        /// <summary>
        /// Looks up the scanned text as a product barcode first; exceptions are logged and
        /// rethrown, so each public parser records them through its own catch.
        /// </summary>
        private async static Task<ProductCompactBusiness> CollectProductAsync(string contextGuid, string barcodeString, EnSystem system)
        {
            try
            {
                var product = await ProductCompactBusiness.GetAsync(contextGuid, barcodeString, system, true);
                if (product == null)//شاید برچسب میباشد
                {
                    // Falls back to the barcode table, then loads the product by the Guid that
                    // barcode record points to; null is returned when neither lookup finds
                    // anything.
                    var bc = await BarcodeBusiness.GetAsync(contextGuid, barcodeString);
                    if (bc != null)
                    {
                        product = await ProductCompactBusiness.GetAsync(contextGuid, bc.PrdGuid, system, null, "", default(System.Threading.CancellationToken), true);
                    }
                }
                return product;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Builds one transfer row per product from the source depot to the destination depot,
        /// summing repeated scans into Quantity in the same way as the stock-count parser.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<DepEnteghalDetBusiness>>> ParseDataEnteghalAsync(string contextGuid, string scanedData, Guid sourceDepotGuid,Guid destinationDepotGuid , EnSystem system)
        {
            if (string.IsNullOrEmpty(contextGuid))
                throw new ArgumentNullException("contextGuid");
            if (string.IsNullOrEmpty(scanedData))
                throw new ArgumentNullException("scanedData");
            ReturnedSaveFuncInfoWithValue<List<DepEnteghalDetBusiness>> ret = new ReturnedSaveFuncInfoWithValue<List<DepEnteghalDetBusiness>>();
            try
            {
                string[] splited = scanedData.Split(Environment.NewLine.ToCharArray());
                if (splited == null || splited.Any() == false)
                    return ret;
                ret.value = new List<DepEnteghalDetBusiness>();                
                foreach (var s in splited)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        var data = s.Split('\t');
                        var product = await CollectProductAsync(contextGuid, data[0], system);
                        if (product == null)
                        {
                            await ret.AddWarningAsync($"کالایی با بارکد {data[0]} و به تعداد {data[1]} یافت نشد");
                        }
                        else
                        {
                            var qtRealAmount = decimal.Parse(data[1]);
                            var det = ret.value.FirstOrDefault(w => w.GetPrdGuid() == product.Guid);
                            if (det != null)
                            {
                                det.Quantity = det.Quantity + qtRealAmount;
                            }
                            else
                            {                                
                                // The unit price is the latest average entry price of the product
                                // in the source depot, read straight from the cache repository.
                                var price = await EntityCache.ClsCache.GetCache(contextGuid).CacheRepository.Ikardex.LastVorodPriceAvgAsync(product.Guid, null, sourceDepotGuid, null, default, "");
                                det = new DepEnteghalDetBusiness(contextGuid)
                                {
                                    Guid = Guid.NewGuid(),
                                    Quantity = qtRealAmount,
                                    ContextGuid = contextGuid,
                                    DptGuidDst=destinationDepotGuid,
                                    DptGuidSrc=sourceDepotGuid,
                                    Price=price,
                                    Description = "",
                                };
                                // The product is set before the row is added so that later lines
                                // find it through GetPrdGuid and merge into it.
                                await det.SetPrdGuidAsync(product.Guid,system);                                                                       
                                ret.value.Add(det);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
