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
        /// Keyed by the shop host name followed by the product id, so one static cache serves every
        /// shop. Entries are only added and never replaced or removed, so variations read once for
        /// a product stay cached for the life of the process.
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
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


       /// <summary>
       /// Returns the list unchanged when the user has access to every product group, when the list
       /// is null or empty, when the user has no group list, or when any error occurs.
       /// </summary>
       static async Task<IEnumerable<WebProduct>> ApplyAccessAsync(IEnumerable<WebProduct> lst, WooInstance wooInstance)
        {
            try
            {
               var user = await wooInstance.connection.GetUserAccInfoAsync();
                if (user.AllPrdAccess)
                    return lst;
                if (lst ==null || lst.Count()==0)
                    return lst;

                // Guid group access takes priority over numeric group ids; the id list is used
                // only when the guid list is missing or empty. The filter is lazy, so it runs each
                // time the result is enumerated.
                if (user.UserAccess?.PrdGroupListGuid?.Any()==true)
                    lst=lst.Where(e => user.UserAccess.PrdGroupListGuid.Any(e2 => e2.Equals(e.GuidGroup)));
                else if (user.UserAccess?.PrdGroupList?.Any() == true)
                    lst = lst.Where(e => user.UserAccess.PrdGroupList.Any(e2 => e2.Equals(e.IdGroup)));


                return lst;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return lst;
        }
        
        public static async Task SendPacketAsync(PacketParser.Packet packet, WooInstance wooInstance, CancellationToken cancelationToken)
        {
            try
            {
                var li = wooInstance.Connections.ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// A deletion is a save with shop access turned off, so each product goes through the
        /// duplicate-code path and is never registered on the shop.
        /// </summary>
        private async static Task<ReturnedSaveFuncInfo> DeleteAsync(IEnumerable<WebProduct> items, WooInstance wooInstance, int partitionId, CancellationToken token)
            => await SaveAsync(items, wooInstance, partitionId, token, false, 1);

        private async static Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<WebProduct> items, WooInstance wooInstance, int partitiionId, CancellationToken token, bool wpHasAccessToThisProduct, short paralelTasks = 1)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var results = new List<Product>();

                ret.AddReturnedValue(await wooInstance.connection.LogDatabaseCallerAsync(items, "Save", instance: wooInstance));
                if (ret.HasError)
                    return ret;

                if (items == null || !items.Any())
                    return ret.AddError(string.Format("لیست کالای جهت ارسال به ووکامرس دریافت نشده است", partitiionId), "SaveProducts", sqlCommand: Json.ToStringJson((object)new
                    {
                        wooInstance.connection.Account.DepId,
                        wooInstance.connection.Account.UserId
                    }));

                List<Task<ReturnedSaveFuncInfo>> lstTask = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (WebProduct prd in items)
                {
                    // Each product is cloned before saving because the per-product save writes
                    // back to it (group id, code). The caller's items are left as they were.
                    var prdClone = prd.Clone();

                    Task<ReturnedSaveFuncInfo> reset = SaveAsync(prdClone, wooInstance, token, "SaveProducts", wpHasAccessToThisProduct);
                    lstTask.Add(reset);
                }

                // Every per-product save is started at once and then waited on synchronously. The
                // paralelTasks argument does not limit how many run together.
                Task.WaitAll(lstTask.ToArray());

                // Results are checked in input order and the first error stops the loop. Saves
                // that finished later in the list are not reported.
                foreach (var item in lstTask)
                {
                    ret.AddReturnedValue(item.Result);
                    if (ret.HasError)
                        return ret;

                    var webPrd = item.Result.value as WebProduct;
                    if (webPrd?.Variation == true)
                    {
                        var retGetPrdVariation = GetPrdVariations(depId: (short)wooInstance.DepId, guid: webPrd.Guid);

                            ret.AddReturnedValue(await wooInstance.connection.LogDatabaseCallerAsync(new { webPrd, wooInstance.Connections, variations = retGetPrdVariation }, "Save", instance: wooInstance));
                        if (ret.HasError)
                            return ret;

                    }
                }

                ret.AddReturnedValue(await wooInstance.connection.LogDatabaseCallerAsync(items, "SaveEnd", instance: wooInstance));
                if (ret.HasError)
                    return ret;

                ret.AddReturnedValue(await wooInstance.connection.LogDatabaseCallerAsync(new { wooInstance.connection.Account.DepId, results = results.Count }, "SaveEnd", instance: wooInstance));
                if (ret.HasError)
                    return ret;

            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


       /// <summary>
       /// Builds one unit option per sales unit: the main unit with quantity 1, then units 2 to 4
       /// with their own quantities when set. The main unit must exist in the department's unit
       /// list, or First throws.
       /// </summary>
       private async static Task<ReturnedSaveFuncInfoWithValue<List<WooPrdVahedModel>>> CreateVahedsAsync(WooInstance wooInstance, WebProduct prd, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor("CreateVahedsAsync", filePath: null))
            {

                ReturnedSaveFuncInfoWithValue<List<WooPrdVahedModel>> ret = new ReturnedSaveFuncInfoWithValue<List<WooPrdVahedModel>>();
                try
                {
                    ret.value = new List<WooPrdVahedModel>();


                    // The 50-year minimum date loads effectively every unit of the department.
                    var vaheds = wooInstance.Dal.ProductVahed.GetAll(depId: wooInstance.DepId, minDate: DateTime.Now.AddYears(-50), token);
                    if (vaheds == null || !vaheds.Any())
                        return ret.AddError("units not saved");

                    // Every option shares the same attribute name, so the shop sees all units as
                    // values of a single attribute.
                    ret.value.Add(new WooPrdVahedModel { Name = "واحد", Guid = prd.GuidVahed, Option = vaheds.First(w => w.Guid == prd.GuidVahed).Name, Quantity = 1 });

                    if ((vaheds == null || !vaheds.Any()) && prd.V2Guid != null)
                        return ret.AddError("units not saved");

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
                        foreach (var vahed in ret.value)
                        {
                            // Each option then reads its unit again one at a time to fill in
                            // VahedName.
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
        /// Attributes are built from the sales units only when the product has variations. The
        /// cached variations are then saved whether or not attributes were built.
        /// </summary>
        private async static Task<ReturnedSaveFuncInfo> SaveVariationAsync(WooInstance wooInstance, WebProduct prd, Product wooPrd, WooSyncProductSettings sett, double amount, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var variation = await GetVariationAsync(wooInstance, (int)wooPrd.id.Value, token);
                List<VariationAttribute> attributes = null;
                if (prd.Variation == true)
                {

                    var sb = new StringBuilder();
                    if (prd.Variation == true)
                        sb.AppendLine("ایجاد بروز رسانی محصولات شامل واریشن");

                    attributes = new List<VariationAttribute>();
                    var caccAttrbut = await CreateVahedsAsync(wooInstance, prd, token);
                    if (caccAttrbut.HasError)
                        return ret.AddReturnedValue(caccAttrbut);

                    if (caccAttrbut.value != null)
                    {
                        var li = caccAttrbut.value?.Select(w => new VariationAttribute { name = w.Name, option = w.Option })?.ToArray();
                        if (li != null)
                            attributes.AddRange(li);
                    }

                    if (prd.HasProductAttribute == true)
                    {

                    }
                }

                // A failed variation read leaves variation null, so null is passed on as the list
                // to save.
                var retSave = await SaveVariationsAsync(wooInstance, variation?.OfType<WooVariation>().ToList(), (int)wooPrd.id, token);
                if (retSave.HasError)
                    return ret.AddReturnedValue(retSave);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Works out the stock amount to send. With access to all warehouses this is the sum over
        /// every warehouse relation. Otherwise it is the amount in the user's one warehouse, or 0
        /// when there is no such relation. A disposed connection, a cancelled token or any error
        /// also gives 0.
        /// </summary>
        private static async Task<double> CalcAmountAsync(StringBuilder sb, WooInstance wooInstance, WebProduct webProduct, CancellationToken token)
        {
            using (var monitor = new JaegerMonitor("CalcAmountAsync", filePath: null))
            {
                IUserAcc userInfo = null;
                try
                {
                    userInfo = await wooInstance.connection.GetUserAccInfoAsync();
                    if ((wooInstance?.connection?.IsDisposed ?? true) || token.IsCancellationRequested)
                        return 0;

                    if (userInfo.AllDepotsAccess)
                    {
                        sb.AppendLine("دسترسی به کلیه انبارها دارد.");
                        // For example, relations holding 3 and 5 give 8, and a product with no
                        // relations gives 0.
                        return (double)(webProduct.PrdAnbarRelation?.Sum(s => s.Amount) ?? 0);
                    }
                    else
                    {
                        sb.AppendLine($"درسترسی فقط به انبار ({userInfo.DepotGuid})");
                        // SingleOrDefault throws when two relations name the same warehouse. The
                        // catch then turns that into a stock of 0.
                        return webProduct.PrdAnbarRelation?.SingleOrDefault(w => w.AnbarGuid == userInfo.DepotGuid)?.Amount ?? 0;
                    }
                }
                catch (Exception ex)
                {
                    // This line reads connection.IsDisposed directly, so a null connection makes
                    // it throw again from inside the catch.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, data: $" Connection is null:{wooInstance.connection == null}, Connection is Disposed:{wooInstance.connection.IsDisposed}.userAccInfo is null:{userInfo == null},Data:{Json.ToStringJson(userInfo)}");
                    return 0;
                }
            }
        }

        /// <summary>
        /// Saves one product: it reads the default settings, works out stock, maps the product to
        /// the shop shape, and then either resolves the group and registers the product or fixes a
        /// duplicate code. Variations are saved after that when the product has them.
        /// </summary>
        private async static Task<ReturnedSaveFuncInfo> SaveAsync(WebProduct prd, WooInstance wooInstance, CancellationToken token, string callerFunction, bool wpHasAccessToThisProduct)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            StringBuilder sb = new StringBuilder();
            try
            {
                sb.AppendLine("شروع عملیات درج کالا در ساوو");

                ret.AddReturnedValueLavel("", isFirstToEnd: true);
                var sett = wooInstance?.connection?.DA?.WooProductSettings?.Default();
                ret.AddReturnedValueLavel("2", isFirstToEnd: true);
                sb.AppendLine("خواندن اطلاعات تنظیمات محصولات ساوو در شرکت");

                var amount = await CalcAmountAsync(sb, wooInstance, prd, token);

                // Stock has to be known before mapping because the amount is passed into the
                // mapped shop product.
                var mapToWoo = wooInstance.connection.DA.WooProduct_Map(prd, amount, wooInstance.DepId, sett);
                if (mapToWoo.HasError)
                    return ret.AddReturnedValue(mapToWoo);

                var wooPrd = mapToWoo.value;
                if (wpHasAccessToThisProduct)
                {
                    sb.AppendLine("کالا دارای دسترسی به ووکامرس می باشد");

                    var retGroupId = await GetWpGroupIdAsync(wooInstance, wooPrd, prd, token, sb, wpHasAccessToThisProduct, sett);
                    if (retGroupId.HasError)
                        return ret.AddReturnedValue(retGroupId);

                    // A group id that was found is written back onto the product, so later steps
                    // and the returned value carry it.
                    if (retGroupId.value != null)
                        prd.GroupWebsiteID = Convert.ToInt32(retGroupId.value);

                    VariableCache.ProductRegisterCount++;

                    var retProductRegister = await WooProductRegisterAsync(wooInstance, prd, token, sb, wooPrd, callerFunction);
                    if (retProductRegister.HasError)
                        return ret.AddReturnedValue(retProductRegister);

                    if (retProductRegister.value != null)
                        wooPrd = retProductRegister.value;
                }
                else
                {
                    sb.AppendLine("کالا دسترسی به ووکامرس را ندارد");

                    var retFix = await FixPrdSkuAsync(sb, prd, wooInstance, token);
                    if (retFix.HasError)
                        return ret.AddReturnedValue(retFix);
                }

                if (prd.Variation == true)
                {
                    sb.AppendLine("کالا دارای محصولات متغیر می باشد");

                    var retSaveVariation = await SaveVariationAsync(wooInstance, prd, wooPrd, sett, amount, token);
                    if (retSaveVariation.HasError)
                        return ret.AddReturnedValue(retSaveVariation);
                }

                ret.value = prd;

                return ret;
            }
            catch (Exception ex)
            {
                return ret.AddError(ex.Message);
            }
        }

        /// <summary>
        /// Resolves the shop category for a product. It creates and stores a new category when none
        /// is found by group name and the settings allow it. Otherwise it uses the product's own
        /// website group id, or falls back to the group found by name.
        /// </summary>
        private async static Task<ReturnedSaveFuncInfo> GetWpGroupIdAsync(WooInstance wooInstance, Product wooPrd, WebProduct prd, CancellationToken token, StringBuilder sb, bool wpHasAccessToThisProduct, WooSyncProductSettings setting)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // The line numbers only mark how far the method got. They are written into the error
            // message when an exception is caught.
            int line = 0;
            try
            {
                // The lookup by name runs only when shop access is on and no website group id is
                // set yet. In every other case productCatGroup stays null, so the create branch
                // can be taken whenever CreateGroupIfNotExists is true.
                var productCatGroup = (wpHasAccessToThisProduct && prd.GroupWebsiteID == null) ? wooInstance.connection.DA.ProductCatGroup.GetByName(wooInstance.DepId, prd.GroupName) : null;
                line = 110;
                // Calling .Value on a null CreateGroupIfNotExists throws. The catch reports that
                // under the last line marker.
                if (productCatGroup == null && setting.CreateGroupIfNotExists.Value)
                {
                    line = 120;
                    var newP = Product.Create(prd);
                    ret.AddReturnedValueLavel("16", isFirstToEnd: true);
                    var retSaveWaGroup = await SaveWooCategoryGroupAsync(wooInstance, newP, 0, token);
                    line = 130;
                    if (retSaveWaGroup.HasError)
                        return ret.AddReturnedValue(retSaveWaGroup);

                    // A missing category result leaves the group id null rather than 0.
                    prd.GroupWebsiteID = retSaveWaGroup.value == null ? default(int?) : Convert.ToInt32(retSaveWaGroup.value.id);
                    line = 140;
                    var retSaveGroup = wooInstance.connection.DA.ProductCatGroup.Save((PacketParser.Entities.WordPress.WooGroup)retSaveWaGroup.value);
                    if (retSaveGroup.HasError)
                        return ret.AddReturnedValue(retSaveGroup);
                }
                else if (prd.GroupWebsiteID != null)
                {
                    line = 20;
                    ret.value = applyProductGroupId(wooPrd, prd);
                }
                else
                {
                    line = 30;
                    ret.value = GetProductGroupId(wooPrd, prd?.GroupWebsiteID);

                    if (prd.GroupWebsiteID != null)
                    {
                        line = 40;
                        ret.value = applyProductGroupId(wooPrd, prd);
                    }
                    else if (productCatGroup != null)
                    {
                        line = 50;
                        ret.value = applyProductGroupId(wooPrd, productCatGroup);

                        sb.AppendLine(@$"نمایش دسته بندی در سرور ساوو");
                    }
                    wooPrd.price = prd.PriceAfterDiscount;

                    // When no id was found, Convert.ToInt32 of a null value gives 0, so the group
                    // id becomes 0.
                    prd.GroupWebsiteID = Convert.ToInt32(ret.value);
                }

                return ret;
            }
            catch (Exception ex)
            {
                return ret.AddError($"Line#{line}", ex);
            }
        }

        /// <summary>
        /// Runs when the product has no shop access. If the shop already has this code, the product
        /// is marked as modified. If another product holds the code, an underscore is appended to
        /// it.
        /// </summary>
        private async static Task<ReturnedSaveFuncInfo> FixPrdSkuAsync(StringBuilder sb, WebProduct prd, WooInstance wooInstance, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var retExistsSku = await GetProductSkuAsync(wooInstance, prd, token);
            if (retExistsSku.HasError)
                return ret.AddReturnedValue(retExistsSku);

            if (retExistsSku.value != null)
            {
                sb.AppendLine(@$"به روز رسانی کد در ساوو: {retExistsSku.value}  -> {prd.Code}");

                VariableCache.ProductModifiedCount++;
                var retModifi = await wooInstance.connection.SaveProductModifiedAsync(token, 0, new[] { prd.Guid });
                if (!retModifi.result)
                    return ret.AddError(retModifi.error);
            }

            var retExsistsSku2 = await CheckIfSkuExists(wooInstance, prd, token);
            if (retExsistsSku2.HasError)
                return ret.AddReturnedValue(retExsistsSku2);

            var productSku = retExsistsSku2.value;
            if (productSku != 0)
            {
                sb.AppendLine(@$"گذاردن کد ساوو به صورت تکراری");
                // For example, if the existing code is 1234, the product's code becomes "1234_".
                prd.Code = productSku + "_";
            }

            return ret;
        }

        /// <summary>
        /// Finds the accounting guid for a shop product. The guid in the product's metadata is
        /// tried first, then the stored mapping by shop id. Each is used only if the accounting
        /// database still has that product. On any failure the error is logged and Guid.Empty is
        /// returned.
        /// </summary>
        private static async Task<Guid> GetProductGuidAsync(Product wooProduct, WooInstance instance, CancellationToken token)
        {
            var depid = instance.DepId;
            var line = 0;
            token.ThrowIfCancellationRequested();
            // An invalid department throws before the try block, so the caller sees this
            // exception. Later errors are only logged.
            if (depid <= 0)
                throw new ArgumentException($"depId({depid}) is not valid!");

            try
            {


                if (wooProduct == null)
                    return Guid.Empty;

                var metaGuid = WooUtility.GetGuidFromMetaData(wooProduct);
                line = 5;

                if (metaGuid != Guid.Empty)
                {
                    line = 6;
                    var guidExists = (await instance.Dal.Product.GetAsync(depId: depid, metaGuid))?.Guid ?? Guid.Empty;
                    // A metadata guid with no matching accounting product is treated as an error.
                    // The method does not fall through to the mapping lookup.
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
                var existsOnMapping = instance.Dal.WooMapping.Get(WooEntityType.Product, wId: (int)wooProduct.id, depId: (int)depid);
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
                return Guid.Empty;
            }
            catch (Exception ex)
            {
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
                    ret = Initializer.Dal.Product.GetVarations(depId: depId, guid);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return ret;
            }
        }

        private async static Task<ReturnedSaveFuncInfo> SetPriceAsync(WebProduct prd, WooInstance wooInstance, Product wooPrd, WooSyncProductSettings sett, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                return ret;
            }
            catch (Exception ex)
            {
                return ret.AddError(ex.Message);
            }
        }

        private static async Task<List<Variation>> GetVariationAsync(WooInstance wooInstance, int prdId, CancellationToken token)
        {
            List<Variation> ret = null;
            try
            {
                // The key is the host name and product id joined with no separator, so a host
                // ending in a digit can produce the same key as another host with a different id.
                // A failed shop call adds nothing, which lets the next call try again, and in that
                // case null is returned.
                if (!variationCache.TryGetValue($"{wooInstance.HostName}{prdId}", out ret))
                {
                    WooResult<List<Variation>> res = await wooInstance.Instance().Product_Variations_GetAll(wooInstance, prdId, token);
                    if (!res.HasError)
                    {
                        // A successful call that returns no list is cached as an empty list, so
                        // later calls find an entry and skip the shop.
                        ret = res.value ?? new List<Variation>();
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
            ReturnedSaveFuncInfoWithValue<List<WooVariation>> ret = new ReturnedSaveFuncInfoWithValue<List<WooVariation>>() { value = new List<WooVariation>() };
            int line = 0;
            short depId = wooInstance?.connection?.DepId ?? -1;
            try
            {

            }
            catch (Exception ex)
            {
                Log.Error(ex, "List. Line:{@line}, #DepId_{@depId}, Item:{@item}", line, depId, Json.ToStringJson(variations));
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Creates or updates a single variation. For a product with variations, an existing one is
        /// matched by the sku of the new variation. For other products, an update happens only when
        /// the shop already holds the product's search code. Errors come back as JSON that carries
        /// the line marker.
        /// </summary>
        private async static Task<ReturnedSaveFuncInfoWithValue<WooVariation>> CreateVariationAsync(WooInstance wooInstance, int prdId, WebProduct prd, float vahedQt, Guid? vahedGuid, WooSyncProductSettings sett, List<VariationAttribute> attributes, double amount, CancellationToken token)
        {
            var line = 0;
            try
            {
                ReturnedSaveFuncInfoWithValue<WooVariation> ret = new ReturnedSaveFuncInfoWithValue<WooVariation>();
                WooVariation variation = null;
                if (prd.Variation == true)
                {
                    var newWooVariation = Variation.CreateOrEdit(prd, amount, attributes, $"({prd.GuidVahed},{vahedGuid},1;{prd.V2Guid},{vahedGuid})");
                    if (sett.ChangeNameWithVahedName.Value == true)
                        newWooVariation.name = prd.Name + " مشخصات واحد " + vahedQt;
                    line = 10;

                    // Stock is the unit quantity only when stock is tracked or sale without stock
                    // is allowed, otherwise 0. For example, a unit quantity of 12.7 gives 13.
                    newWooVariation.stock_quantity = prd.Stock || prd.SaleWhenNoExists ? Convert.ToInt32(vahedQt) : 0;
                    line = 20;
                    var gettedVariation = await wooInstance.Instance().Product_Variations_GetAll(wooInstance, (int)prdId, token);
                    line = 30;
                    if (gettedVariation?.value != null && gettedVariation.value.Any(f => f.sku == newWooVariation.sku))
                        variation = await wooInstance.Instance().Product_Variations_Update(wooInstance, (int)prdId, newWooVariation, token);
                    else
                        variation = await wooInstance.Instance().Product_Variations_Create(wooInstance, (int)prdId, newWooVariation, token);
                    line = 40;
                    if (variation == null || variation?.id == null || variation?.id <= 0)
                        throw new Exception("اطلاعات واریشن که برگ دانسته شده، ایجاد نشده است" + Json.ToStringJson(variation));
                    line = 50;
                    // Copies the shop's attribute ids onto the caller's attribute list by matching
                    // option text, so later calls can refer to the same attributes by id.
                    foreach (VariationAttribute att in variation.attributes)
                        attributes.Where(f => f.option == att.option).ToList().ForEach(s => s.id = att.id);

                    ret.value = variation;
                }
                else
                {
                    var gettedVariation = await wooInstance.Instance().Product_Variations_GetAll(wooInstance, (int)prdId, token);
                    if (gettedVariation?.value != null && gettedVariation.value.Any(f => f.sku == prd.SearchCode))
                    {
                        variation = Variation.CreateOrEdit(prd, amount, attributes);
                        variation = await wooInstance.Instance().Product_Variations_Update(wooInstance, (int)prdId, variation, token);
                        if (variation == null || variation?.id == null || variation?.id <= 0)
                            throw new Exception("اطلاعات واریشن که برگ دانسته شده، ایجاد نشده است" + Json.ToStringJson(variation));
                    }
                    line = 60;
                    ret.value = variation;
                    return ret;
                }
                return ret;
            }
            catch (Exception ex)
            {

                return new ReturnedSaveFuncInfoWithValue<WooVariation>().AddError(Json.ToStringJson(new { line, error = ex.Message }));

            }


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
                    WebErrorLog.ErrorLogInstance.StartLog(ex, data: $"prd:{Json.ToStringJson(prd)}");
                    return attributes;
                }
            }
        }

    }
}
