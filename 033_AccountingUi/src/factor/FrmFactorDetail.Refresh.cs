/*
 * Refreshes the factor-detail form's price, unit and reference fields from product and kardex
 * data. RefreshCurrentFormAsync loads prices and percentages for the product, then posts a
 * UI-thread update that refills CMBPrice and writes the chosen price and percentages into _str. A
 * shared TokenRefresh source lets a newer refresh silence an older posted update. RefreshVahed
 * lays out the quantity boxes for single- or multi-unit products, and ShowLinkedSellsAsync copies
 * a kardex row picked in a dialog into _str before redrawing.
 */
using EntityCache;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Factor;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using Serilog;

namespace AccountingUi.factor
{
    public partial class FrmFactorDetail : AccountingBaseForm
    {
        public async Task RefreshCurrentFormAsync(CancellationToken token, ProductCompactBusiness temp, AccGlobalSettings setting)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                // Cancelling the previous source makes any update it already posted return early.
                // The 60000 ms timeout also cancels this refresh's own update if it runs more than
                // a minute later.
                TokenRefresh?.Cancel();
                TokenRefresh = new CancellationTokenSource(60000);
                var refreshFormToken = TokenRefresh.Token;

                // A null _OriginalOrder or a null PriceTypeGuid both become Guid.Empty here, so
                // GetSellAsync is skipped in either case.
                if (temp != null && (_OriginalOrder?.PriceTypeGuid ?? Guid.Empty) != Guid.Empty)
                {
                    await temp.GetSellAsync(_OriginalOrder.PriceTypeGuid.Value,
                        setting.Sells.AddOriginalPriceToOrder,
                        refreshFormToken);
                }

                // The price is chosen in this order: the entry for this product, then for
                // BijakSabt the last entry, then for FactorHazinehSabt the AverageBuy level. If
                // _lstPrice is null, filtered stays null. _str.MasterOrder is read without a null
                // check, so it must be set.
                var filtered = _lstPrice?.FirstOrDefault(x => x.ProductGuid == _str.ProductGuid);

                if (filtered == null && _str.MasterOrder.FactorType == Document.BijakSabt)
                {
                    //برای بیجک ها به جای مبلغ با نوع قیمت آن بیجک، مبلغ آخرین بیجک را در فاکتور قرار می دهیم                            
                    filtered = _lstPrice?.LastOrDefault();
                }

                if (filtered == null && _str.MasterOrder.FactorType == Document.FactorHazinehSabt)
                {
                    //برای فاکتور هزینه ها به جای مبلغ با نوع قیمت آن، مبلغ میانگین خرید را در فاکتور قرار می دهیم                            
                    filtered = _lstPrice?.FirstOrDefault(q => q.Guid == ParentDefaults.PriceLevel.AverageBuy);
                }

                // When temp is null, every percentage stays 0 and SetProductProperties receives
                // zeros.
                decimal b1Percent = 0;
                decimal b2Percent = 0;
                decimal b3Percent = 0;
                decimal b4Percent = 0;
                decimal taxPercent = 0;
                decimal avarezPercent = 0;

                if (temp != null)
                {
                    // The percentages are fetched one after another, all under the refresh token.
                    b1Percent = await temp.GetBPercent1Async(refreshFormToken);
                    b2Percent = await temp.GetBPercent2Async(refreshFormToken);
                    b3Percent = await temp.GetBPercent3Async(refreshFormToken);
                    b4Percent = await temp.GetBPercent4Async(refreshFormToken);
                    taxPercent = await temp.GetTaxPercentAsync(refreshFormToken);
                }

                // BeginInvoke posts the lambda to the UI thread and does not wait for it, so this
                // method returns before the combo box and _str change. The Task the lambda returns
                // is not observed, which is why it has its own try/catch.
                BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        // While InitLocked is set, or once a newer refresh has started, the posted
                        // update does nothing.
                        if (InitLocked || refreshFormToken.IsCancellationRequested)
                            return;

                        // 1. پاک کردن و پر کردن مجدد CMBPrice (همانند قبل، جهت درج قیمت مرجع در معرض دید کاربر)
                        CMBPrice.Items.Clear();
                        // Items go in as BuyLast first, then the filtered price, then the rest.
                        // Item 0 is therefore BuyLast whenever temp is set. That item is the
                        // fallback price when filtered is null. Because "N0" rounds, a BuyLast of
                        // 1234.6 is shown as "1,235" and parsed back as 1235.
                        if (temp != null)
                            CMBPrice.Items.Add(temp.BuyLast.ToString("N0"));

                        if (filtered != null)
                            CMBPrice.Items.Add(filtered.PriceDivideZarib.ToString("N0"));

                        // Excluding filtered keeps its price from appearing twice. A null
                        // _lstPrice adds nothing.
                        foreach (var item in _lstPrice?.Where(q => q != filtered) ?? new List<ProductPriceRelationModel>())
                            CMBPrice.Items.Add(item.PriceDivideZarib.ToString("N0"));

                        // 2. مقدار دهی خودکار قیمت واحد هنگام اجرای فرم (اگر قیمت در آیتم‌های لیست وجود داشت)، در غیر این صورت از ComBox استفاده می‌شود
                        if (filtered != null)
                            _str.SetPrice(system, filtered.PriceDivideZarib);
                        else if (CMBPrice.Items.Count > 0)
                            await _str.SetPriceAsync(system, decimal.Parse(CMBPrice.Items[0].ToString()));

                        // The percentages are applied after the price.
                        _str.SetProductProperties(
                            b1Percent: b1Percent,
                            b2Percent: b2Percent,
                            b3Percent: b3Percent,
                            b4Percent: b4Percent,
                            tax: taxPercent,
                            avarez: avarezPercent
                        );
                    }
                    catch (Exception exception)
                    {
                        // Failures in the posted update are logged and dropped.
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                // Exceptions are logged, never rethrown, so callers cannot see a failed refresh.
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Reloads the units and then places LBLVahed2 and fills the quantity boxes. _str is
        /// dereferenced without a check at the multi-unit test, so a null _str ends up in the
        /// catch.
        /// </summary>
        public async Task RefreshVahed(CancellationToken token = default)
        {
            try
            {
                if (IsDisposed)
                    return;
                if (token.IsCancellationRequested)
                    return;

                await LoadVahedAsync(false);

                if (LBLVahed2.Text != _str?.ProductVahed)
                    LBLVahed2.Text = _str?.ProductVahed;

                if (await _str.GetIsMultivahedAsync())
                {
                    // The label sits 6 pixels left of the active box. For example,
                    // TXTQuantity2.Left 200 and a label width 40 give x = 154.
                    LBLVahed2.Location = new Point(TXTQuantity2.Left - 6 - LBLVahed2.Width, LBLVahed2.Top);
                    // When Quantity2String is non-empty, TXTQuantity shows Quantity2String and
                    // TXTQuantity2 shows QuantityString. The Focused checks leave a box alone
                    // while the user is typing in it.
                    if (!string.IsNullOrEmpty(_str.Quantity2String))
                    {
                        if (!TXTQuantity.Focused)
                            TXTQuantity.Text = _str.Quantity2String;

                        if (!TXTQuantity2.Focused)
                            TXTQuantity2.Text = _str.QuantityString;
                    }
                    else
                    {
                        if (!TXTQuantity.Focused)
                            TXTQuantity.Text = _str.QuantityString;
                    }

                    // The sentence is assembled first and translated as a whole by GetTranslate.
                    LBLQ2.Text = ("هر " + _str.Unit2 + " معادل " +
                                  (await _str.GetV2ZaribAsync()).ToString(3) + " " +
                                  _str.ProductVahed).GetTranslate();
                }
                else
                {
                    LBLVahed2.Location = new Point(TXTQuantity.Left - 6 - LBLVahed2.Width, LBLVahed2.Top);
                    if (!TXTQuantity.Focused)
                        TXTQuantity.Text = _str.QuantityString;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Opens a modal frmProductKardex for the linked rows and returns unless the dialog ends
        /// with OK and a selected row.
        /// </summary>
        private async Task ShowLinkedSellsAsync(IEnumerable<KardexLinkedOrder> list, bool changeQuantity, CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var frm = new frmProductKardex(ContextGuid, list) { };
                if (frm.ShowDialog(this) != DialogResult.OK || frm.CurrentKardex == null)
                    return;

                // The reference and description are set even when changeQuantity is false.
                _str.ReferenceGuid = frm.CurrentKardex.DetailGuid;
                _str.Description = $" ارجاع به فاکتور فروش شماره {frm.CurrentKardex.Id2} مورخ {frm.CurrentKardex.DateSh}".GetTranslate();

                if (changeQuantity)
                {
                    // Quantity is set again after the unit changes, so the row's RemainQuantity is
                    // the final value either way.
                    await _str.SetQuantityAsync(system, frm.CurrentKardex.RemainQuantity, token);

                    if (frm.CurrentKardex.V2Guid != null && frm.CurrentKardex.V2Guid != Guid.Empty)
                    {
                        await _str.SetV2QtAsync(system, frm.CurrentKardex.V2Quantity, token);
                        await _str.SetVGuidAsync(system, frm.CurrentKardex.V2Guid, token);
                        await _str.SetQuantityAsync(system, frm.CurrentKardex.RemainQuantity, token);
                        // The unit combo and the second-quantity controls are made to match the
                        // row's unit.
                        CMBVahed.SelectedValue = frm.CurrentKardex.V2Guid.Value;
                        LBLQ2.Visible = LBLVahed1.Visible = TXTQuantity2.Visible = LBLVahed2.Visible = true;
                    }

                    // The price is applied last, after discount and tax, and CMBPrice shows the
                    // row's display string.
                    _str.Avarez = frm.CurrentKardex.Avarez;
                    await _str.SetDiscountAsync(system, frm.CurrentKardex.Discount, token);
                    _str.SetTax(system, frm.CurrentKardex.Tax, token);
                    await _str.SetPriceAsync(system, frm.CurrentKardex.SellUnitPrice, token);
                    CMBPrice.Text = frm.CurrentKardex.SellUnitPriceForDisplay;
                }

                // These toggles are only ever switched on, never off. This reveals tax, discount
                // or description fields that the copied row filled in.
                if (!CMSShowTax.Checked)
                {
                    if (_str.Tax != 0 || _str.Avarez != 0)
                        CMSShowTax.Checked = true;
                }

                if (_str.Discount != 0 && !CMSShowDiscount.Checked)
                    CMSShowDiscount.Checked = true;

                if (!TXTDescription.Visible && !ShowSayer.Checked)
                    ShowSayer.Checked = true;
                TXTDescription.Text = _str.Description;

                // Redraws the form once every field is set.
                Draw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
