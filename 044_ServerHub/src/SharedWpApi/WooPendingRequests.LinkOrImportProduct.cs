/*
 * Finds or creates the accounting product for a WooCommerce order line item and records the link
 * in the WooMapping store. It fetches the WordPress product, then tries to match an accounting
 * product in turn by a Guid stored in the product metadata, by SKU or normalized name, and by code
 * or cleaned name. The first match gets a product mapping saved and its Guid returned. With no
 * match, it builds a new WebProduct with its group, unit and price, saves the mapping, and sends
 * the generated save packets through the instance's connection. Errors are recorded in the result
 * and in the StringBuilder log, and the method then returns Guid.Empty.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET.WooCommerce.v2;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    public partial class WooPendingRequests
    {
        /// <summary>
        /// Returns a result whose value is the matched accounting product's Guid. It is Guid.Empty
        /// on failure and also after a new product is imported. ignoreSemaphore only decides
        /// whether the packet parsing at the end is awaited.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Guid>> LinkOrImportExistsProductFromWp_ToAccounting(StringBuilder sb, int orderId, OrderLineItem item, WooInstance wooInstance, CancellationToken token, bool ignoreSemaphore)
        {
            // The using block disposes the monitor on every exit path, including the early returns
            // from the matching branches.
            using (var monitorUserCode = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfoWithValue<Guid>();
                try
                {
                    // The settings are read first because PRDSite_DefPrice later picks which Sell
                    // slot gets the WordPress price.
                    var accGlobal = await wooInstance.connection.GetSettingsAsync();
                    sb.AppendLine($"ImprortProductFromWp_Or_linkExistsAccProductToWpProduct...");
                    AccGlobalSettings accGlobalSettings = accGlobal;
                    // Fetches the live WordPress product by the line item's product id. Its sku,
                    // name, categories and prices drive every later lookup, so both a failed call
                    // and a null product abort through the catch block.
                    var getWpProductRes = await wooInstance.Instance().Product_Get(sb, wooInstance, (int)item.product_id.Value, token);
                    if (getWpProductRes.HasError)
                        throw new Exception($"GetProduct({(int)item.product_id.Value})\r\n" +
                           $"depID:{wooInstance.DepId}\r\n" +
                           $"Error:\r\n" +
                           $"{getWpProductRes.ErrorMessage}");

                    if (getWpProductRes.value == null)
                    {
                        throw new Exception($"GetProduct({(int)item.product_id.Value})\r\n" +
                           $"depID:{wooInstance.DepId}\r\n" +
                           $"کالا از ورد پرس حذف شده است.");
                    }

                    // The metadata Guid is Guid.Empty when the product carries none, which skips
                    // the Guid match and goes straight to the SKU lookup.
                    var productGuid = getWpProductRes.value?.GetGuidFromMetaData() ?? Guid.Empty;
                    sb.AppendLine($"MetaGuid:{productGuid}");

                    if (productGuid != Guid.Empty)
                    {
                        if (DateTime.Now.Year > 2021 && DateTime.Now.Month > 2)
                            Log.Error(
                                $"این یک خطا نیست ولیکن میتونه در صورت تکرار مکرر نشان دهنده خطایی باشه\r\n" +
                                $"یک فاکتور از ووکامرس دریافت کردم بر اساس MetaData.Guid اش توی حسابداری لینک اش دادم\r\n" +
                                $"Name:{item.name}\r\n" +
                                $"depId:{wooInstance.DepId}\r\n" +
                                $"Sku:{item.sku}\r\n" +
                                $"Guid:{productGuid}");

                        var webProduct = await wooInstance.Dal.Product.GetAsync(wooInstance.DepId, productGuid);
                        // Only links when the product is found and its Guid equals the metadata
                        // Guid. Otherwise control falls through to the SKU and name matching
                        // below.
                        if (webProduct != null && webProduct.Guid == productGuid)
                        {
                            // The mapping ties the WooCommerce product id to the accounting Guid
                            // for this department.
                            var saveRes2 = await wooInstance.Dal.WooMapping.SaveAsync(new WebWooMapping()
                            {
                                Id = (int)item.product_id.Value,
                                Guid = productGuid,
                                DepId = (int)wooInstance.DepId,
                                WooEntityType = WooEntityType.product
                            });
                            res.AddReturnedValue(saveRes2, ReturnedState.Successful);
                            res.value = productGuid;
                            return res;
                        }
                    }

                    // Tries the WordPress SKU first. If nothing matches, it retries with the
                    // product name normalized by WordPressFixSlugOrSku.
                    var webProductBySku = await wooInstance.Dal.Product.GetBySkuAsync(wooInstance.DepId, getWpProductRes.value.sku);
                    if (webProductBySku == null)
                        webProductBySku = await wooInstance.Dal.Product.GetBySkuAsync(wooInstance.DepId, PacketParser.Text.WordPressFixSlugOrSku(getWpProductRes.value.name));
                    if (webProductBySku != null)
                    {
                        Log.Information(
                            $"یک فاکتور از ووکامرس دریافت کردم بر اساس sku اش توی حسابداری لینک اش دادم\r\n" +
                            $"Name:{item.name}\r\n" +
                            $"depId:{wooInstance.DepId}\r\n" +
                            $"Sku:{item.sku}\r\n" +
                            $"Guid:{webProductBySku.Guid}");
                        // Reuses any existing product mapping for this Guid and department. If
                        // there is none, it starts a new one that carries the Guid but no Id yet.
                        var wooMapping = wooInstance.Dal.WooMapping.Get(WooEntityType.product, webProductBySku.Guid, (int)wooInstance.DepId) ?? new WebWooMapping()
                        {
                            WooEntityType = WooEntityType.product,
                            DepId = (int)wooInstance.DepId,
                            Guid = webProductBySku.Guid
                        };
                        if (wooMapping.Id > 0)
                            wooMapping.Id = (int)item.product_id.Value;
                        var saveRes2 = await wooInstance.Dal.WooMapping.SaveAsync(wooMapping);
                        res.AddReturnedValue(saveRes2, ReturnedState.Successful);
                        res.value = webProductBySku.Guid;
                        return res;
                    }

                    // Third strategy: matches the SKU against product codes, which can return
                    // several rows. If that list is null or empty, it falls back to a name search
                    // using FixString.
                    var webProductsByPartNumber = await wooInstance.Dal.Product.GetAllByCodeAsync(wooInstance.DepId, getWpProductRes.value.sku);
                    if (!(webProductsByPartNumber?.Any() ?? false))
                        webProductsByPartNumber = await wooInstance.Dal.Product.GetAllAsync(wooInstance.DepId, PacketParser.Text.FixString(getWpProductRes.value.name));
                    if (webProductsByPartNumber?.Any() ?? false)
                    {
                        // Only the first non-null product in the list is used, because the loop
                        // returns after saving its mapping. Null entries are skipped.
                        foreach (var item2 in webProductsByPartNumber)
                        {
                            if (item2 == null)
                                continue;
                            var wooMapping = wooInstance.Dal.WooMapping.Get(WooEntityType.product, item2.Guid, (int)wooInstance.DepId) ?? new WebWooMapping()
                            {
                                WooEntityType = WooEntityType.product,
                                DepId = (int)wooInstance.DepId,
                                Guid = item2.Guid
                            };
                            if (wooMapping.Id > 0)
                                wooMapping.Id = (int)item.product_id.Value;
                            Log.Error(
                                $"یک فاکتور از ووکامرس دریافت کردم بر اساس Name اش توی حسابداری لینک اش دادم\r\n" +
                                $"Name:{item.name}\r\n" +
                                $"depId:{wooInstance.DepId}\r\n" +
                                $"Sku:{item.sku}\r\n" +
                                $"Guid:{item2.Guid}");
                            var saveRes2 = await wooInstance.Dal.WooMapping.SaveAsync(wooMapping);
                            res.AddReturnedValue(saveRes2, ReturnedState.Successful);
                            res.value = item2.Guid;
                            return res;
                        }
                    }

                    // No existing product matched, so a new accounting product is built with a
                    // fresh Guid and the WordPress name and description.
                    var webProduct2 = new WebProduct()
                    {
                        Guid = Guid.NewGuid(),
                        Name = getWpProductRes.value.name,
                        Description = getWpProductRes.value.description,
                    };

                    Log.Error(
                        $"یک فاکتور از ووکامرس دریافت کردم بر اساس هیچکدام از پارامترها در حسابداری نتونستم کالا اش رو لینک کنم به همین دلیل دارم کالایی با مشخصات ذیل رو برای حسابداری اش ثبت و اضافه میکنم اش...\r\n" +
                        $"orderId:{orderId}\r\n" +
                        $"Name:{item.name}\r\n" +
                        $"depId:{wooInstance.DepId}\r\n" +
                        $"Sku:{item.sku}\r\n" +
                        $"Guid:{webProduct2.Guid}\r\n" +
                        $"Id:{item.product_id}\r\n" +
                        $"Item:{item.ToStringJson()}");

                    // The discount percentage is derived from the regular and sale prices. For
                    // example, price 200 and sale_price 150 give 100 * (200 - 150) / 200 = 25.
                    if (getWpProductRes.value.sale_price.HasValue)
                        webProduct2.DiscountPercent = (decimal)(100 * (getWpProductRes.value.price.Value - getWpProductRes.value.sale_price.Value) / getWpProductRes.value.price.Value);

                    // Looks up the accounting group already mapped to the product's first
                    // WordPress category.
                    var mapWooAndAccGroup = wooInstance.Dal.WooMapping.Get(WooEntityType.ProductCategory, (int)getWpProductRes.value.categories.First().id.Value, (int)wooInstance.DepId);

                    // With no category mapping, it falls back to the first product group the DAL
                    // returns. Only its Guid and Id are taken into an unsaved mapping object.
                    if (mapWooAndAccGroup == null)
                    {
                        var accGroup = (await wooInstance.Dal.ProductGroup.GetAllAsync(wooInstance.DepId, DateTime.Now.AddYears(-1), token, 10)).FirstOrDefault();
                        mapWooAndAccGroup = new WebWooMapping()
                        {
                            Guid = accGroup.Guid,
                            Id = (int)accGroup.Id
                        };
                    }

                    EnPriceType sellType = accGlobalSettings.Products.PRDSite_DefPrice;
                    // The new product uses the first ProductVahed record the DAL returns.
                    var defVahed = wooInstance.Dal.ProductVahed.GetAll(wooInstance.DepId, DateTime.Now.AddYears(-10), token)?.FirstOrDefault();
                    webProduct2.GuidVahed = defVahed.Guid;
                    webProduct2.VahedId = defVahed.Id;
                    // The group's Guid and Id come from the category mapping or the fallback group
                    // above. The SKU fills both Sku and IdProduct.
                    webProduct2.GuidGroup = mapWooAndAccGroup.Guid;
                    webProduct2.Sku = getWpProductRes.value.sku;
                    webProduct2.Slug = getWpProductRes.value.slug;
                    webProduct2.IdGroup = (short)mapWooAndAccGroup.Id;
                    webProduct2.IdProduct = getWpProductRes.value.sku;
                    // The WordPress price goes into exactly one SellN field, chosen by the default
                    // price type. Any other enum value leaves every Sell field unset.
                    switch (sellType)
                    {
                        case EnPriceType.sell1:
                            webProduct2.Sell1 = getWpProductRes.value.price.Value;
                            break;
                        case EnPriceType.sell2:
                            webProduct2.Sell2 = getWpProductRes.value.price.Value;
                            break;
                        case EnPriceType.sell3:
                            webProduct2.Sell3 = getWpProductRes.value.price.Value;
                            break;
                        case EnPriceType.sell4:
                            webProduct2.Sell4 = getWpProductRes.value.price.Value;
                            break;
                        case EnPriceType.sell5:
                            webProduct2.Sell5 = getWpProductRes.value.price.Value;
                            break;
                        case EnPriceType.sell6:
                            webProduct2.Sell6 = getWpProductRes.value.price.Value;
                            break;
                        case EnPriceType.sell7:
                            webProduct2.Sell7 = getWpProductRes.value.price.Value;
                            break;
                        case EnPriceType.sell8:
                            webProduct2.Sell8 = getWpProductRes.value.price.Value;
                            break;
                    }
                    // Converts the new product into save request packets. The product reaches the
                    // accounting data only when these packets are parsed below.
                    var requests = WebProduct.GenerateSaveRequest(new List<WebProduct> { webProduct2 }, 0);
                    // The mapping is saved before the packets are parsed. It uses the fetched
                    // product's id, while the matching branches use the line item's product_id.
                    var saveRes = await wooInstance.Dal.WooMapping.SaveAsync(new WebWooMapping()
                    {
                        DepId = (int)wooInstance.DepId,
                        Guid = webProduct2.Guid,
                        Id = (int)getWpProductRes.value.id.Value,
                        WooEntityType = WooEntityType.product
                    });
                    res.AddReturnedValue(saveRes, ReturnedState.Successful);

                    // Each generated packet goes through the connection's normal receive-and-parse
                    // path, with its context, Guid, Ip and the shared log.
                    foreach (var packet in requests)
                    {
                        // When ignoreSemaphore is true, the returned task is not awaited, so the
                        // method continues without waiting for parsing to finish. Otherwise
                        // packets are processed one after another.
                        if (ignoreSemaphore)
                            wooInstance.connection.RecievePacketAndParse(packet, wooInstance.connection.Context, wooInstance.connection.Guid, wooInstance.connection.Ip, sb);
                        else
                            await wooInstance.connection.RecievePacketAndParse(packet, wooInstance.connection.Context, wooInstance.connection.Guid, wooInstance.connection.Ip, sb);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the lookups, the saves or the packet handling is added to
                    // the result and its message is appended to the log. The caller gets an error
                    // result instead of a throw.
                    res.AddReturnedValue(ex);
                    sb.AppendLine($"Exception:{ex.Message}");
                }
                // Reached after the import path and after the catch block, so both return
                // Guid.Empty. Only the three linking branches return a real product Guid.
                res.value = Guid.Empty;
                return res;
            }
        }

    }
}
