/*
 * Links a shop product in WooCommerce to a product in the accounting database by SKU and records
 * the link in a mapping table. InitLinkAccountingToWooProductAsync searches the shop for the order
 * line's SKU, keeps exact SKU matches, loads the matching accounting product and hands both to a
 * link routine on the instance; its Guid result is read from the linked product's metadata.
 * LinkAccountingProductToWpAsync walks the candidates, deletes mappings that point to accounting
 * products that no longer exist, and saves a mapping for the first candidate that is free or
 * already tied to this product. Both methods append a readable trace to the caller's StringBuilder
 * and catch exceptions into the returned result object.
 */
using Microsoft.Extensions.Logging;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Utility;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v3;
using static SharedWpApi.WooUtility;
using WebOrder = PacketParser.Entities.WebOrder;
using WebProduct = PacketParser.Entities.WebProduct;

namespace SharedWpApi
{
    public partial class WooPendingRequests
    {
        /// <summary>
        /// The chosen shop product is returned in ret.value; a null value means no candidate could
        /// be linked. Candidates that are null or have an id of zero or less are skipped.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WooCommerceNET.WooCommerce.v3.Product>> LinkAccountingProductToWpAsync(IEnumerable<WooCommerceNET.WooCommerce.v3.Product> wooProducts, WebProduct accountingProduct, StringBuilder sb,
            WooInstance wooInstance)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WooCommerceNET.WooCommerce.v3.Product>();

            try
            {
                if (wooProducts?.Any() == true)
                {
                    foreach (var wooProduct in wooProducts)
                    {
                        if (!(wooProduct != null && wooProduct.id > 0))
                            continue;

                        // The mapping is looked up by the shop product id within the instance's
                        // department.
                        var productMapping = wooInstance.Dal.WooMapping.Get(WooEntityType.Product, (int)wooProduct.id.Value, (int)wooInstance.DepId);
                        // If the candidate is already mapped to a different accounting product
                        // that still exists, it is skipped; if that product is gone, the stale
                        // mapping is deleted and the candidate goes on to the metadata check.
                        if (productMapping != null && productMapping.Guid != accountingProduct.Guid)
                        {
                            var linkedAccPrd = await wooInstance.Dal.Product.GetAsync(wooInstance.DepId, productMapping.Guid);
                            if (linkedAccPrd != null)
                            {
                                sb.AppendLine("یک کالا متناظر گیر آوردم ولیکن به کالای دیگری لینک شده بود.\r\n" +
                                    $"PrdGuid:{productMapping.Guid}");
                                continue;
                            }
                            sb.AppendLine("یک کالای متناظر گیر آوردم ولیکن به کالای دیگری لینک شده بود.\r\n" +
                                $"PrdGuid:{productMapping.Guid}\r\n" +
                                "ولیکن این کالای دومی در دیتابیس هاست موجود نیست!");
                            Log.Error("این یک اکسپشن نیست ولیکن گزارش خطایی هست در سیستم.\r\n" + $"{sb}");
                            ret.AddReturnedValue(await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.Product, wooInstance.DepId, productMapping.Guid));
                        }

                        // A candidate qualifies when its metadata GUID equals the accounting
                        // product's GUID, or is Guid.Empty, meaning it carries no link yet. For
                        // example, a shop product with no GUID in its metadata is mapped to this
                        // accounting product.
                        if (WooUtility.GetGuidFromMetaData(wooProduct) == accountingProduct.Guid ||
                            WooUtility.GetGuidFromMetaData(wooProduct) == Guid.Empty)
                        {
                            productMapping = new WebWooMapping()
                            {
                                Guid = accountingProduct.Guid,
                                DepId = wooInstance.DepId,
                                Id = (int)(wooProduct.id.Value),
                                WooEntityType = WooEntityType.Product
                            };
                            // The result is returned as soon as the save reports an error, and
                            // ret.value is left unset in that case.
                            ret.AddReturnedValue(await wooInstance.Dal.WooMapping.SaveAsync(productMapping));
                            if (ret.HasError)
                                return ret;
                            ret.value = wooProduct;
                            sb.AppendLine($"LinkAccountingProductToWpAsync has value.\r\n🔍search reasult:{ret?.value?.name}\r\n" +
                                $"id=>{ret?.value?.id}");
                            return ret;
                        }
                        else
                        {
                            // In this branch the metadata names some other accounting product, and
                            // a department id of zero or less ends the search with an error.
                            if (!(wooInstance?.DepId > 0))
                            {
                                ret.AddError("connection depid is zero");
                                return ret;
                            }
                            // If the product named in the metadata exists, the loop moves on to
                            // the next candidate. If it does not, the exception thrown below is
                            // caught at the end of the method and recorded in ret.
                            var alreadyLinkedAccPrd = await wooInstance.Dal.Product.GetAsync(wooInstance.DepId,
                                WooUtility.GetGuidFromMetaData(wooProduct));
                            if (alreadyLinkedAccPrd == null)
                            {
                                throw new Exception($"در اطلاعات کالای ورد پرسی مشخص شده که با کالایی در حسابداری لینک شده " +
                                    $"ولیکن این کالا واقعا در حسابداری موجود نیست!\r\nاگر این اتفاق افتاد به معنی:\r\n" +
                                    $"1-خطا در سیستم تبادلات داده" +
                                    $"\r\n2-حذف اطلاعات دپارتمان مشتری\r\n3-تغییر در دیتابیس حسابداری\r\n" +
                                    $"DepId:{wooInstance.DepId}\r\n" +
                                    $"Guid({WooUtility.GetGuidFromMetaData(wooProduct)})\r\n" +
                                    $"Sku:{wooProduct.sku}" +
                                    $"\r\nname:{wooProduct.name}");
                            }
                        }
                    }
                    // This line is reached only when every candidate was skipped.
                    sb.AppendLine($"data exists({wooProducts.Count()}).but cannot find match item.");
                }
                else
                {
                    sb.AppendLine("LinkAccountingProductToWpAsync has no results!");
                }

            }
            catch (Exception ex)
            {
                // Any exception, including the one for a missing linked product, becomes part of
                // the result instead of reaching the caller.
                sb.AppendLine($"❌ExceptionOnLinkSkyAsync:{ex.Message}");
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }
        /// <summary>
        /// On success the value is the linked shop product's metadata GUID. Otherwise it stays at
        /// the default Guid.Empty and errors are collected in the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Guid>> InitLinkAccountingToWooProductAsync(int orderId, WooCommerceNET.WooCommerce.v2.OrderLineItem item, WooInstance wooInstance,
            StringBuilder sb, CancellationToken token, bool ignoreSemaphore = false)
        {
            var jaegerMonitor = new JaegerMonitor(FuncName());
            var ret = new ReturnedSaveFuncInfoWithValue<Guid>();
            try
            {
                var accGlobal = await GetAccGlobalAsync(wooInstance);
                var innerSb = new StringBuilder();
                // The shop's "search" parameter matches text loosely, so several products can come
                // back. Only exact SKU matches are kept, and the link step picks among them.
                var wooProducts = (await wooInstance.WooClient.Product.GetAll(new Dictionary<string, string>() { { "search", $"{item.sku}" } }, token))
                    ?.Where(p => p?.sku == item.sku).ToList();
                // The accounting product is resolved from the order line item, and its lookup
                // trace goes to innerSb, not to sb.
                var accountingProduct = await wooInstance.Dal.Product.GetAsync(wooInstance.DepId, innerSb, item);
                if (accountingProduct != null)
                {
                    sb.AppendLine(@$"کالای متناظر حسابداری پیدا شد
نام کالای حسابداری:{accountingProduct.name}
");
                    // The link result's messages are merged into ret before its value is
                    // inspected.
                    var wooProductResult = await wooInstance.LinkAccountingProductToWpAsync(wooProducts, accountingProduct, sb);
                    ret.AddReturnedValue(wooProductResult);
                    // If no candidate was linked, only trace entries are written and ret.value
                    // keeps its default.
                    if (wooProductResult.value == null)
                    {
                        sb.AppendLine("wooProductResult has no value thus new mapping will be created calling InitSaveOneWebProduct ");
                        if (jaegerMonitor != null) jaegerMonitor.AddLog("Calling InitSaveOneWebProduct");
                        if (jaegerMonitor != null) jaegerMonitor.AddLog("End Calling InitSaveOneWebProduct");
                    }
                    else
                    {
                        sb.AppendLine("InitLinkAccoutnTpWOctaid shod");
                        // The GUID comes from the linked product's metadata, and it falls back to
                        // Guid.Empty when the result or its value is null.
                        ret.value = wooProductResult?.value?.GetGuidFromMetaData() ?? Guid.Empty;
                    }
                }
                else
                {
                    ret.AddError($"{sb.AppendLineRet("accountingProduct was null!")}");
                    sb.AppendLine("accountingProduct was null!");
                    if (jaegerMonitor != null) jaegerMonitor.AddLog("accountingProduct was null");
                }

            }
            catch (OperationCanceledException)
            {
                // A cancellation is recorded as a result error with a fixed message, and nothing
                // is appended to sb.
                ret.AddReturnedValue(new OperationCanceledException("عملیات به درخواست شما متوقف شد!"));
            }
            catch (Exception ex)
            {
                // Other exceptions are logged and recorded in the result, and the Jaeger span also
                // gets the exception message.
                sb.AppendLine("An Error was occured!");
                ret.AddReturnedValue(ex);
                if (jaegerMonitor != null)
                    jaegerMonitor.AddException(ex.Message);
                Log.Error(ex, "");
            }
            return ret;
        }



    }
}
