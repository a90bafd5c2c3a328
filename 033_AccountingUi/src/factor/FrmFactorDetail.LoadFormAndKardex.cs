/*
 * Loads the invoice line window from its line (_str) and handles the product code box.
 * LoadFormAsync fills the discount and rate boxes and restarts the stock refresh. It then loads
 * the product's description, picture, stock, units and the cashier's last-used unit, and logs the
 * last step reached if anything fails. Pressing Enter in the code box looks the text up as a
 * product code, then as a barcode, then through the product list. When the line already holds that
 * product on a PishFactorForoosh invoice, Enter starts GetKardex in the background, which warns
 * about earlier linked sales of the product to the same party.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Assistance;
using AccountingUi.Products.Product;
using AccountingUi.Products.Variation;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using FormCustom;
using FormCustom.Waiting;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using static PacketParser.Text;
using Serilog;

namespace AccountingUi.factor
{
    public partial class FrmFactorDetail : AccountingBaseForm
    {
        
        private async Task LoadFormAsync(CancellationToken token)
        {
            // This is a step marker. Each stage sets it, and both catch blocks log it, so an error
            // shows how far the load got.
            var oopsLineCode = 1;
            try
            {
                // This check comes back before each stage, because any await can resume after the
                // form closed or the caller cancelled. Returning early leaves the remaining boxes
                // as they were.
                if (IsDisposed || token.IsCancellationRequested) return;

                PIC.Image = null;
                Timer1.Enabled = false;
                LBLWarning.Visible = false;

                oopsLineCode = 2;
                // A rate that is zero after rounding to two places leaves the box as it is. For
                // example, 0.004 rounds to 0.00 and is skipped, while 0.3 stays 0.30 and is
                // written.
                if (Math.Round(_str.DiscountPercent, 2) != 0m)
                {
                    oopsLineCode = 3;
                    TXTDiscountpercent.Text = _str.DiscountPercentString;
                }

                oopsLineCode = 4;
                if (IsDisposed || token.IsCancellationRequested) return;
                TXTAvarezPercent.Text = _str.AvarezPercentString;

                oopsLineCode = 5;
                if (PIC.Visible)
                {
                    PIC.Image = null;
                }

                oopsLineCode = 6;
                // Cancelling the previous source stops an older stock refresh that is still
                // running. The new source also cancels itself after 60000 ms, whatever happens to
                // token.
                _refreshMojodiToken?.Cancel();
                _refreshMojodiToken = new CancellationTokenSource(millisecondsDelay: 60000);

                var innerToken = _refreshMojodiToken.Token;
                oopsLineCode = 7;
                // This is awaited, so the stock refresh has read its data before the description
                // and picture load. RefreshMojodiAsync posts its display to the UI thread.
                await RefreshMojodiAsync(innerToken);

                oopsLineCode = 9;
                var txtDesc = txtServicePrdDescription;
                var productInfo = await _str.GetPrdInfoAsync();
                txtDesc.Text = productInfo?.Description;

                oopsLineCode = 10;
                TXTName.Text = _str.ProductName;

                oopsLineCode = 11;
                if (IsDisposed || token.IsCancellationRequested) return;

                // Only a line with a product gets units, a picture and stock. Without a product,
                // the unit box is hidden.
                if (_str.ProductGuid != Guid.Empty)
                {
                    oopsLineCode = 130;
                    if (IsDisposed || token.IsCancellationRequested) return;

                    oopsLineCode = 131;
                    if (_str is null) throw new NullReferenceException("_str is null!!");

                    oopsLineCode = 14;
                    if (IsDisposed || token.IsCancellationRequested) return;

                    await LoadVahedAsync(true);

                    // A failure loading the picture or stock is logged with the step and
                    // swallowed, so the code box, units and price locks below are still set.
                    try
                    {
                        oopsLineCode = 17;
                        ProductCompactBusiness? objCombo = null;
                        
                        if (_str is not null)
                        {
                            objCombo = await _str.GetPrdInfoAsync(system, token);

                            if (objCombo != null)
                            {
                                var pic = PIC;
                                pic.Image =
                                    await FileInfoCreator.LoadProductDefaultPictureAsync(objCombo, token);
                                // The product is fetched again by its Guid to read its Amount and
                                // unit name. When it is not found, 0 goes through
                                // NumberManager.AdadToHoroof and the unit name is left blank.
                                var prd =
                                    await ProductCompactBusiness.GetAsync(ContextGuid, objCombo.Guid, system,
                                        null, "", default, true);
                                LBLMojoodi.Text =
                                    $"{NumberManager.AdadToHoroof(prd?.Amount ?? 0)} {prd?.VahedName}";
                            }
                        }
                        
                        objCombo = null;

                    }
                    catch (Exception exp)
                    {
                        Log.Error(exp, "Error in Line " + oopsLineCode);
                    }
                }
                else
                {
                    CMBVahed.Visible = false;
                }

                oopsLineCode = 22;
                if (IsDisposed || token.IsCancellationRequested) return;

                if (!string.IsNullOrEmpty(_str?.ProductName))
                {
                    oopsLineCode = 23;
                    // The code box is overwritten unless the user is typing in it and its fixed
                    // text already equals the line's code, so text being typed is not replaced.
                    if (!txtIdProduct.Focused || FixString(txtIdProduct.Text) != _str.Code)
                    {
                        if (_str.ProductGuid != Guid.Empty)
                        {
                            txtIdProduct.Text = _str.Code;
                        }
                    }

                    oopsLineCode = 24;
                }

                TXTName.Text = _str.ProductName;
                oopsLineCode = 25;
                await LoadVahedAsync();

                oopsLineCode = 26;
                if (IsDisposed || token.IsCancellationRequested) return;

                // The current cashier's settings hold the unit last chosen for this product and
                // invoice type. Guid.Empty means none is stored, and the unit box keeps what
                // LoadVahedAsync chose.
                var cashierRetLast =
                    (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).Settings.Products
                    .GetLastVahedGUId(_str.ProductGuid, _str.MasterOrder.FactorType);
                if (cashierRetLast != Guid.Empty)
                {
                    oopsLineCode = 27;
                    CMBVahed.SelectedValue = cashierRetLast;
                }

                oopsLineCode = 28;
                if (IsDisposed || token.IsCancellationRequested) return;

                oopsLineCode = 30;
                // When _isShowBahayeVahed is set, the discount, tax and both visitor sections are
                // hidden, and their menu items and the price box are disabled.
                if (_isShowBahayeVahed)
                {
                    oopsLineCode = 31;
                    PNLDiscount.Visible = false;
                    PNLTax.Visible = false;

                    PNLVisitor.Visible = false;
                    PNLVisitor2.Visible = false;

                    CMSShowDiscount.Enabled = CMSShowBazaryab.Enabled =
                        CMSShowBazaryab2.Enabled = CMSShowTax.Enabled = false;
                    CMBPrice.Enabled = false;
                }

                if (IsDisposed || token.IsCancellationRequested) return;
                oopsLineCode = 32;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Exception in Line {oopsLineCode}");
            }
        }

        /// <summary>
        /// Warns about earlier sales of this product to the invoice's party. It runs only for the
        /// Accounting source, on a PishFactorForoosh invoice that has both a product and a party,
        /// and only when the BackSell2Sell setting is on. A missing setting counts as off.
        /// </summary>
        private async Task GetKardex(CancellationToken token)
        {
            try
            {
                if (EntityCache.ClsCache.GetCache(ContextGuid).Source != ENSource.Accounting) return;
                if (_str?.MasterOrder == null) return;
                if (_str.ProductGuid == Guid.Empty || _str.MasterOrder.TafsilGuid == Guid.Empty) return;
                if (IsDisposed || token.IsCancellationRequested ||
                    _str.MasterOrder.FactorType != Document.PishFactorForoosh) return;

                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                if (setting?.Factors?.BackSell2Sell != true || IsDisposed || token.IsCancellationRequested) return;

                var list = await KardexBusiness.GetAllLinkSellAsync(ContextGuid, _str.MasterOrder.TafsilGuid,
                    _str.ProductGuid,
                    _str.MasterOrder.GetDate(), token);

                if (list?.Any() != true)
                    return;
                
                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists.
                // It stops if the form is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // The messages are posted to the UI thread without waiting. Nothing observes the
                // posted task, so its errors are logged inside it.
                BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        if (list?.Any() != true) return;
                        var ret = list.Select(selector: x => new
                        {
                            SellDate = x.DateSh,
                            FactorInfo = x.Id2,
                            Amount = x.SellQuantity,
                            ProductName = _str.ProductName
                        }).ToArray();
                        // One sale gives one message with its date, invoice number and quantity.
                        // Several sales give the first sale's date and invoice number, followed by
                        // one product name per sale.
                        if (list.Count() == 1)
                        {
                            MessageBox.Show($@"شما کالا:{ret[0].ProductName}را در تاریخ:
                                                  {ret[0].SellDate} در فاکتور شماره:
                                                  {ret[0].FactorInfo}]به تعداد:
                                                  {ret[0].Amount} فروخته اید!");
                        }
                        else
                        {
                            MessageBox.Show(@$"شما کالاهای زیر را در تاریخ: {ret[0].SellDate} در فاکتور شماره:{ret[0].FactorInfo} فروخته اید!
{string.Join("\r\n", ret.Select(selector: x => x.ProductName).ToList())}");
                        }

                        // Five or more linked sales add a second message after the first one.
                        if (ret.Length >= 5)
                        {
                            MessageBox.Show(@"محدودیت تعداد در همان سند پشتیبانی نمی شود لطفا مقدار را بازبینی کنید");
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// An async void handler has no caller that could observe its exceptions, so they are
        /// logged here.
        /// </summary>
        private async void txtIdProduct_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                if (IsDisposed) return;
                // With the PRDCode setting on and focus in the code box, each key except Enter
                // (13) goes through Negasht and then FixString. If the result differs from the
                // key, both ignoring case and after fixing the key, the key is marked handled and
                // the converted text is sent with SendKeys.
                if (txtIdProduct.Focused && setting.Products.PRDCode && e.KeyChar != 13)
                {
                    var strNo = FixString(PacketParser.Text.Negasht(
                        e.KeyChar));
                    if (string.IsNullOrEmpty(strNo)) return;
                    if (strNo.Trim() != "")
                    {
                        if (strNo.ToUpper() != e.KeyChar.ToString().ToUpper())
                        {
                            if (strNo.Trim() !=
                                FixString(e.KeyChar.ToString()).Trim())
                            {
                                e.Handled = true;
                                System.Windows.Forms.SendKeys.Send(strNo);
                            }
                        }
                    }
                }

                // Enter can arrive as 13 or as '\n', and either one commits the code.
                if (e.KeyChar == 13 ||
                    e.KeyChar == '\n')
                {
                    e.Handled = true;

                    // The typed text is looked up only when the line has no product or the fixed
                    // text differs from its code. It is tried first as a product code, then as a
                    // barcode, and last through the product list.
                    if (_str.ProductGuid == Guid.Empty ||
                        FixString(txtIdProduct.Text) != _str.Code)
                    {
                        await _str.SetCodeAsync(txtIdProduct.Text, system, setting.Sells.AddOriginalPriceToOrder);
                        if (_str.ProductGuid == Guid.Empty ||
                            FixString(txtIdProduct.Text) != _str.Code)
                        {
                            var prodGuid =
                                (await BarcodeBusiness.GetAsync(ContextGuid, FixString(this.txtIdProduct.Text)))
                                ?.PrdGuid ?? Guid.Empty;
                            if (IsDisposed) return;
                            if (prodGuid == Guid.Empty)
                            {
                                // If the user picks nothing from the list, Tab moves focus on and
                                // the code text is selected for retyping. This skips the quantity
                                // focus below.
                                if (!await SelectProductOrServiceAsync())
                                {
                                    System.Windows.Forms.SendKeys.Send("{Tab}");
                                    txtIdProduct.SelectAll();
                                    return;
                                }
                            }
                        }
                    }
                    else if (_str.MasterOrder.FactorType == Document.PishFactorForoosh &&
                             _str.ProductGuid != Guid.Empty)
                    {
                        // An unchanged code on a PishFactorForoosh invoice checks linked sales
                        // again. The previous check is cancelled, and the new one gets its own
                        // 60-second source and runs on the thread pool without being awaited.
                        _kardexToken?.Cancel();
                        _kardexToken = new CancellationTokenSource(60000); //60 seconds
                        var token = _kardexToken.Token;
                        Task.Run(async () => await GetKardex(token));
                    }
                
                    // Focus goes to the quantity box when it is enabled and visible. Otherwise Tab
                    // moves to the next control.
                    if (TXTQuantity.Enabled && TXTQuantity.Visible)
                        TXTQuantity.Focus();
                    else
                        System.Windows.Forms.SendKeys.Send("{Tab}");
                
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
   
    }
}
