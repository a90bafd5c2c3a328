/*
 * Filters web products by the current user's access rights and builds store variations whose stock
 * and prices are scaled by a unit quantity. ApplyAccessAsync loads the user's access info from the
 * instance's connection and narrows the list in steps. CreateVariationAsync reads the product's
 * existing variations, builds a new variation, reuses the id of a matching one, then fills prices
 * from SetPriceAsync. Failures are logged, not thrown.
 */
using Microsoft.AspNetCore.Http;

using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;
using PacketParser.EventArgs;

using Server.Core.Connection;



using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using parser = Newtonsoft.Json.JsonConvert;

using WooCommerceNET.WooCommerce.v3;


namespace SharedWpApi
{
    public partial class WooProduct
    {
       

        /// <summary>
        /// تغییر در مجموعه محصولات
        /// </summary>
        public static async Task<IEnumerable<WebProduct>> ApplyAccessAsync(IEnumerable<WebProduct> lst, WooInstance wooInstance)
        {
            try
            {
                // A null list comes back as null and an empty list as itself, before any
                // connection is touched.
                if (lst?.Any() != true) return lst;
                var c = wooInstance?.connection;
                // Returns null rather than an empty list when there is no connection or it is not
                // IsAccountingFamily.
                if (c == null || !c.IsAccountingFamily)
                    return (IEnumerable<WebProduct>)null;

                var user = await c.GetUserAccInfoAsync();
                // Special products are dropped only when the flag is explicitly false; a missing
                // user or access record leaves them in.
                if (user?.UserAccess?.Product?.Product_DastrasiBeKalahayeKhas == false)
                    lst = lst.Where(e => !e.Special);

                // If any product has IdGroup zero or less, the whole list is matched by product
                // Guid; otherwise it is matched by IdGroup. An empty or missing access list means
                // no filtering.
                if (lst.Any(p => p.IdGroup <= 0))//کالاهای همه گروه ها
                {
                    if (user?.UserAccess?.PrdGroupListGuid?.Any() == true)
                        lst = lst.Where(e => user.UserAccess.PrdGroupListGuid.Contains<Guid>(e.Guid));
                }
                else
                {
                    if (user?.UserAccess?.PrdGroupList?.Any() == true)
                        lst = lst.Where(e => user.UserAccess.PrdGroupList.Contains<short>(e.IdGroup));
                }
                return lst;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"WooProduct.ApplyAccessAsync_depId:{wooInstance?.DepId??-1}");
                // Errors return null, which callers cannot tell apart from a rejected connection.
                return null;
            }
        }
        public static async Task<ReturnedSaveFuncInfoWithValue<WooVariation>> CreateVariationAsync(
           WooInstance wooInstance,
           int prdId,
           WebProduct prd, float vahedQt, Guid? vahedGuid, WooSyncProductSettings sett, List<VariationAttribute> attributes, double amount, CancellationToken token)
        {
            using JaegerMonitor JaegerMonitor = new JaegerMonitor("CreateVariationAsync", SourceBuildInfo.FilePath);
            var rslt = new ReturnedSaveFuncInfoWithValue<WooVariation>();
            try
            {
                var lst = await WooProduct.GetVariationAsync(wooInstance, prdId, token);
                var varList = lst;
                // The sku joins the product name and the options with hyphens and turns spaces
                // into hyphens: "Red Shirt" with "L" and "Sky Blue" gives "Red-Shirt-L-Sky-Blue".
                IEnumerable<string> source = attributes.Select(s => s.option);
                string str = string.Join("-", source);
                // Stock is truncated by the int cast: amount 10 with vahedQt 3 gives 3. The
                // metadata carries vahedGuid when set, otherwise the product Guid.
                var variation = new WooVariation(varList)
                {
                    attributes = new List<VariationAttribute>(attributes),
                    stock_quantity = (int)(amount / vahedQt),
                    manage_stock = true,
                    status = "publish",
                    sku = $"{prd.Name.Replace(" ", "-")}-{str.Replace(" ", "-")}",
                    regular_price = prd.Sell1,
                    sale_price = prd.Sell2,
                    WooEntityType = WooEntityType.Variation
                    ,
                    VahedGuid = vahedGuid,
                    ProductGuid = prd.Guid,
                    meta_data = WooUtility.FilleGuidMetaData<WooCommerceNET.WooCommerce.v2.VariationMeta>(new System.Text.StringBuilder(), null, vahedGuid.HasValue ? vahedGuid.GetValueOrDefault() : prd.Guid)

                };
                // An existing variation with the same menu_order gives its id, so the variation is
                // updated instead of created; the id stays null when none matches.
                variation.id = varList?.FirstOrDefault(w => (int)w.menu_order == (int)variation.menu_order)?.id;
                var wprd = new Product();
                token.ThrowIfCancellationRequested();
                // SetPriceAsync fills the empty Product with the store prices; its result is
                // merged into rslt.
                var setRslt = await WooProduct.SetPriceAsync(prd, wooInstance, wprd, sett, token);
                rslt.AddReturnedValue(setRslt);
                // Prices are scaled by the exact unit quantity; with vahedQt 2.5 and
                // price 100 the variation price is 250.
                variation.price = wprd.price * (decimal)vahedQt;
                variation.regular_price = wprd.regular_price * (decimal)vahedQt;
                // A null or zero sale price falls back to the scaled regular price.
                variation.sale_price = wprd.sale_price.HasValue && wprd.sale_price.GetValueOrDefault() != 0M ? wprd.sale_price * (decimal)vahedQt : variation.regular_price;
                variation.date_on_sale_from = wprd.date_on_sale_from;
                variation.date_on_sale_to = wprd.date_on_sale_to;

                // Sends a diagnostic summary of the inputs and the computed prices on every
                // successful build.
                WebTelegramMessage.Get_UnseenErrors_bot().Sent2web("#Caller:CreateVariationAsync\r\n" +
                $"#DepId_{wooInstance?.DepId ?? -1}\r\n" +
                $"PrdGuid:{prd.Guid}\r\n" +
                $"PrdName:{prd.Name}\r\n" +
                $"PrdId:{prdId}\r\n" +
                $"Sku:{variation.sku}\r\n" +
                $"VahedQt:{vahedQt}\r\n" +
                $"VahedGuid:{vahedGuid}\r\n" +
                $"Sell1:{prd.Sell1} Sell2:{prd.Sell2}\r\n" +
                $"wprd.regular_price:{wprd.regular_price} wprd.sale_price:{wprd.sale_price} wprd.price:{wprd.price}\r\n" +
                $"variation.regular_price:{variation.regular_price}\r\n" +
                $"variation.sale_price:{variation.sale_price}\r\n" +
                $"variation.price:{variation.price}");
                // The value is set only when every step succeeded.
                rslt.value = variation;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "prd:" + PacketParser.Json.ToStringJson(prd, false), nameof(CreateVariationAsync));
                // After an error the exception is recorded in rslt and the value stays unset.
                rslt.AddReturnedValue(ex, "");
            }
            return rslt;
        }
    }
}
