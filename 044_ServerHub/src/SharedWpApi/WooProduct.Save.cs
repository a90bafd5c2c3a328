/*
 * Pushes one accounting product to a WooCommerce store, either updating the product it is mapped
 * to or adding a new one, and records the result in the WooMapping table. SaveAsync checks the
 * name and SKU and swaps a child product for its master. It then computes the stock amount and
 * lets WooProductSyncProcess compare the selected fields against the CRC stored in the mapping
 * row; if nothing changed, the product is skipped. It then loads or links the remote product and
 * fills its fields. Multi-unit or attributed products become variable products with variations,
 * and a picture is attached when its file CRC differs from the stored one. Skips, warnings and
 * errors are gathered in a ReturnedSaveFuncInfo and a trace StringBuilder, which the finally block
 * posts as a Telegram message on every exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Force.Crc32;
using Newtonsoft.Json;
using Nito.AsyncEx;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using SharedWpApi.ChangeProcess;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v3;
using Log = Serilog.Log;
using Product = WooCommerceNET.WooCommerce.v3.Product;
using Task = System.Threading.Tasks.Task;

namespace SharedWpApi
{
    public partial class WooProduct
    {
        
        /// <summary>
        /// Most failures inside the try come back as entries in the returned rfi rather than as
        /// exceptions; OperationCanceledException is rethrown, and a null prd throws before the
        /// try. wpHasAccessToThisProduct decides whether a product missing from WordPress may be
        /// created, and callerFunction is only copied into the process tag passed to ProccessAsync.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(WebProduct prd, WooInstance wooInstance, CancellationToken token,string callerFunction,bool wpHasAccessToThisProduct)
        {
            // Progress marker set before risky steps so the outer catch and the picture catch can
            // log where the failure happened; the values are labels, not a sequence.
            var lineOnSave = 0;
            var sw = Stopwatch.StartNew();
            // Captured before prd can be replaced by its master, then compared with prd.Guid after
            // Product_Add; a mismatch throws, but only after the mapping row has been saved.
            var oldGuid = prd.Guid;
            // Disposed when the method exits, through the using declaration.
            using var dJ = new JaegerMonitor();
            #region carefully changable
            var rfi = new ReturnedSaveFuncInfo();
            var amount = 0d;
            decimal currentPrice=0,  specialPrice=0;
            // -1 when there is no instance; this value is used in log tags and in the DAL calls of
            // the restored-database branch.
            var depId = wooInstance?.DepId ?? -1;
            #endregion
            var callingmethod = "";
            var sb = new StringBuilder();
            Product wooPrd = null;
            if (prd == null)
            {
                throw new NullReferenceException("prd is null");
            }

            try
            {
                // A name that WordPressFixSlugOrSku reduces to empty is treated as a user data
                // problem: it adds a warning, not an error, and tags the trace with SkipReason, so
                // the finally block reports Skipped.
                if (string.IsNullOrEmpty(prd?.Name?.WordPressFixSlugOrSku()))
                {
                    var msg = "⚠️⚠️⚠️⚠️⚠️⚠️⚠️⚠️⚠️\r\n" +
                              "همکار گرامی دقت داشته باشید که این یک خطا نیست و مشکلی هم در سیستم مشترک بوجود نمی آورد " +
                              "ولیکن بهتر است مشتری را راهنمایی کنید تا این مشکل ورودی داده را رفع کن." +
                              "⚠️⚠️⚠️⚠️⚠️⚠️⚠️⚠️⚠️\r\n" +
                              "ارسال کالا به ورد پرس انجام نشد به علت نقص اطلاعات ورودی کاربر در نرم افزار حسابداری".FixForTelegram("_")
                              + "\r\n" +
                              $"\r\nدپاتمان ({wooInstance.DepId})\r\n" + "کالا:" + prd.Name + "\r\nکد:" + prd.IdProduct + "\r\n" +
                              $"وضعیت کالا:{prd.Status}\r\n" +
                              Json.ToStringJson(prd);
                    sb.AppendLine("#SkipReason:invalid_name_or_sku");
                    rfi.AddWarning(msg, "", "SaveAsync");
                    return rfi;
                }

                // The returned user record supplies WordPressSyncSettings.Product, and its
                // Description and Type are rewritten if a restored WordPress database is detected
                // further down.
                var wpWooSync = await wooInstance.connection.GetUserAsync();
                
                sb.AppendLine("WooProduct.SaveSingle started ...");
                // Errors from FixPrdSkuAsync are merged into rfi, and throwExceptionIfError turns
                // them into an exception that the outer catch records.
                var prdNameOrSkuResult = await FixPrdSkuAsync(sb, prd, wooInstance, token);
                rfi.AddReturnedValue(prdNameOrSkuResult,
                    memberName: "SaveAsync");
                prdNameOrSkuResult = null;
                rfi.throwExceptionIfError();
                // The name is the fallback code, so the exception below is reached only when both
                // IdProduct and Name are empty.
                if (string.IsNullOrEmpty(prd.IdProduct))
                    prd.IdProduct = prd.Name;
                if (string.IsNullOrEmpty(prd.IdProduct))
                    throw new Exception(
                        $"بنده خدا کالایی که داره میاد کد نداره از نام اش به جای کد استفاده کردیم ولیکن ظاهرا نام هم نداره!\r\n" +
                        $"WebProduct:{prd?.ToString(false) ?? "PrdIs null!!"}");

                if (wooInstance.connection == null || wooInstance.connection.IsDisposed)
                {
                    sb.AppendLine("#SkipReason:connection_null_or_disposed");
                    return rfi;
                }

                // A product with a MasterGuid is saved as its master: prd is reloaded from the
                // DAL. Every later Guid lookup, mapping write and meta stamp therefore uses the
                // master's Guid.
                if (prd.MasterGuid != null)
                {
                    prd = (WebProduct)await wooInstance.Dal.Product.GetAsync(wooInstance.DepId, prd.MasterGuid.Value);
                }

                if (prd == null)
                {
                    sb.AppendLine("#SkipReason:master_not_saved");
                    rfi.AddError("master not saved");
                    return rfi;
                }

                // Stays 0 unless a picture file is hashed below, and 0 is what gets stored as the
                // mapping Crc. A stored 0 makes the next run treat the picture as changed.
                var crcSync = 0L;
                token.ThrowIfCancellationRequested();
                // The mapping row is null for a product that was never synced; its Id is the
                // WooCommerce product id, and CrcProcessFields and Crc hold the previous field and
                // picture hashes.
                var res = wooInstance.Dal.WooMapping.Get(WooEntityType.Product, prd.Guid, wooInstance.DepId);
                var syncSettings = wpWooSync.WordPressSyncSettings.Product;
                // Stock quantity; it is given to the process manager and also divided per unit for
                // variation stock.
                amount = await CalcAmountAsync(sb, wooInstance, prd, token);
                // The process manager hashes the fields chosen by the product sync settings and
                // compares them with the stored CrcProcessFields and Crc; its CrcFields is written
                // back to the mapping after a successful add or update.
                var processManager = new WooProductSyncProcess(prd, wpWooSync.WordPressSyncSettings.Product,
                    amount, wpHasAccessToThisProduct, res?.CrcProcessFields ?? 0, res?.Crc ?? 0);
                if (!processManager.HasChanges)
                {
                    sb.AppendLine(PacketParser.Text.FixForTelegram("عدم ارسال کالا به ورد پرس ", "_"));
                    sb.AppendLine("علت عدم ارسال: تغییری در فیلدهایی که باید ارسال شود لحاظ نگردیده\r\n" +
                                  "👆👆👆👆👆👆👆👆👆👆".FixForTelegram("_"));
                    // The trace keeps both the stored and the new field CRC, so a skipped product
                    // can be checked without rerunning the comparison.
                    sb.AppendLine($"#SkipReason:no_changes_HasChanges=false_MappingId:{res?.Id ?? 0}_Crc:{res?.CrcProcessFields ?? 0}_NewCrc:{processManager.CrcFields}");
                    
                    return rfi;
                }


                WooCommerceNET.WooCommerce.v3.Product wooProduct = null;
                if (wooInstance?.Instance() == null)
                    throw new NullReferenceException("wooInstance?.Instance() == null");
                // Mapped path: the product is read from WordPress by the id stored in the mapping.
                if (res?.Id>0)
                {
                    callingmethod += "(res?.Id ?? 0) > 0";
                    lineOnSave = 1502;
                    sb.AppendLine($"LineOnSaveSingle:{lineOnSave}//کالا در جدول مپینگ موجود است");
                    var resultRead = await wooInstance.Instance().Product_Get(sb, wooInstance, res.Id, token);
                    rfi.AddReturnedValue(resultRead,
                        memberName: "SaveAsync");
                    if (rfi.HasError) return rfi;
                    // The remote product carries a guid meta pointing at a different accounting
                    // product. This branch treats the mismatch as a restored WordPress database:
                    // it prepends a notice to the user Description and disposes the connection. It
                    // then sets the user Type to Unknown and saves the user. The final throw lands
                    // in the outer catch, so the caller gets an error result.
                    if (resultRead.value != null &&
                        resultRead.value.GetGuidFromMetaData() != Guid.Empty &&
                        resultRead.value.GetGuidFromMetaData() != prd.Guid)
                    {
                        var depLine = $"#DepId_{depId}\r\n";
                        var guidLine = $"PrdGuid:{prd.Guid}=>{prd.Name}\r\n";
                        var mapLine = $"has been maped to id({res.Id}) on wordPress.\r\n";
                        var wpLine = $"WordPress product name:{resultRead.value.name} - Sku:{resultRead.value.sku} - Id:{resultRead.value.id}\r\n";
                        var metaLine = $"MetaGuid:{resultRead.value.GetGuidFromMetaData()}\r\n";
                        var wrongPrd = await wooInstance.Dal.Product.GetAsync(depId, resultRead.value.GetGuidFromMetaData());
                        var report =
                            "⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️\r\n" +
                            "⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️\r\n" +
                            "⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️\r\n" +
                            "⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️⛔️\r\n" +
                            depLine + guidLine + mapLine + wpLine +
                            "کالای حسابداری به کالایی در ووکامرس مپ شده که در متای این کالا شناسه کالای دیگری در حسابداری قرار گرفته است.\r\n" +
                            metaLine +
                            $"کالای متناظر با شناسه درج شده در متا: {wrongPrd?.Name}";
                        var msg = $"❌❌در تاریخ({PacketParser.Calendar.MiladiToCalture(DateTime.Now)} {DateTime.Now:t}) سایت وردپرس به علت تشخیص در بازگردانی شدن دیتابیس بصورت اتوماتیک غیر فعال شد.\r\n"
                                  + report;

                        if (string.IsNullOrEmpty(wpWooSync.Description))
                            wpWooSync.Description = msg;
                        else
                            wpWooSync.Description = msg + "\r\n" + wpWooSync.Description;
                        // The connection is disposed with the report before the user is saved, so
                        // later IsDisposed checks on this instance see it closed.
                        wooInstance.connection.Dispose(report);
                        await Task.Delay(1000);
                        wpWooSync.Type = ENSource.Unknown;
                        await Server.Core.Connection.Dal.Initializer.Dal.User.SaveAsync(depId, wpWooSync,
                            "Detect wp database has been restored.");
                        
                        throw new Exception(report);
                    }

                    wooPrd = resultRead.value;
                    lineOnSave = 1503;

                    // A null read result also counts as an error here, because HasError falls back
                    // to true.
                    if (resultRead?.HasError ?? true)
                        throw new Exception(
                            $"Error on get prd({res.Id})\r\n" +
                            $"#depId_{depId}\r\n" +
                            "❌Error:" + resultRead?.ErrorMessage);
                    // The mapped id no longer exists on WordPress. The product is read once more,
                    // a warning is logged, and the mapping row is deleted. res is then cleared so
                    // later steps treat the product as unmapped, and it can be found by lookup or
                    // added as new.
                    if (resultRead?.value == null)
                    {
                        resultRead =
                            await wooInstance.Instance().Product_Get(sb, wooInstance, res.Id, token);
                        rfi.AddReturnedValue(resultRead,
                            memberName: "SaveAsync");
                        if (rfi.HasError) return rfi;
                        token.ThrowIfCancellationRequested();
                        Log.Warning("prd1 == null\r\n" +
                                    $"یک کالا در جدول مپینگ وجود دارد که در دیتابیس ورد پرس مشتری پیدا اش نمیکنم\r\n" +
                                    $"این خطا باید به این علت بوجود آمده باشد که داده ها بصورت دستی از ورد پرس مشتری حذف شده باشد‼️‼️نیاز به بررسی دقیق توسط پشتبان هست که در صورت تایید این موضوع کد نویسی های مربوطه انجام شود\r\n" +
                                    $"Guid:{prd.Guid}\r\n" +
                                    $"Name:{prd.Name}\r\n" +
                                    $"#depId_instance_{wooInstance.DepId}\r\n" +
                                    $"#depId_{depId}\r\n" +
                                    $"mappingId:{res.Id}\r\n" +
                                    $"MappingGuid:{res.Guid}\r\n" +
                                    $"MasterPrdGuiud:{prd.MasterGuid}");
                        var deleteResult = await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.Product,
                            wooInstance.DepId, prd.Guid);
                        rfi.AddReturnedValue(deleteResult,
                            memberName: "SaveAsync");

                        deleteResult = null;
                        res = null;
                        rfi.throwExceptionIfError();
                    }

                    lineOnSave = 1504;
                    // Null when the second read also found nothing, which sends control to the
                    // lookup below.
                    wooProduct = resultRead.value;
                    resultRead = null;
                }

                // No usable mapping: LinkExistsAccountingProduct_ToWp looks for an existing
                // WordPress product for this accounting product, and a null value means none was
                // found.
                if (wooProduct == null)
                {
                    var findByIdResult =
                        await WooPendingRequests.LinkExistsAccountingProduct_ToWp(sb, prd, wooInstance, token);
                    rfi.AddReturnedValue(findByIdResult,
                        memberName: "SaveAsync");
                    if (rfi.HasError) return rfi;
                    wooProduct = findByIdResult.value;
                    findByIdResult = null;
                }

                sb.AppendLine("#ProductType: " + (wooProduct?.type ?? "Null!"));
                // A product absent from WordPress is created only when access is granted and
                // prd.Status is true; otherwise the save is skipped with a reason tag.
                if (wooProduct==null && !wpHasAccessToThisProduct)
                {
                    sb.AppendLine("#SkipReason:no_wp_product_and_no_access");
                    return rfi;
                }
                if (wooProduct==null && !prd.Status)
                {
                    sb.AppendLine("#SkipReason:no_wp_product_and_prd_inactive");
                    return rfi;
                }

                if (wooProduct == null)
                {
                    callingmethod += "wooPrd == null";
                    if (token.IsCancellationRequested)
                        return rfi.AddErrorTokenIsCancelled();
                    if (string.IsNullOrEmpty(prd?.Name))
                        throw new NullReferenceException("prd?.name is null or empty!");
                    // A non-positive DepId ends the save with the same cancellation-style error as
                    // a cancelled token.
                    if (token.IsCancellationRequested || (wooInstance?.DepId ?? -1) <= 0)
                        return rfi.AddErrorTokenIsCancelled();
                    // A null id marks the product as new, which later selects Product_Add instead
                    // of Product_Update.
                    wooProduct = new Product { id = null };
                    // Here ProccessAsync fills the new wooProduct in place and its returned value
                    // is not used, whereas the else branch replaces wooProduct with the returned
                    // value.
                    var wooResult = await processManager.ProccessAsync(sb, wooInstance, wooProduct, prd, res?.CrcProcessFields ?? 0,
                        res?.Crc ?? 0,
                        $"WooProductSaveAsync=>({callerFunction})",wpHasAccessToThisProduct,token);
                    wooResult.throwExceptionIfError();
                    rfi.AddReturnedValue(wooResult, memberName: "SaveAsync");
                    // The accounting Guid is stamped into meta_data; the mapped-read branch
                    // compares this meta against prd.Guid.
                    wooProduct.meta_data =
                        sb.FilleGuidMetaData<WooCommerceNET.WooCommerce.v2.ProductMeta>(wooProduct.meta_data, prd.Guid);
                }
                else
                {
                    callingmethod += "else...";
                    var wooResult = await processManager.ProccessAsync(sb, wooInstance, wooProduct, prd, res?.CrcProcessFields ?? 0,
                        res?.Crc ?? 0,
                        $"WooProductSaveAsync=>({callerFunction})",wpHasAccessToThisProduct,token);
                    rfi.AddReturnedValue(wooResult, memberName: "SaveAsync");
                    rfi.throwExceptionIfError();
                    wooProduct = wooResult.value;
                    wooProduct.meta_data =
                        sb.FilleGuidMetaData<WooCommerceNET.WooCommerce.v2.ProductMeta>(wooProduct.meta_data, prd.Guid);
                }

                // Units of the product; with ChangeVahed on and more than one unit, the product
                // becomes variable, with one variation per unit.
                var Vahed = await CreateVahedsAsync(wooInstance, prd, token);
                if (syncSettings.ChangeVahed && Vahed.value?.Count > 1)
                {
                    sb.AppendLine("Vahes:" + Json.ToStringJson(Vahed));
                    var attrName = "واحد";
                    sb.AppendLine(
                        $"نوع کالا از {wooProduct.type} به  variable تغییر پیدا کرد به علت اینکه کالا چند واحدی است.");
                    wooProduct.type = "variable";
                    // The unit attribute is found by name, and First() throws when the list is
                    // empty, which ends the save in the outer catch.
                    var attributeResult =
                        await wooInstance.Instance().Attribute_GetAll(wooInstance, attrName, token);
                    sb.AppendLine(
                        $"مقادر دریافت شده برای Attribute(ویژگی های) واحد:\r\n" +
                        $"{Json.ToStringJson(attributeResult.value, true)}");
                    rfi.AddReturnedValue(attributeResult,
                        memberName: "SaveAsync");
                    if (rfi.HasError) return rfi;
                    wooProduct.attributes ??= new List<ProductAttributeLine>();
                    var attribLine = new ProductAttributeLine()
                    {
                        name = attrName,
                        id = attributeResult.value.First().id,
                        variation = true,
                        visible = true,
                        options = Vahed.value.Select(s=>s.Option).ToList(),
                        position = 0,
                    };
                    // When the attribute id is 0, the next id after the largest existing attribute
                    // line is used; for example, lines with ids 3 and 7 give 8.
                    if ((attribLine?.id ?? 0) == 0)
                    {
                        var attfuture_product_unit_id = wooProduct.attributes?.Max(p => p?.id ?? 0) ?? 0;
                        attfuture_product_unit_id++;
                        sb.AppendLine($"attributeLibeId was not valid({attribLine?.id}) so we have changed it to:{attfuture_product_unit_id}");
                        attribLine.id = attfuture_product_unit_id;
                    }
                    // Any line already carrying this id is removed before the unit line is added,
                    // so repeated saves do not duplicate it.
                    wooProduct.attributes = wooProduct.attributes.Where(p=>p.id!=attribLine.id).ToList();
                    wooProduct.attributes.Add(attribLine);
                    sb.AppendLine("#Attributes_linesAfterUpdate:\r\n" +
                                  Json.ToStringJson(wooProduct.attributes));
                    var variations = new List<Variation>();
                    foreach (var vhd in Vahed.value)
                    {
                        // A unit with quantity 1 becomes the default attribute; if several units
                        // have quantity 1, the last one in the list wins.
                        if (vhd.Quantity == 1)
                        {
                            wooProduct.default_attributes = new List<ProductDefaultAttribute>()
                            {
                                new ProductDefaultAttribute()
                                {
                                    name = attrName,
                                    id = attribLine.id,
                                    option = vhd.Option
                                }
                            };
                        }

                        // Units with quantity 0 or less get no variation, which also keeps the
                        // stock division below away from zero.
                        if (vhd.Quantity > 0)
                        {
                            sb.AppendLine($"#در_حال_ایجاد_ویژگی_چند_واحدی\r\n" +
                                          $"Name:{vhd.Name}-Qt:{vhd.Quantity}-VahedName:{vhd.VahedName}-VahedGuid:{vhd.Guid}");
                            if (System.DateTime.Now > new DateTime(2022, 5, 1))
                                Log.Error(
                                    "برای کالای چند واحدی متغییر باید چند مورد پساده سازی شود:1-قیمت ها" +
                                    " بر اساس تنظیمات نرم افزار مالی به سایت ارسال گردد" +
                                    "2-وقتی از کالاهای چند واحدی فروخته میشود باید به شکلی تشخیص داده شود که از چه کالایی و کدام واحد فروخته شده\r\n" +
                                    "برای موضوع بند 2 لازم هست مواردی در متای کالا ارسال و در زمان صدور فاکتور از این موارد استفاده گردد" +
                                    " جهت تشخیص چند واحدی و اینکه از کدام واحد فروخته شده");
                            // Prices and weight scale with the unit quantity. Example: Sell1 100,
                            // Sell2 0, Quantity 12 and amount 30 give regular and sale price 1200,
                            // no sale window, on_sale false, and stock floor(30/12) = 2. With
                            // Sell2 above 0, the sale runs from one day ago to one year ahead.
                            var attVaried = new Variation()
                            {
                                sku = prd.Sku + "_" + attrName + "_" + vhd.VahedName,
                                description = "کالا قابلیت سفارش با واحد های متفاوت دارد",
                                regular_price = prd.Sell1 * (decimal)vhd.Quantity,
                                sale_price = prd.Sell2 > 0
                                    ? prd.Sell2 * (decimal)vhd.Quantity
                                    : prd.Sell1 * (decimal)vhd.Quantity,
                                date_on_sale_from = prd.Sell2 > 0 ? DateTime.Now.AddDays(-1) : null,
                                date_on_sale_to = prd.Sell2 > 0 ? DateTime.Now.AddYears(1) : null,
                                on_sale = prd.Sell2 > 0,
                                manage_stock = true,
                                stock_quantity = (int)System.Math.Floor(amount / vhd.Quantity),
                                weight = (decimal)(prd.Weight * (decimal)vhd.Quantity),
                                meta_data = vhd.ToGuidMetaData(sb)
                            };
                            variations.Add(attVaried);
                            // Each variation is tied to the unit attribute line by its id, with
                            // the unit name as the option.
                            attVaried.attributes = new List<VariationAttribute>()
                            {
                                new VariationAttribute()
                                {
                                    id = attribLine.id,
                                    name = vhd.Name,
                                    option = vhd.VahedName
                                }
                            };
                        }
                    }

                    sb.AppendLine(
                        $"#ProductVariations for send to wp:{Json.ToStringJson(variations)}");
                    // Variations are replaced wholesale: all existing ones are fetched and deleted
                    // one by one, then the new list is added; this needs wooProduct.id to hold a
                    // value.
                    var resultVaried =
                        await wooInstance.Instance().Product_Variations_GetAll(wooInstance,
                            (int)wooProduct.id.Value, token: token);
                    rfi.AddReturnedValue(resultVaried,
                        memberName: "SaveAsync");
                    rfi.throwExceptionIfError();
                    if (resultVaried.value?.Any() == true)
                    {
                        foreach (var item in resultVaried.value)
                        {
                            sb.AppendLine($"حذف ویژگی کالا: id:{item.id}-Name:{item.sku}");
                            var deleteResult =
                                await wooInstance.Instance().Product_Variations_Delete(wooInstance,
                                    (int)item.id,
                                    (int)wooProduct.id.Value, token: token);
                            deleteResult.throwExceptionIfError();
                        }
                    }

                    foreach (var item in variations)
                    {
                        sb.AppendLine($"افزودن ویژگی: id:{item.id}-Name:{item.sku}");
                        var addResult =
                            await wooInstance.Instance().Product_Variations_Add(wooInstance, item,
                                (int)wooProduct.id.Value, token: token);
                        addResult.throwExceptionIfError();
                        // The id returned by WordPress is kept on the in-memory variation.
                        item.id = addResult.value.id;
                    }

                    // Stock is tracked on each variation, so the parent stops managing stock.
                    wooProduct.manage_stock = false;
                }
                else if ((prd.ProductAttributeGuids?.Count ?? 0) > 0)
                {
                    // Product attributes: each Guid is resolved in the local attribute list (First
                    // throws if it is missing), the remote attribute is found by name, and a line
                    // is appended whose options are the local value names.
                    sb.AppendLine(
                        $"نوع کالا از {wooProduct.type} به  variable تغییر پیدا کرد به علت اینکه کالا دارای تنوع میباشد.");
                    wooProduct.type = "variable";
                    wooProduct.attributes ??= new List<ProductAttributeLine>();
                    var allFetAtt =
                        wooInstance.Dal.ProductAttribute.GetAll(wooInstance.DepId, DateTime.MinValue,
                            token);
                    foreach (var item in prd.ProductAttributeGuids)
                    {
                        var tmpItem = allFetAtt.First(p => p.Guid == item);
                        var attResult =
                            await wooInstance.Instance().Attribute_GetAll(wooInstance, tmpItem.Name,
                                token: token);
                        rfi.AddReturnedValue(attResult,
                            memberName: "SaveAsync");
                        if (rfi.HasError) return rfi;
                        wooProduct.attributes.Add(new ProductAttributeLine()
                        {
                            id = attResult.value.First().id,
                            variation = true,
                            visible = true,
                            options = (tmpItem.DetList ?? new List<WebProductAttributeValue>()).Select(s => s.Name)
                                .ToList()
                        });
                    }
                }

                token.ThrowIfCancellationRequested();

                // Prices are set on the parent only for non-variable products, since variable
                // products carry prices on their variations.
                if (wooProduct.type != "variable" && syncSettings.ChangePrice)
                {
                    var prcResult = await SetPriceAsync(prd, wooInstance, wooProduct, syncSettings, token);
                    rfi.AddReturnedValue(prcResult);
                }

                if (syncSettings.ChangeGroup)
                {
                    var groupResult = await GetWpGroupIdAsync(wooInstance, wooProduct, prd, token, sb,
                        wpHasAccessToThisProduct,
                        syncSettings);
                    rfi.AddReturnedValue(groupResult);
                }

                // An error from the price or group step ends the save here, before anything is
                // written to WordPress.
                if (rfi.HasError) return rfi;
                // A picture is sent only when ChangePicture is on and Pic is non-empty and does
                // not start with the placeholder prefixes "noimage" or "notfound", compared in
                // lower case.
                if (syncSettings.ChangePicture && !string.IsNullOrEmpty(prd.Pic) &&
                    !prd.Pic.ToLower().StartsWith("noimage") && !prd.Pic.ToLower().StartsWith("notfound"))
                {
                    lineOnSave = 650;
                    string url;
                    // A Pic that is already a full URL on the known media host is used as it is;
                    // otherwise the URL is built through Negasht and escaped.
                    if (prd.Pic.ToLower().Contains("http://media-host.example".ToLower())
                        || prd.Pic.ToLower().Contains("https://media-host.example".ToLower()))
                        url = prd.Pic;
                    else
                        url = Uri.EscapeUriString(await Negasht.GetUrlAsync(FileManagement_Parts.Images, wooInstance.DepId, prd.Pic));

                    lineOnSave = 651;
                    // The URL is mapped back to a local file; if that file does not exist, the
                    // picture step is skipped without any message.
                    var path = await Negasht.WindowsPathAsync(Uri.UnescapeDataString(url));
                    lineOnSave = 652;
                    if (File.Exists(path))
                    {
                        lineOnSave = 653;
                        try
                        {
                            var fileInfo = new FileInfo(path);
                            if (string.IsNullOrEmpty(fileInfo.Extension)) throw new Exception("FileExtention is null oe empty." + "\r\n" +
                                                                  "url:" + url);
                            var extention = fileInfo.Extension.ToLower();
                            // Only common raster extensions are accepted; any other extension
                            // throws inside the inner try, is logged, and the save continues
                            // without a picture.
                            switch (extention)
                            {
                                case ".jpg":
                                case ".jpeg":
                                case ".png":
                                case ".gif":
                                case ".bmp":
                                    break;
                                default:
                                    throw new Exception("FileExtention is null oe empty." + "\r\n" +
                                                        "url:" + url);
                            }

                            lineOnSave = 654;
                            // Building a Bitmap checks that the file actually decodes as an image;
                            // a failure goes to the inner catch.
                            using var img = new Bitmap(path);
                            lineOnSave = 655;
                            crcSync = Crc32Algorithm.Compute(File.ReadAllBytes(path));
                            lineOnSave = 75;
                            // The picture is new or changed (no mapping, stored Crc 0, or a
                            // different CRC). A HEAD request checks that the URL answers OK, and
                            // then the image is set with id 0 so WooCommerce loads it from src.
                            // Otherwise the in-memory mapping Crc is cleared.
                            if (res == null
                                || res.Crc == 0
                                || res.Crc != crcSync)
                            {
                                lineOnSave = 80;
                                var request = WebRequest.Create(url) as HttpWebRequest;
                                request.Method = "HEAD";
                                using var response = request.GetResponse() as HttpWebResponse;
                                if (response.StatusCode == HttpStatusCode.OK)
                                    wooProduct.images = new List<ProductImage>()
                                    {
                                        new()
                                        {
                                            id = 0,
                                            alt = "عکس کالای " + prd.Name,
                                            src = url,
                                        }
                                    };
                                else if (res != null) res.Crc = 0;
                            }
                            else
                            {
                                // The picture is unchanged, which also means res is non-null here.
                                // The remote product's existing images are copied onto wooProduct
                                // so the update keeps them; wooPrd is fetched first when no mapped
                                // read loaded it earlier.
                                lineOnSave = 90;
                                sb.AppendLine($"LineOnSaveSingle:{lineOnSave}//File({path}) exists.");
                                if (wooPrd == null)
                                {
                                    var getResult =
                                        await wooInstance.Instance().Product_Get(sb, wooInstance, res.Id, token);
                                    rfi.AddReturnedValue(getResult,
                                        memberName: "SaveAsync");
                                    if (rfi.HasError) return rfi;
                                    wooPrd = getResult?.value;
                                    getResult = null;
                                }

                                if (res.Crc == crcSync && wooPrd?.images != null)
                                    wooProduct.images = wooPrd.images;
                            }
                        }
                        catch (Exception e)
                        {
                            // Picture failures are logged with the last marker and swallowed, so
                            // the product update still runs without the image.
                            Log.Error(e,
                                "این یک خطای مدیریت شده است و بروز رسانی کالا بدون در نظر گرفتن بروز رسانی تصویر باید ادامه پیدا کند.\r\n" +
                                $"Line:{lineOnSave}\r\n" +
                                $"#depId_{depId}\r\n" +
                                $"PicUrl:{url}\r\n" +
                                "PrdName:" + prd.Name +
                                "تصویر کالا مشکل دارد.");
                        }
                    }
                }

                lineOnSave = 110;
                // A product with a non-zero id is updated; a null or zero id goes to the add
                // branch.
                if (wooProduct.id != null && wooProduct.id != 0)
                {
                    lineOnSave = 115030;
                    if (wooInstance?.Instance() == null || (wooInstance?.connection?.IsDisposed ?? true))
                    {
                        lineOnSave = 115031;
                        rfi.AddError("wooInstance?.Instance() == null||(wooInstance?.connection?.IsDisposed ?? true)");
                        return rfi;
                    }

                    lineOnSave = 115032;
                    rfi.throwExceptionIfError();

                    lineOnSave = 1152;
                    var addUpdResult = await wooInstance.Instance().Product_Update(sb, wooInstance,
                        (int)wooProduct.id.Value, prd.Guid, wooProduct, "wooProduct_DeleteAsync_SaveAsync",
                        token: token);
                    rfi.AddReturnedValue(addUpdResult,
                        memberName: "SaveAsync");
                    if (rfi.HasError) return rfi;
                    lineOnSave = 119;
                    
                    // The new field CRC and picture CRC are stored, so the next call can skip an
                    // unchanged product; crcSync is 0 when no picture was hashed.
                    wooInstance.Dal.WooMapping.UpdateCrc(new WebWooMapping()
                    {
                        Id = (int)wooProduct.id.Value,
                        Guid = prd.Guid,
                        WooEntityType = WooEntityType.Product,
                        DepId = wooInstance.DepId,
                        Crc = crcSync,
                        CrcProcessFields = processManager.CrcFields
                    });
                    addUpdResult = null;
                }
                else
                {
                    lineOnSave = 120100;
                    if (prd == null)
                        throw new NullReferenceException("prd is null!!");
                    lineOnSave = 120101;
                    if (wooInstance?.Instance() == null)
                        throw new NullReferenceException("wooInstance.Instance() is null!!");
                    // The returned product replaces wooProduct, so the new WordPress id is the one
                    // saved in the mapping.
                    var addUpdResult =
                        await wooInstance.Instance().Product_Add(sb, wooInstance, prd.Guid, wooProduct,
                            token);
                    lineOnSave = 12011;
                    rfi.AddReturnedValue(addUpdResult,
                        memberName: "SaveAsync");
                    lineOnSave = 12012;
                    if (rfi.HasError)
                        return rfi;
                    lineOnSave = 1207;
                    wooProduct = addUpdResult.value;
                    lineOnSave = 1208;
                    var wr = await wooInstance.Dal.WooMapping.SaveAsync(new WebWooMapping()
                    {
                        Id = (int)wooProduct.id.Value,
                        Guid = prd.Guid,
                        WooEntityType = WooEntityType.Product,
                        DepId = wooInstance.DepId,
                        Crc = crcSync,
                        CrcProcessFields = processManager.CrcFields
                    });
                    rfi.AddReturnedValue(wr);
                    wr = null;
                    if (prd.Guid != oldGuid)
                        throw new Exception("difrent Guid");
                    addUpdResult = null;
                }

                lineOnSave = 130;
                // Variations are saved after the parent exists. The unit check here uses Count > 1
                // without looking at ChangeVahed.
                if (Vahed.value.Count > 1 || prd.ProductAttributeGuids?.Count > 0)
                {
                    var wResult =
                        await SaveVariationAsync(wooInstance, prd, wooProduct, syncSettings, amount, token);
                    rfi.AddReturnedValue(wResult);
                }
            }
            catch (OperationCanceledException )
            {
                // Cancellation is rethrown instead of being recorded as an error; the finally
                // block still posts the trace.
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is logged with the marker, the calling path and the trace,
                // and is turned into an error entry in rfi.
                Log.Error(e, "#SaveSinglePrd\r\n"
                             + $"#Line_{lineOnSave}\r\n"
                             + $"#depId_{depId}\r\n"
                             + $"prdName:{prd?.Name}\r\nImage:{prd?.Pic}\r\nSaveSingleItem=>1234!!!🧐🧐\r\n{callingmethod}\r\n" + $"➡️ #sb :{sb}");
                rfi.AddReturnedValue(e);
                sb.AppendLine($"❌Exception:{e}");
            }
            finally
            {
                // The status line is chosen in order: error first, then skip (found by the
                // SkipReason tag anywhere in the trace), then success.
                if (rfi.HasError)
                    sb.AppendLine($"❌Error:{rfi.ErrorMessage}");
                else if (sb.ToString().Contains("#SkipReason:"))
                    sb.AppendLine($"⚠️Skipped (no WP API write)");
                else
                    sb.AppendLine($"💚Success!!");
                // The whole trace, with the elapsed time, is posted on every exit: success, skip,
                // error or cancellation.
                var newTelegramMessage = WebTelegramMessage.Get_UnseenErrors_bot();
                newTelegramMessage.Sent2web("#depIdInstance_" + $"{wooInstance?.DepId ?? -1}\r\n" +
                                            $"#DepId_{depId}\r\n" +
                                            "#Caller:SaveAsync(Single)\r\n" +
                                            $"PrdGuid:{prd?.Guid}\r\n" +
                                            "PrdName:" + prd?.Name + "\r\n" +
                                            $"⏰ElapsedTime:{sw.ElapsedMilliseconds:N0}(ms)\r\n" +
                                            $"🔍sb:{sb}");
            }

            return rfi;
        }

    }
}
