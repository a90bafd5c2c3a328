/*
 * Part of the invoice form that tints the form by document type from the current cashier's
 * settings, reapplies a price level to every invoice row, refreshes the visitor label from the
 * order's B1TafsilGuid, turns scanned barcodes into new grid rows, and checks whether an invoice
 * with taxable items but no tax amount should go ahead. Each method reads or changes the shared
 * _order and the form's ContextGuid and system values. Every method catches its own exceptions and
 * sends them to WebErrorLog, so no failure reaches the caller or the UI event loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Accounting;
using AccountingDal.Accounting;
using AccountingUi.BarCode;
using AccountingUi.BaseForm;
using AccountingUi.Common;
using AccountingUi.factor.imeiDisk;
using AccountingUi.HelperForms.ConvertToAccSection;
using AccountingUi.HelperForms.ConvertToAccSection.Transport;
using AccountingUi.HelperForms.frm_GroupHead;
using AccountingUi.KardexUi;
using AccountingUi.Kiosk.DarkMode.Classes;
using AccountingUi.Kiosk.DarkMode.Gallery;
using AccountingUi.Properties;
using AccountingUi.Receipt.RowA4;
using AccountingUi.Report_Forms.FiFoReportsUi.Service;
using AccountingUi.ReportDashboard;
using AccountingUi.Tafsil;
using AccountingUi.Tafsil.SearchCode;
using AccountingUi.TodayOperation;
using AccountingUi.VerticalOrder;
using BackUpDLL;
using CheckRPT;
using CheckRPT.Interface;
using CheckRPT.Model;
using CommonModels;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.BusinessIcp;
using EntityCache.Business.Logistics;
using EntityCache.Business.Products;
using EntityCache.Business.Vitrin;
using EventsCenter;
using EventsCenter.EventArguments.PosEvenArg;
using ExcelDataReader;
using FormCustom;
using FormCustom.Constants;
using FormCustom.Parts;
using HelperCoreService.Models.BaseResults;
using HelperCoreService.Models.SearchModels;
using Microsoft.Extensions.Logging;
using Microsoft.VisualBasic;
using Modem.Lib;
using Newtonsoft.Json;
using Pos2PC;
using Pos2PC.Payment;
using PrintV6.Views.Receipt;
using Telerik.WinControls.UI;
using NewPack = Pos2PC.NewPack;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Service;
using PacketParser.Service.Base;
using PacketParser.Service.IService;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using PayamakService;
using Point = System.Drawing.Point;
using Shap = BehComponents.Shape.Shape;
using System.Runtime.CompilerServices;
using EntityCache.Business.NPs.NPC.BusinessLayer;
using Microsoft.Extensions.DependencyInjection;
using Payamak_Hesabdari;
using PayamakUi.Contracts.Server;
using AccountingUi.ActionDocument;
using AccountingUi.HelperForms;
using CheckRPT.Model.Enum;
using AccConstants = EntityCache.Constants.AccConstants;

namespace AccountingUi.factor
{
    public partial class Frm_Factor : PayamakUi.MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Picks a colour setting by document type and hands it, as an RGB-converted value, to the
        /// colour-applying overload together with a token. Any earlier token is cancelled first, so
        /// a newer call supersedes an older one. The new token also cancels itself after 60000 ms.
        /// Document types without a case leave the colour unchanged.
        /// </summary>
        private async Task SetColorFrmFactorAsync(Document strFactorType)
        {
            try
            {
                _changeUiColorToken?.Cancel();
                _changeUiColorToken = new CancellationTokenSource(60000);
                CancellationToken cancellationToken = _changeUiColorToken.Token;
                // Cashier settings are looked up for this form's context, so each cashier can
                // define its own palette per document type.
                var getCurrentCashierInfo =
                     await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                switch (strFactorType)
                {
                    case Document.Buy:
                        {
                            SetColorFrmFactorAsync(AggregatorExtention.RGBConverter(getCurrentCashierInfo.Settings.Order.OrderBuyColor), cancellationToken);
                            break;
                        }
                    case Document.Zayeat:
                        {
                            SetColorFrmFactorAsync(AggregatorExtention.RGBConverter(getCurrentCashierInfo.Settings.Order.OrderZayeatColor), cancellationToken);
                            break;
                        }
                    case Document.Sell:
                        {
                            // A sell invoice that has exported production items (ExportCount above
                            // zero) uses the related-production colour instead of the plain sell
                            // colour. A missing _order or Tolid counts as not exported.
                            if (_order?.Tolid?.ExportCount > 0)
                            {
                                SetColorFrmFactorAsync(AggregatorExtention.RGBConverter(getCurrentCashierInfo.Settings.Order.RelatedTolidColor), cancellationToken);
                            }
                            else
                            {
                                SetColorFrmFactorAsync(AggregatorExtention.RGBConverter(getCurrentCashierInfo.Settings.Order.OrderSellColor), cancellationToken);
                            }
                            break;
                        }
                    case Document.SellBack:
                        {
                            SetColorFrmFactorAsync(AggregatorExtention.RGBConverter(getCurrentCashierInfo.Settings.Order.OrderBackSellColor), cancellationToken);
                            break;
                        }
                    case Document.BuyBack:
                        {
                            SetColorFrmFactorAsync(AggregatorExtention.RGBConverter(getCurrentCashierInfo.Settings.Order.OrderBackBuyColor), cancellationToken);
                            break;
                        }
                    case Document.SellPish:
                        {
                            SetColorFrmFactorAsync(AggregatorExtention.RGBConverter(getCurrentCashierInfo.Settings.Order.PishFactorColor), cancellationToken);
                            break;
                        }
                    case Document.Guaranty:
                        {
                            SetColorFrmFactorAsync(AggregatorExtention.RGBConverter(getCurrentCashierInfo.Settings.Order.OrderAmaniVorodColor), cancellationToken);
                            break;
                        }
                    case Document.BackGuaranty:
                        {
                            SetColorFrmFactorAsync(AggregatorExtention.RGBConverter(getCurrentCashierInfo.Settings.Order.OrderAmaniKhorojColor), cancellationToken);
                            break;
                        }
                }

                cancellationToken = default;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Sets the given price level on each invoice row in turn, awaiting one row before starting
        /// the next. A null or empty row list does nothing. Because the loop is inside the try, an
        /// exception on one row skips all later rows and is only logged.
        /// </summary>
        public async Task SetListPriceTypeAsync(Guid priceLevelGuid)
        {
            try
            {
                if (_order?.ListKala?.Any() == true)
                {
                    foreach (var item in _order.ListKala)
                    {
                        await item.SetPriceTypeAsync(system, priceLevelGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Ignores the typed text itself and reads the visitor from the order's B1TafsilGuid. A
        /// matching tafsil name goes into LBLVisitor, and an unknown guid clears the label. When no
        /// visitor guid is set, the label is left as it was.
        /// </summary>
        private async void TXTVisitor_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (_order?.B1TafsilGuid != null && _order.B1TafsilGuid != Guid.Empty)
                {
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, _order?.B1TafsilGuid ?? Guid.Empty, "");
                    LBLVisitor.Text = tafsil?.Name ?? "";
                }
                // Any edit marks the form as changed, even when no visitor lookup ran.
                IsFormContentsChanged = true;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }

        }

        #region BarCode

        /// <summary>
        /// Handles a detected barcode by first letting the kiosk helper try it as a total barcode.
        /// When that fails or returns false, the product is resolved and added as one grid row. The
        /// quantity starts at the local OrderSellDefaultQT setting and the price starts at 0.
        /// </summary>
        private async void _BarCode_BarCodeDetectEvent(string barcode)
        {
            try
            {
                CancellationToken cancellationToken = new CancellationTokenSource(60000).Token;
                var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                decimal quantity = settings.Sells.OrderSellDefaultQT;
                decimal price = 0;
                var kiosk = new clsKiosk(ContextGuid, this, _order, reportsService, barcode);
                var totalBarCode = await kiosk.TotalBarcodeAsync();
                // A successful total-barcode result means the kiosk helper has dealt with the
                // scan, so nothing more is added here.
                if (!totalBarCode.HasError && totalBarCode.value)
                {
                }
                else
                {
                    // The first lookup treats the cleaned, trimmed barcode text as a product key.
                    // A decoded barcode below replaces this result.
                    ProductCompactBusiness? prdCompactInfo = await ProductCompactBusiness.GetAsync(ContextGuid, PacketParser.Text.FixString(barcode).Trim(), system);
                    // Barcode2StrFactorAsync can decode a barcode that carries its own product,
                    // quantity and price. When it reports an error, no row is added, even if the
                    // direct lookup found a product.
                    var barCodeInfo = await CLSFactor.Barcode2StrFactorAsync(ContextGuid, this, _order, barcode, cancellationToken, Access);
                    if (barCodeInfo.HasError == false)
                    {
                        if (barCodeInfo.value != null)
                        {
                            prdCompactInfo = await ProductCompactBusiness.GetAsync(ContextGuid, barCodeInfo.value.ProductGuid, system);
                            quantity = barCodeInfo.value.Quantity;
                            price = barCodeInfo.value.Price;
                        }
                        if (prdCompactInfo != null)
                        {
                            // For example, a default quantity of 0 with no decoded quantity
                            // becomes 1, so a scan never adds an empty row.
                            if (quantity <= 0)
                            {
                                quantity = 1;
                            }
                            // A price of zero or less is replaced by the product's sell price for
                            // the order's price type. Without a price type the row is added at the
                            // price it already has, such as 0.
                            if (price <= 0 && (_order?.PriceTypeGuid ?? Guid.Empty) != Guid.Empty)
                            {
                                price = (await prdCompactInfo.GetSellAsync(system, _order.PriceTypeGuid.Value));
                            }
                            // The product's tax percent is passed along with its own discount
                            // percent when the row is added to the grid.
                            decimal taxValue = await clsOrder.MaliatPercentAsync(prdCompactInfo, cancellationToken);
                            await DGrid.AddStoreInvoiceAsync(prdCompactInfo.Guid, price, quantity, prdCompactInfo.DiscountPercent, taxValue, false);
                        }
                    }
                    prdCompactInfo = null;
                    barCodeInfo = null;
                }

                cancellationToken = default;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns whether the invoice may go ahead as far as VAT is concerned. Only Sell, Buy,
        /// SellBack and BuyBack invoices are checked, and all other types pass. An invoice with at
        /// least one taxable product whose percent is above zero, but a tax box value of zero or
        /// less, needs the user to answer Yes to the dialog. Any exception is logged and gives
        /// false.
        /// </summary>
        private async Task<bool> TaxOKAsync()
        {
            try
            {
                using JaegerMonitor monitor = new JaegerMonitor(nameof(TaxOKAsync));
                if (_order.FactorType is Document.Sell or Document.Buy or Document.SellBack or Document.BuyBack)
                {
                    List<decimal> taxRateList = new List<decimal>();
                    IReadOnlyList<OrderDetailBusiness> orderDetailBusinesses = _order?.ListKala ?? new List<OrderDetailBusiness>();
                    foreach (OrderDetailBusiness item in orderDetailBusinesses)
                    {
                        if (item == null) continue;
                        ProductCompactBusiness? prdInfo = await item.GetPrdInfoAsync();
                        // Rows whose product info is missing or not flagged IsTax are skipped, so
                        // their percents never count.
                        if (prdInfo?.IsTax != true) continue;
                        decimal taxPercent = await prdInfo.GetTaxPercentAsync();
                        taxRateList.Add(taxPercent);
                    }

                    // FirstOrDefault on decimals gives 0 when no rate is positive, so a list of
                    // [0, 0] leads to taxRate 0 and an early true. A list of [0, 9] gives 9 and
                    // goes on to the tax amount check.
                    decimal? taxRate = taxRateList?.FirstOrDefault(q => q > 0);

                    if (taxRate == null || taxRate == 0)
                        return true;
                    // Only the tax amount shown in TXTTaxPrice is checked here. The row-level tax
                    // values are not added up again.
                    if (TXTTaxPrice.Value <= 0m)
                        return MessageBox.Show(this, PacketParser.Utilities.GetTranslate("آیا فاکتور بدون مبلغ مالیات برارزش افزوده ثبت شود ؟"),
                                PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Yes;
                    return true;
                }
                return true;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
            return false;
        }

        #endregion
    }
}
