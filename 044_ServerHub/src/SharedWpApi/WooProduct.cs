/*
 * Links WooCommerce products to products in the accounting database. It resolves a WooCommerce
 * product's accounting Guid, builds a product's list of units, works out stock from the user's
 * depot access, and fetches a product's variations through a cache shared by all callers. Most
 * failures are logged and turned into an error result, null, 0 or Guid.Empty instead of being
 * thrown. The exceptions are the cancellation and depId checks in GetProductGuidAsync, which reach
 * the caller. The static variationCache is the only state held between calls.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v3;
using Serilog;

namespace SharedWpApi
{
    public partial class WooProduct
    {

        /// <summary>
        /// Keyed by host name joined directly to the product id, so host "shop" and product 42 give
        /// "shop42". It is shared by every instance and thread, and GetVariationAsync adds an entry
        /// only after a fetch succeeds.
        /// </summary>
        static ConcurrentDictionary<string, List<Variation>> variationCache = new ConcurrentDictionary<string, List<Variation>>();
        public async static Task<ReturnedSaveFuncInfo> LinkWpProductToAccountingAsync(WooInstance wooInstance, short maxParalelTasks = 20)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            List<Product> results = new List<Product>();
            try
            {
            }
            catch (Exception ex)
            {
                // The exception is logged and also recorded on the returned result, so the caller
                // gets a result object either way.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Forwards the items to SaveAsync with the extra arguments false and 1; what those mean is
        /// set by SaveAsync.
        /// </summary>
        private async static Task<ReturnedSaveFuncInfo> DeleteAsync(IEnumerable<WebProduct> items, WooInstance wooInstance, int partitionId, CancellationToken token)
            => await SaveAsync(items, wooInstance, partitionId, token, false, 1);


       private async static Task<ReturnedSaveFuncInfoWithValue<List<WooPrdVahedModel>>> CreateVahedsAsync(WooInstance wooInstance, WebProduct prd, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor("CreateVahedsAsync", filePath: null))
            {

                ReturnedSaveFuncInfoWithValue<List<WooPrdVahedModel>> ret = new ReturnedSaveFuncInfoWithValue<List<WooPrdVahedModel>>();
                try
                {
                    ret.value = new List<WooPrdVahedModel>();


                    // Loads every unit for the department; minDate fifty years back is passed so
                    // the date filter lets all units through.
                    var vaheds = wooInstance.Dal.ProductVahed.GetAll(depId: wooInstance.DepId, minDate: DateTime.Now.AddYears(-50), token);
                    if (vaheds == null || !vaheds.Any())
                        return ret.AddError("units not saved");

                    // The product's base unit always comes first, with quantity 1. Its Option is
                    // the unit's name, and First throws if GuidVahed is not among the loaded
                    // units; the catch below turns that into an error result.
                    ret.value.Add(new WooPrdVahedModel { Name = "واحد", Guid = prd.GuidVahed, Option = vaheds.First(w => w.Guid == prd.GuidVahed).Name, Quantity = 1 });

                    if ((vaheds == null || !vaheds.Any()) && prd.V2Guid != null)
                        return ret.AddError("units not saved");

                    // Up to three more units are appended in the order V2, V3, V4, each only when
                    // its Guid is set. Each one's quantity is cast to float.
                    if (prd.V2Guid != null)
                        ret.value.Add(new WooPrdVahedModel { Name = "واحد", Guid = prd.V2Guid.Value, Option = vaheds.First(w => w.Guid == prd.V2Guid).Name, Quantity = (float)prd.V2Qt });

                    if (prd.V3Guid != null)
                        ret.value.Add(new WooPrdVahedModel { Name = "واحد", Guid = prd.V3Guid.Value, Option = vaheds.First(w => w.Guid == prd.V3Guid).Name, Quantity = (float)prd.V3Qt });

                    if (prd.V4Guid != null)
                        ret.value.Add(new WooPrdVahedModel { Name = "واحد", Guid = prd.V4Guid.Value, Option = vaheds.First(w => w.Guid == prd.V4Guid).Name, Quantity = (float)prd.V4Qt });


                    if (prd.ProductAttributeGuids != null)
                        foreach (var item in prd.ProductAttributeGuids)
                        {

                        }

                    if (ret.value?.Any()==true )
                    {
                        // A second lookup per unit fills VahedName. If Get returns null, the
                        // dereference throws and the catch turns it into an error result.
                        foreach (var vahed in ret.value)
                        {
                            var webVahed=wooInstance.Dal.ProductVahed.Get(wooInstance.DepId, vahed.Guid);
                            vahed.VahedName = webVahed.Name;
                        }
                    }

                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return ret.AddError(ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns the stock amount as a double and appends a note to sb saying which access rule
        /// was used.
        /// </summary>
        private static async Task<double> CalcAmountAsync(StringBuilder sb, WooInstance wooInstance, WebProduct webProduct, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor("CalcAmountAsync", filePath: null))
            {
                WebUserAcc userInfo = null;
                try
                {
                    userInfo = await wooInstance.connection.GetUserAccInfoAsync() as WebUserAcc;
                    // Returns 0 when the connection is missing or disposed or the token is
                    // cancelled. The user info has already been requested by this point.
                    if ((wooInstance?.connection?.IsDisposed ?? true) || token.IsCancellationRequested)
                        return 0;

                    // A user with access to all depots gets the sum over every depot relation;
                    // amounts 3 and 5 give 8. A product with no relations gives 0.
                    if (userInfo.AllDepotsAccess)
                    {
                        sb.AppendLine("دسترسی به کلیه انبارها دارد.");
                        return (double)(webProduct.PrdAnbarRelation?.Sum(s => s.Amount) ?? 0);
                    }
                    else
                    {
                        sb.AppendLine($"درسترسی فقط به انبار ({userInfo.DepotGuid})");
                        // Only the relation for the user's own depot counts, and none found gives
                        // 0. More than one match makes SingleOrDefault throw, and the catch then
                        // returns 0.
                        return (double)(webProduct.PrdAnbarRelation?.SingleOrDefault(w => w.AnbarGuid == userInfo.DepotGuid)?.Amount ?? 0);
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, description: $" Connection is null:{wooInstance.connection == null}, Connection is Disposed:{wooInstance.connection.IsDisposed}.userAccInfo is null:{userInfo == null},Data:{Json.ToStringJson(userInfo)}");
                    // Returning 0 on failure means the caller sees no stock, not an error.
                    return 0;
                }
            }
        }

        private static async Task<Guid> GetProductGuidAsync(Product wooProduct, WooInstance instance, CancellationToken token)
        {
            var depid = instance.DepId;
            var line = 0;
            // These two checks sit outside the try, so a cancellation or an invalid depId reaches
            // the caller. Every later failure is logged and becomes Guid.Empty.
            token.ThrowIfCancellationRequested();
            if (depid <= 0)
                throw new ArgumentException($"depId({depid}) is not valid!");

            try
            {


                if (wooProduct == null)
                    return Guid.Empty;

                // A Guid stored in the product's metadata takes precedence over the mapping table.
                // It must exist in the accounting database, or the exception thrown below is
                // logged by this method's own catch and becomes Guid.Empty.
                var metaGuid = WooUtility.GetGuidFromMetaData(wooProduct);
                line = 5;

                if (metaGuid != Guid.Empty)
                {
                    line = 6;
                    var guidExists = (await instance.Dal.Product.GetAsync(depId: depid, metaGuid))?.Guid ?? Guid.Empty;
                    if (guidExists==metaGuid)
                       return metaGuid;
                    else
                            throw new Exception(
                                $"Meta Guid({metaGuid})\r\n" +
                                $"#depId_{depid}\r\n" +
                                $"Name:{wooProduct.name}\r\n" +
                                $"Sku:{wooProduct.sku}\r\n" +
                                $"does not exists on accounting database!");
                }

                line = 10;
                // Fallback used when there is no metadata Guid: the mapping row for this
                // WooCommerce id and department, with both cast to int.
                var existsOnMapping = instance.Dal.WooMapping.Get(WooEntityType.Product, entityId: (int)wooProduct.id, depId: (int)depid);
                if (existsOnMapping != null)
                {
                    line = 150;
                    var guidExists = (await instance.Dal.Product.GetAsync(depId: depid, existsOnMapping.Guid))?.Guid ?? Guid.Empty;
                    if (guidExists== existsOnMapping.Guid)
                    {
                        line=151;
                        return existsOnMapping.Guid;
                    }
                    else
                    {
        
                        line= 152;
                        throw new Exception(
                            $"Mapping Guid({existsOnMapping.Guid})\r\n" +
                            $"#DepId_{depid}\r\n" +
                            $"wpId:{existsOnMapping.Id}\r\n" +
                            $"does not exists on accounting database!\r\n" +
                            $"wpProduct:{Json.ToStringJson(wooProduct)}");
                    }
                }

                line = 20;
                // Neither source links the product. This returns the same Guid.Empty as a failure,
                // so callers cannot tell "not linked" from "lookup failed".
                return Guid.Empty;
            }
            catch (Exception ex)
            {
                // The line marker (5, 6, 10, 150–152 or 20) records the last step reached, which
                // tells the reader which lookup failed.
                Log.Error(ex, $"Line:{line}\r\n" +
                           $"#depId_{depid}\r\n" +
                           $"wooPrd:" + Json.ToStringJson(wooProduct));
                return Guid.Empty;
            }
        }

        private static List<WebProduct> GetPrdVariations(short depId, Guid guid)
        {
            using (var monitor = new JaegerMonitor("GetPrdVariations", filePath: null))
            {
                List<WebProduct> ret = null;
                try
                {
                    // Reads through the global data-access initializer, not a WooInstance. On an
                    // exception the error is logged and null is returned, not an empty list.
                    ret = Server.Core.Connection.Dal.Initializer.Dal.Product.GetVarations(depId: depId, guid);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }

        private static async Task<List<Variation>> GetVariationAsync(WooInstance wooInstance, int prdId, CancellationToken token)
        {
            List<Variation> ret = null;
            try
            {
                // On a cache miss, TryGetValue leaves ret null and the variations are fetched from
                // the API.
                if (!variationCache.TryGetValue($"{wooInstance.HostName}{prdId}", out ret))
                {
                    WooResult<List<Variation>> res = await wooInstance.Instance().Product_Variations_GetAll(wooInstance, prdId, token);
                    if (!res.HasError)
                    {
                        // A successful fetch with no value is cached as an empty list. A failed
                        // fetch caches nothing and returns null, so the next call tries again.
                        ret = res.value ?? new List<Variation>();
                        // If another thread added the key first, TryAdd does nothing and this call
                        // still returns its own freshly fetched list.
                        variationCache.TryAdd($"{wooInstance.HostName}{prdId}", ret);
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        private async static Task<ReturnedSaveFuncInfoWithValue<List<WooVariation>>> SaveVariationsAsync(WooInstance wooInstance, List<WooVariation> variations, int prdId, CancellationToken token)
        {
            // The result starts with an empty list. depId falls back to -1 when the connection is
            // missing and is used only in the log message.
            ReturnedSaveFuncInfoWithValue<List<WooVariation>> ret = new ReturnedSaveFuncInfoWithValue<List<WooVariation>>() { value = new List<WooVariation>() };
            int line = 0;
            short depId = wooInstance?.connection?.DepId ?? -1;
            try
            {

            }
            catch (Exception ex)
            {
                // The whole input list is logged as JSON, together with the line marker and
                // department.
                Log.Error(ex, "List. Line:{@line}, #DepId_{@depId}, Item:{@item}", line, depId, Json.ToStringJson(variations));
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        private static IEnumerable<ProductAttributeLine> CreateAttribLinesFromTecnicalInfo(WooInstance wooInstance, WebProduct prd, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor("CreateAttribLinesFromTecnicalInfo", filePath: null))
            {
                List<ProductAttributeLine> attributes = new List<ProductAttributeLine>();
                try
                {
                    ProductAttribute attribute = new ProductAttribute();
                    wooInstance.Instance().Attribute_GetAll(wooInstance, null, token);
                    return attributes;
                }
                catch (Exception ex)
                {
                    // The product is logged as JSON for diagnosis, and the attribute list gathered
                    // so far is returned, not an error.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, description: $"prd:{Json.ToStringJson(prd)}");
                    return attributes;
                }
            }
        }

    }
}
