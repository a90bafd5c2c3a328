/*
 * Builds purchase or sales invoices from a list of selected products, based on each product's
 * current stock amount. The buy path adds a line for each product with negative stock, sized to
 * the shortfall. It returns the order without saving it. The sell path adds a line for each
 * product with positive stock, covering the whole amount, and saves the order itself. Both paths
 * price lines at the product's last buy price, or 1 when none is found. The customer comes from
 * the current cashier's default, or from a customer dialog shown over this form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Customers.Customers;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products;
using FormCustom;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.Product;

public partial class FrmProductMain : AccountingBaseForm
{
    /// <summary>
    /// Returns the new buy order in the result's value without saving it, so the caller must save
    /// it. Failures are reported as errors on the result, not thrown.
    /// </summary>
    private async Task<ReturnedSaveFuncInfoWithValue<OrderBusiness>> Send2BuyAsync(List<Guid> productGuids)
    {
        var big = new ReturnedSaveFuncInfoWithValue<OrderBusiness>();
        try
        {
            var cashierBusiness = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            UserAccBusiness userMaster =
                await cashierBusiness.GetUserAsync(default(CancellationToken));
            var cusGuidAsync = await cashierBusiness.GetCusGuidAsync(system);
            Guid? value = cusGuidAsync;
            // The permission check and the empty-list check both run before returning. If both
            // fail, the result carries both messages.
            if (!userMaster.UserAccess.Buy.Buy_Insert)
                big.AddError(Utilities.GetTranslate("شما مجاز به ثبت فاکتور خرید نمی باشید"));
            if (productGuids.Count <= 0)
                big.AddError(Utilities.GetTranslate("کالایی برای ثبت فاکتور انتخاب نشده است"));
            if(big.HasError)
                return big;

            // The order is created before the loop because each detail line is created against
            // this order instance.
            var orderBusiness =
                await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system,
                    Document.Buy, ClsCache.GetCache(ContextGuid).Source, null, "", null, true, true);
            var list = new List<OrderDetailBusiness>();
            var settingAsync = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            var globalSettings = settingAsync;
            for (var num = 0; num <= productGuids.Count - 1; num++)
            {
                var oServ =
                    await ProductCompactBusiness.GetAsync(ContextGuid, productGuids[num], system, null, "",
                        default, true);
                var productMicroBusiness = oServ;
                // Only products with stock below zero get a line. For example, an amount of -3
                // becomes a quantity of 3. Products with zero or positive amounts are skipped
                // silently.
                if (productMicroBusiness.Amount >= 0m)
                    continue;

                var orderDetailService = await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, orderBusiness);
                var orderDetailBusiness = orderDetailService;
                await orderDetailBusiness.SetQuantityAsync(system,
                    -productMicroBusiness.Amount);
                await orderDetailBusiness.SetProductGuidAsync(system, productGuids[num],
                    globalSettings.Sells.AddOriginalPriceToOrder);
                var productPriceRelationBusiness =
                    await ProductPriceRelationBusiness.GetLastBuyAsync(ContextGuid, system, productGuids[num]);
                // A missing price relation or a zero price falls back to 1. For example, a last
                // buy price of 25000 is used as is, and no purchase history gives 1.
                var lastBuyPrice = productPriceRelationBusiness?.Price ?? 0m;
                await orderDetailBusiness.SetPriceAsync(system, (lastBuyPrice > 0m) ? lastBuyPrice : 1m);
                list.Add(orderDetailBusiness);
            }

            // When no selected product had negative stock, the order is discarded unsaved and only
            // an error is returned.
            if (list is not {Count: > 0})
            {
                big.AddError(Utilities.GetTranslate("کالای منفی در لیست کالای انتخابی شما وجود ندارد"));
                return big;
            }

            // Lines are collected first and attached in one call, so an early return above leaves
            // the order without any details.
            await orderBusiness.AddDetListAsync(list, true, system);
            orderBusiness.FactorType = Document.Buy;
            orderBusiness.UserAccGuid =
                CashierBusiness.GetCurrentCashierGuid(ContextGuid);
            // A non-empty cashier default customer is looked up as a tafsil record. If that lookup
            // finds nothing, the order's tafsil is set to Guid.Empty.
            if (value.HasValue && value != Guid.Empty)
            {
                var tafsilService =
                    await TafsilBusiness.GetAsync(ContextGuid, system, value.Value, "");
                var tafsilBusiness = tafsilService;
                await orderBusiness.SetTafsilGuid(tafsilBusiness?.Guid ?? Guid.Empty, system);
            }
            else
            {
                // Without a default customer, the user picks one. Cancelling the dialog is not an
                // error here: the order keeps Guid.Empty as its customer, unlike in the sell path.
                var frmCustomerMainNew = new FrmCustomerMainNew(ContextGuid, Access, true);
                if (frmCustomerMainNew.ShowDialog(this) != DialogResult.OK)
                {
                    await orderBusiness.SetTafsilGuid(Guid.Empty, system);
                }
                else
                {
                    await orderBusiness.SetTafsilGuid(frmCustomerMainNew.SelectedGuid, system);
                }
            }

            // The value is set only when every step succeeds. After an exception it stays unset
            // and the result carries the exception instead.
            big.value = orderBusiness;
        }
        catch (Exception ex)
        {
            // Every exception is logged and turned into a result entry, so callers always receive
            // a result object.
            Serilog.Log.Error(ex, "");
            big.AddReturnedValue(ex);
        }

        return big;
    }


    /// <summary>
    /// Unlike the buy path, this method saves the order itself and returns the save result. The
    /// empty-selection check runs before any cashier or settings lookup.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> Send2SellAsync(List<Guid> productGuids, double qt)
    {
        var ri = new ReturnedSaveFuncInfo();
        try
        {
            if (productGuids.Count <= 0)
            {
                ri.AddError(Utilities.GetTranslate("کالایی برای ثبت فاکتور انتخاب نشده است"));
                return ri;
            }

            var accCashierBusiness = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            UserAccBusiness userMaster =
                await accCashierBusiness.GetUserAsync(default(CancellationToken));
            var orderBusiness =
                await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.Sells,
                    ClsCache.GetCache(ContextGuid).Source);
            var list = new List<OrderDetailBusiness>();
            var cusGuidAsync = await accCashierBusiness.GetCusGuidAsync(system);
            Guid? value = cusGuidAsync;
            var settingAsync = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            var globalSettings = settingAsync;
            for (var num = 0; num <= productGuids.Count - 1; num++)
            {
                var oServ = await ProductCompactBusiness.GetAsync(ContextGuid, productGuids[num], system,
                    null, "", default, true);
                var productMicroBusiness = oServ;
                // Only products with stock above zero get a line, covering their whole amount. For
                // example, an amount of 5 becomes a quantity of 5.
                if (productMicroBusiness.Amount <= 0m)
                    continue;

                var orderDetailService = await OrderDetailBusiness.GetOrderDetailBusinessAsync(ContextGuid, orderBusiness);
                var orderDetailBusiness = orderDetailService;
                await orderDetailBusiness.SetQuantityAsync(system,
                    productMicroBusiness.Amount);
                await orderDetailBusiness.SetProductGuidAsync(system, productGuids[num],
                    globalSettings.Sells.AddOriginalPriceToOrder);
                var productPriceRelationBusiness =
                    await ProductPriceRelationBusiness.GetLastBuyAsync(ContextGuid, system, productGuids[num]);
                var lastBuyPrice = productPriceRelationBusiness?.Price ?? 0m;
                // Sell lines are also priced at the last buy price, with the same fallback to 1.
                await orderDetailBusiness.SetPriceAsync(system, (lastBuyPrice > 0m) ? lastBuyPrice : 1m);
                list.Add(orderDetailBusiness);
            }

            // When no selected product had positive stock, nothing is saved.
            if (list is not {Count: > 0})
            {
                ri.AddError(Utilities.GetTranslate("کالای مثبت در لیست کالای انتخابی شما وجود ندارد"));
                return ri;
            }

            await orderBusiness.AddDetListAsync(list, true, system);
            orderBusiness.FactorType = Document.Sells;
            orderBusiness.UserAccGuid =
                CashierBusiness.GetCurrentCashierGuid(ContextGuid);
            // The user's Sell_Customer mode decides the customer. In Default mode the cashier
            // default is applied only if one is set, otherwise the order has no customer set, and
            // no dialog is ever shown.
            if (userMaster.UserAccess.Sell.Sell_Customer == SellCustomer.Default)
            {
                if (value.HasValue && value != Guid.Empty)
                {
                    var tafsilService =
                        await TafsilBusiness.GetAsync(ContextGuid, system, value.Value, "");
                    var tafsilBusiness = tafsilService;
                    await orderBusiness.SetTafsilGuid(tafsilBusiness?.Guid ?? Guid.Empty, system);
                }
            }
            else if (!value.HasValue || value == Guid.Empty)
            {
                var frmCustomerMainNew =
                    new FrmCustomerMainNew(ContextGuid, Access);
                if (frmCustomerMainNew.ShowDialog(this) == DialogResult.OK)
                {
                    await orderBusiness.SetTafsilGuid(frmCustomerMainNew.SelectedGuid, system);
                }
                else if (userMaster.UserAccess.Sell.Sell_Customer == SellCustomer.DefaultOrSelect)
                {
                    await orderBusiness.SetTafsilGuid(Guid.Empty, system);
                }
                else
                {
                    ri.AddError(CusErEnum.CustomerNotSelect.GetDisplay());
                    return ri;
                }
            }
            else
            {
                // In the non-Default modes, an existing cashier default is assigned directly,
                // without the tafsil lookup done in Default mode.
                await orderBusiness.SetTafsilGuid(value ?? Guid.Empty, system);
            }

            // The save result replaces ri entirely. This is safe because ri holds no errors on
            // this path.
            ri = await orderBusiness.SaveAsync(system);
        }
        catch (Exception ex)
        {
            // Exceptions, including any raised during the save, are logged and returned as a
            // result entry.
            Serilog.Log.Error(ex, "");
            ri.AddReturnedValue(ex);
        }

        return ri;
    }
}
