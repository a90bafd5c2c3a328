/*
 * Builds an unsaved purchase order that buys back the shortfall of products whose stock amount is
 * negative. It first checks that the current cashier's user may insert buy invoices and that
 * products were passed. It then loads each product, skips any with zero or positive amount, and
 * adds one detail line per shortfall. The result carries either the order or the collected errors,
 * and exceptions are logged and stored in the result rather than thrown.
 */
namespace AccountingUi.Products.Product
{
    using AccountingUi.Classes;
    using AccountingUi.Classes.PosData;
    using AccountingUi.Config;
    using AccountingUi.Hesabdari.Cheques;
    using AccountingUi.Hesabdari.Hes;
    using AccountingUi.Hesabdari.Setting.GroupTafsilForm;
    using AccountingUi.Hesabdari.Setting.forms;
    using AccountingUi.Order.Forms;
    using AccountingUi.Products;
    using AccountingUi.Products.FRM;
    using AccountingUi.Review.Cls.Setting;
    using DevComponents.DotNetBar;
    using EntityCache;
    using EntityCache.Business;
    using EntityCache.Business.Accounting;
    using EntityCache.Classes;
    using EntityCache.Models.Accounting.Prd;
    using EntityCache.Models.Accounting.Rpt;
    using EntityCache.Models.ProductAssay;
    using FormCustom;
    using Microsoft.VisualBasic.CompilerServices;
    using Newtonsoft.Json;
    using PacketParser;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Interfaces;
    using PacketParser.Models.Session;
    using PacketParser.Settings.Accounting;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Utilities = PacketParser.Utilities;

    public partial class FrmProductMain : AccountingBaseForm
    {
        private async Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> Send2BuyAsync(List<Guid> productGuids)
        {
            var res = new ReturnedSaveFuncInfoWithValue<OrderBusiness>();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();
                if (!user.UserAccess.Buy.Buy_Insert)
                    res.AddError(Utilities.GetTranslate("شما مجاز به ثبت فاکتور خرید نمی باشید"));
                if (productGuids.Count <= 0)
                    res.AddError(Utilities.GetTranslate("کالایی برای ثبت فاکتور انتخاب نشده است"));
                // Both checks run before returning, so a caller without access who also passed an
                // empty list gets both errors at once.
                if (res.HasError) return res;

                var order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.Buy, ClsCache.GetCache(ContextGuid).Source);
                var details = new List<OrderDetailBusiness>();
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                for (var i = 0; i <= productGuids.Count - 1; i++)
                {
                    var product = await ProductCompactBusiness.GetAsync(ContextGuid, productGuids[i], system, null, "", default, true);
                    // Only negative stock yields a line; for example Amount -5 gives a detail with
                    // quantity 5, while Amount 0 or 3 is skipped.
                    if (product.Amount >= 0) continue;

                    var det = await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, order);
                    await det.SetQuantityAsync(system, -product.Amount);
                    await det.SetProductGuidAsync(system, productGuids[i], setting.Sells.AddOriginalPriceToOrder);
                    // When the last buy price is zero or negative the line is priced at 1, so the
                    // detail never carries a non-positive price.
                    await det.SetPriceAsync(system, product.BuyLast > 0 ? product.BuyLast : 1m);
                    details.Add(det);
                }

                // This error is reached when every product passed has zero or positive stock.
                if (!(details?.Any() ?? false))
                {
                    res.AddError(Utilities.GetTranslate("کالای منفی در لیست کالای انتخابی شما وجود ندارد"));
                    return res;
                }

                order.AddDetList(details, true, system);
                order.FactorType = Document.Buy;
                // The cashier is fetched again here, and its Guid, not the user's, is stored as
                // the order's user account.
                order.UserAccGuid = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).Guid;

                // The order's tafsil comes from the cashier's customer Guid when that Guid is set
                // and non-empty. A lookup that returns null falls back to Guid.Empty.
                if ((await cashier.GetCusGuidAsync(system)).HasValue && await cashier.GetCusGuidAsync(system) != Guid.Empty)
                {
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, await cashier.GetCusGuidAsync(system) ?? Guid.Empty);
                    await order.SetTafsilGuid(tafsil?.Guid ?? Guid.Empty, system, false);
                }
                else
                    await order.SetTafsilGuid(Guid.Empty, EnSystem.Accounting, false);

                // The value is set only on this success path, so an error result has no order.
                res.value = order;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
