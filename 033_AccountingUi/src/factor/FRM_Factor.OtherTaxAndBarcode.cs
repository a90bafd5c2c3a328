/*
 * Adds order-line handling to the factor form: re-pricing every line for a price level, refreshing
 * the visitor label, checking tax before saving, and turning a scanned barcode into a grid row.
 * Everything reads the shared `_order` and its `ListKala` lines. A scan is first offered to the
 * kiosk handler, then resolved to a product, whose quantity and price may come from data encoded
 * in the barcode. Each method logs exceptions instead of rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountingUi.BarCode;
using AccountingUi.Kiosk.DarkMode.Classes;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.CashDesks;
using EntityCache.Business.Products;
using EntityCache.Types.Lite;
using FormCustom;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Order;
using PacketParser.Controls;
using PacketParser.Entities;
using PacketParser.Helper;
using PacketParser.Kiosk;
using PacketParser.Settings.Accounting;
using PayamakUi;
using Serilog;
using System.Windows.Forms;
using System.Security.Cryptography;
using Telerik.WinControls;

namespace AccountingUi.factor;

public partial class FRM_Factor : MessageSenderCacheBaseForm
{
    #region GenereateTax

    /// <summary>
    /// Awaits `SetPriceTypeAsync` for each line in turn, so if one line throws, the lines before it
    /// are already updated and the rest are not.
    /// </summary>
    private async Task GenerateTax(Guid priceLevelGuid)
    {
        try
        {
            // `!= true` returns early for a null order, a null line list or an empty list.
            if (_order?.ListKala?.Any() != true)
                return;

            foreach (var dr in _order.ListKala)
            {
                await
                    dr.SetPriceTypeAsync(system, priceLevelGuid);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// As an async void handler, anything it does not catch here cannot be observed by its caller.
    /// When no `B1TafsilGuid` is set, the label keeps its previous text, but the form is still
    /// marked as changed.
    /// </summary>
    private async void TXTVisitor_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if ((_order?.B1TafsilGuid ?? Guid.Empty) != Guid.Empty)
            {
                var row = await TafsilBusiness.GetAsync(ContextGuid, system, _order?.B1TafsilGuid ?? Guid.Empty);
                LBLVisitor.Text = row?.Name ?? "";
            }
            
            IsFormContentsChanged = true;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }
    #endregion
    
    #region TaxOk

    /// <summary>
    /// Returns true for factor types outside the four listed, when no taxed product has a positive
    /// percent, or when `TXTTaxPrice` is positive. Otherwise it asks the user and returns their
    /// Yes; an exception gives false.
    /// </summary>
    private async Task<bool> TaxOKAsync()
    {
        using var jm = new JaegerMonitor("TaxOKAsync");
        try
        {
            if (_order.FactorType != Document.FactorForoosh && _order.FactorType != Document.FactorKharid && _order.FactorType != Document.FactorForooshPos && _order.FactorType != Document.FactorForoosheMoshtari)
                return true;
            var listmaliat = new List<decimal>();
            {
                IReadOnlyList<OrderDetailBusiness> readOnlyList = _order?.ListKala ?? new List<OrderDetailBusiness>();
                foreach (var drPrd in readOnlyList)
                {
                    if (drPrd == null)
                        continue;
                    ProductCompactBusiness pro =
                        await drPrd.GetPrdInfoAsync(PacketParser.Entities.EnSystem.Acc);
                    if (pro != null && pro.IsTax)
                    {
                        decimal tax = await pro.GetTaxPercentAsync();
                        listmaliat.Add(tax);
                    }
                }
            }
            // `FirstOrDefault` on decimals yields 0 for an empty list, which the next check treats
            // like null. For example, percents [0, 9] give 9, so the check continues to
            // `TXTTaxPrice`.
            var taxprd = listmaliat?.FirstOrDefault(q => q > 0) ?? null;
            if (taxprd is null or 0m) return true;
            return TXTTaxPrice.Value <= 0 ? MessageBox.Show(this, PacketParser.Utilities.GetTranslate("آیا فاکتور بدون مبلغ مالیات برارزش افزوده ثبت شود ؟"), PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Yes : true;
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

        return false;
    }

    #endregion
    
    #region TalkBarcode
    
    public async void BarcodeScan(string barcode)
    {
        try
        {
            // The token cancels after 60,000 ms and is passed to both barcode parsing and the
            // tax-percent lookup.
            CancellationToken ct = new CancellationTokenSource(60 * 1000).Token;
            var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            decimal qt = setting.Sells.OrderSellDefaultQT;
            decimal kalaPrc = 0;
            clsKiosk KW = new(ContextGuid, this, _order , reportsService, barcode);
            var _value = await KW.TotalBarcodeAsync();
            // The kiosk handler consumed the barcode when it returns no error and true, so nothing
            // more is added.
            if(!_value.HasError && _value.value)
                return;
            var kala = await ProductCompactBusiness.GetAsync(ContextGuid, PacketParser.Text.FixString(barcode).Trim(), system, true, "", null);
            var barExtra = await CLSFactor.Barcode2StrFactorAsync(ContextGuid, this, _order, barcode, ct, Access);
            if (barExtra.HasError)
                return;
            // Barcode-encoded data replaces the direct lookup's product and supplies the quantity
            // and price.
            if (barExtra.value != null)
            {
                kala = await ProductCompactBusiness.GetAsync(ContextGuid, barExtra.value.ProductGuid, system, null, "", default, true);
                qt = barExtra.value.Quantity;
                kalaPrc = barExtra.value.Price;
            }
            
            if (kala is null) return;
            // A zero or negative quantity from the barcode becomes 1.
            if(qt <= 0)
                qt = 1;
            // The order's price type is used only when the barcode gave no positive price; with no
            // price type the price stays 0.
            if (kalaPrc <= 0)
            {
                if ((_order?.PriceTypeGuid ?? Guid.Empty) != Guid.Empty)
                {
                    kalaPrc = await kala.GetSellAsync(_order.PriceTypeGuid!.Value);
                }
            }
            decimal maliat = await clsOrder.MaliatPercentAsync(kala,ct);
            await DGrid.AddStoreInvoiceAsync(kala.Guid, kalaPrc, qt, kala.DiscountPercent, maliat);   
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }
    
    #endregion
}
