/*
 * Handles three events of the factor detail form: key presses in the product-code box, leaving the
 * quantity box, and the sell-price button. On Enter, the typed code is looked up in three steps:
 * first through _str.SetCodeAsync, then through the barcode table, and finally through a product
 * picker; focus then moves on. Leaving the quantity box can open a decimal-quantity dialog when
 * the chosen Moein is Tedadi, and a serial dialog when the product is serial-tracked. Background
 * work for Faktor_SellBackOrder runs under the shared _kardexToken, which each new run cancels and
 * replaces.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Decimal;
using AccountingUi.Products.Serial;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Entities.Accounting;
using FormCustom;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;
using Text = PacketParser.Text;
namespace AccountingUi.factor
{
    public partial class FrmFactorDetail : AccountingBaseForm
    {
        /// <summary>
        /// بارکد خوان
        /// </summary>
        private async void TXTIdProduct_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The handler is async void, so nothing awaits it; the catch at the end logs any
            // failure instead of letting it escape to the UI thread.
            try
            {
                // Settings are read on every key press, and the form can close during the await,
                // so disposal is checked before any control is touched.
                var _qAcc = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);
                if (base.IsDisposed)
                    return;

                // Typed characters are converted only while the box has focus and the PRDCode
                // setting is on; Enter is excluded so it reaches the lookup branch below.
                if (txtIdProduct.Focused && (_qAcc.Products.PRDCode && e.KeyChar != '\r'))
                {
                    // An empty conversion result means there is nothing to substitute, so the key
                    // is left alone.
                    string ee = Text.FixString(Text.Negasht(e.KeyChar));
                    if (string.IsNullOrEmpty(ee))
                        return;

                    // The key is replaced only when the converted text differs from the typed
                    // character both case-insensitively and after FixString; otherwise the
                    // original key passes through.
                    if (ee.Trim() != "" && ee.ToUpper() != e.KeyChar.ToString().ToUpper())
                        if (ee.Trim() != Text.FixString(e.KeyChar.ToString()).Trim())
                    {
                        e.Handled = true;
                        SendKeys.Send(ee);
                    }
                }

                // Enter or line feed finishes code entry and starts the lookup.
                if (e.KeyChar == '\r' || e.KeyChar == '\n')
                {
                    e.Handled = true;

                    // The lookup runs only when no product is loaded or the fixed text no longer
                    // matches the loaded code, so pressing Enter again on the same code skips it.
                    if (_str.ProductGuid == Guid.Empty || (Text.FixString(txtIdProduct.Text) != _str.Code))
                    {
                        // SetCodeAsync tries to load the product for the typed code, passing the
                        // AddOriginalPriceToOrder setting.
                        await _str.SetCodeAsync(txtIdProduct.Text, system, _qAcc.Sells.AddOriginalPriceToOrder);

                       
                        // The same test is repeated after SetCodeAsync; if it still fails, the
                        // code is tried as a barcode, and a missing barcode record becomes
                        // Guid.Empty.
                        if (_str.ProductGuid == Guid.Empty || (Text.FixString(txtIdProduct.Text) != _str.Code))
                        {
                            var Barcode = (await BarcodeBusiness.GetAsync(ContextGuid, Text.FixString(txtIdProduct.Text)))?.PrdGuid ?? Guid.Empty;
                            if (base.IsDisposed)
                                return;

                            //اینجا کالایی یافته نشده است بنابر این جدول کالا را باز می کنیم
                            if (Barcode == Guid.Empty)
                            {
                                // The picker returns false when nothing is chosen; the text is
                                // then selected for retyping, and the early return skips the focus
                                // move at the end.
                                if (!await SelectProductOrServiceAsync())
                                {
                                    //اگر  از هیچ کالایی انتخاب نشده باشد
                                    txtIdProduct.Focus();
                                    txtIdProduct.SelectAll();
                                    return;
                                }
                            }
                        }
                    }
                    else if (_str.MasterOrder.FactorType == Document.Faktor_SellBackOrder && _str.ProductGuid == Guid.Empty)
                    {
                        //ثبت خودکار فرآورده فروش
                        _kardexToken?.Cancel();
                        // Any earlier background run is cancelled first; the new source also
                        // cancels itself after 60000 ms, which is 60 seconds.
                        _kardexToken = new CancellationTokenSource(60000);
                        var token = _kardexToken.Token;
                        // The work runs on the thread pool and is discarded, so the handler moves
                        // focus without waiting for it.
                        _ = Task.Run(async () =>
                        {
                            try
                            {
                                // det starts as the current detail, and the token checks after
                                // each await stop a run once a newer run has replaced it.
                                var det = _str;
                                await det.MasterOrder.OpenAsync();
                                if (token.IsCancellationRequested)
                                    return;

                                // A serial is obtained for the detail's Down and its master order,
                                // and it is applied before any referenced order is read.
                                var serial = await SellSerialBusiness.SerialForFish(det.Down, det.MasterOrder);
                                if (token.IsCancellationRequested)
                                    return;

                                await this.SetSerialAsync(serial);
                                ProductJson product = null;
                                // When the master points at another document, det is replaced by a
                                // deep clone, so the referenced order's BarcodeType and
                                // MaliatPersent are copied onto that order rather than onto _str.
                                if (det.MasterOrder.SatrDocGuid is { } stGuid)
                                {
                                    det = det.CloneDeep();
                                    var masters = await OrderBusiness.GetAsync(ContextGuid, stGuid);
                                    masters.BarcodeType = det.BarcodeType;
                                    masters.MaliatPersent = det.MasterOrder.MaliatPersent;
                                    // A detail is built from the referenced order only for Sell
                                    // details that have a ReferenceGuid; otherwise product stays
                                    // null.
                                    if (masters != null && det.ReferenceGuid != null && det.Down == DetailDown.Sell)
                                    {
                                        product = await masters.TryCreateDetailWithReferenceDaryafti(ContextGuid, this.MyCnn, det.Guid, token, Modes.New);
                                    }

                                }

                                if (token.IsCancellationRequested)
                                    return;

                                // SetProduct merges the built product, or null, with det before
                                // the child record is inserted; the insert is tagged with the form
                                // caption.
                                product = this.SetProduct(product, det);
                                var insp = await product.InsertChildAsync(ContextGuid, text: $"در صفحه {FormCaption} صفحه");
                                if (token.IsCancellationRequested)
                                    return;



                            }
                            catch (Exception ex3)
                            {
                                Log.Error(ex3, "");
                            }
                        });

                    }

                    // Focus goes to the warehouse combo when it is usable, then to the quantity
                    // box, and otherwise a Tab moves to the next control.
                    if (CMBAnbar.Enabled && CMBAnbar.Visible)
                        CMBAnbar.Focus();
                    else if (TXTQuantity.Enabled && TXTQuantity.Visible)
                        TXTQuantity.Focus();
                    else
                        SendKeys.Send("{Tab}");

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }




        private async void TXTQuantity_Leave(object sender, EventArgs e)
        {
            // line is updated as a breadcrumb and written to the log as #Line_n, which shows how
            // far the handler got before an exception.
            int line = 0;
            try
            {
                if (string.IsNullOrEmpty(TXTQuantity.Text))
                    return;

                // Dots are replaced with slashes, so "2.5" becomes "2/5".
                TXTQuantity.Text = TXTQuantity.Text.Replace(".", "/");
                line = 1;

               
                // The Moein and decimal step needs a product; without one, the handler goes
                // straight to the warehouse info check.
                if (_str.ProductGuid != Guid.Empty)
                {
                    line = 2;
                    var TedadiMoein = Guid.Empty;
                    var cus = await _str.MasterOrder.GetCustomerBusinessAsync(EnSystem.Accounting);
                    line = 5;
                    // A missing customer or group becomes a lookup with Guid.Empty instead of a
                    // null dereference.
                    var grp = await CusGroupBusiness.GetAsync(this.ContextGuid, cus?.GroupGuid??Guid.Empty);
                    var tfsg = await TafsilGroupBusiness.GetAsync(this.ContextGuid, grp?.TafsilGroupGuid??Guid.Empty, this.system);
                    line = 10;
                    
                    if (base.IsDisposed)
                        return;

                    // The Moein is taken from the tafsil group according to the factor type; any
                    // other type leaves Guid.Empty, and no decimal dialog is shown.
                    switch (_str.MasterOrder.FactorType)
                    {

                        case Document.Faktor_SellOrder:
                            line = 15;
                            TedadiMoein = tfsg?.MoeinSellGuid ?? Guid.Empty;
                            break;

                        case Document.Faktor_BuyOrder:
                            line = 20;
                            TedadiMoein = tfsg?.MoeinBuyGuid ?? Guid.Empty;
                            break;

                        case Document.Faktor_BuyBackOrder:
                            line = 25;
                            TedadiMoein = tfsg?.MoeinBackBuyGuid ?? Guid.Empty;
                            break;

                        case Document.Faktor_SellBackOrder:
                            line = 30;
                            TedadiMoein = tfsg?.MoeinBackSellGuid ?? Guid.Empty;
                            break;
                    }

                    line = 40;
                    MoeinBusiness moein = null;
                    if (TedadiMoein != Guid.Empty)
                        moein = await MoeinBusiness.GetAsync(ContextGuid, TedadiMoein);

                    // A missing Moein counts as not Tedadi.
                    if (moein?.Tedadi ?? false)
                    {
                        line = 45;
                        // The dialog opens with the detail's current decimal unit, quantity and
                        // price.
                        var frmDecimalSelect = new FRMDecimalSelect(this.ContextGuid, _str.DecimalGuid, _str.DecimalQt, _str.DecimalPrice);
                        FormCustom.Utilities.CheckVisibility(this, "TXTQuantity_Leave", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Factor\FRMFactorDetail.cs");
                        // Changes apply only when the dialog returns OK and a unit was chosen.
                        if (frmDecimalSelect.ShowDialog(this) == DialogResult.OK && frmDecimalSelect.Current != null)
                        {
                            line = 50;
                            _str.DecimalGuid = frmDecimalSelect.Current.Guid;
                            await _str.SetDecimalQuantityAsync(system, frmDecimalSelect.QT, false);
                            _str.DecimalPrice = frmDecimalSelect.Price;
                            // The price is the decimal quantity times the decimal price, rounded
                            // to three places and then shown without decimals; for example, 1.5 ×
                            // 333.33 = 499.995, which is shown as "500".
                            CMBPrice.Text = string.Format("{0:N0}", Math.Round(_str.DecimalQt * _str.DecimalPrice, 3));
                            // The price is then set from the formatted text, so the detail gets
                            // the displayed rounded value.
                            await _str.SetPriceStringAsync(system, CMBPrice.Text);
                        }

                        line = 65;
                        // The decimal display is refreshed whether or not the dialog was accepted.
                        RefreshDecimal();
                        frmDecimalSelect = null;
                    }

                    moein = null;
                }

                line = 70;
                if(base.IsDisposed)
                    return;

                // Without warehouse product info the handler stops, skipping both the serial
                // dialog and the sell-back step.
                var prdInfo = await _str.GetPrdInfoAsync(EnSystem.Warehouse);
                if (prdInfo == null)
                    return;

                //خودکار کردن سریال ها
                var IsSerial = await prdInfo.GetIsSerialAsync();
                if (IsSerial)
                {
                    line = 75;
                    var addNewSerialOnSell = true;
                    // The cast truncates the quantity, so 3.7 asks for 3 serials; IsMojod starts
                    // true, and the branches below adjust it per factor type.
                    var fil = new ProductSerialFilter()
                    {
                        ProductGuid = _str.ProductGuid,
                        Count = (int) _str.Quantity,
                        IsMojod=true,
                    };
                    line = 80;
                    // For sell documents the NewSerial setting decides whether new serials may be
                    // added; every other type keeps the default true.
                    if (_str.MasterOrder.FactorType == Document.Faktor_SellOrder || _str.MasterOrder.FactorType == Document.FardayParvande_Forosh)
                    {
                        
                        addNewSerialOnSell = LocalSettingBusiness.GetSetting(this.ContextGuid).Factors.NewSerial;
                    }
                    else if (_str.MasterOrder.FactorType == Document.Faktor_BuyOrder || _str.MasterOrder.FactorType == Document.FardayParvande_Kharid)
                    {
                        // Buy documents limit serials to this factor type and detail and set
                        // IsMojod to false.
                        line = 85;
                        fil.AsType = _str.MasterOrder.FactorType;
                        fil.DetailGuid = _str.Guid;
                        fil.IsMojod = false;
                    }
                    else if (_str.MasterOrder.FactorType == Document.Faktor_SellBackOrder)
                    {
                        fil.IsMojod = false;
                    }
                    else if (_str.MasterOrder.FactorType == Document.Faktor_BuyBackOrder)
                    {
                        fil.IsMojod = true;
                    }

                    line = 90;
                    // In edited documents every type except the two buy types forces IsMojod back
                    // to true.
                    if (_str.MasterOrder.ChangeStatus == EntityChangeSt.Edited)
                    {
                        line = 95;
                        if (_str.MasterOrder.FactorType != Document.Faktor_BuyOrder )
                        {
                            if(_str.MasterOrder.FactorType != Document.FardayParvande_Kharid)
                                fil.IsMojod = true;
                        }

                        fil.CurrentSerial = new List<IPrdSerial>();
                        fil.CurrentSerial.AddRange(_str.SerialStr);
                    }

                    line = 100;
                    fil.AddNewSerialOnSell = addNewSerialOnSell;
                    // The current serials are copied again here for every document state, so the
                    // dialog always starts from _str.SerialStr.
                    fil.CurrentSerial = new List<IPrdSerial>();
                    fil.CurrentSerial.AddRange(_str.SerialStr);
                    FRMSerial fRMSerial = new FRMSerial(this.ContextGuid, fil, _str.MasterOrder.FactorType, _str.Guid,_str.MasterOrder.KardexAffective);
                    line = 105;
                    {
                        FormCustom.Utilities.CheckVisibility(this, "TXTQuantity_Leave", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Factor\FRMFactorDetail.cs");
                        // Only an OK result replaces the detail's serials with the dialog's list.
                        if (fRMSerial.ShowDialog(this) == DialogResult.OK)
                        {
                           await SetSerialAsync(fRMSerial.ListData);
                        }
                    }
                }

                // For sell-back details whose ReferenceGuid equals their own Guid,
                // FixWithListAsync runs in the background under the shared _kardexToken.
                if (_str.MasterOrder.FactorType == Document.Faktor_SellBackOrder && _str?.ReferenceGuid != Guid.Empty && _str?.ReferenceGuid == _str.Guid)
                {
                    _kardexToken?.Cancel();
                    _kardexToken = new CancellationTokenSource(60000);
                    var token = _kardexToken.Token;
                    _ = Task.Run(async () =>
                    {
                        // The 400 ms delay comes before the disposal and cancellation checks, so a
                        // newer run started in that gap stops this one.
                        await Task.Delay(400);
                        if (base.IsDisposed)
                            return;

                        if (token.IsCancellationRequested)
                            return;

                        await this.FixWithListAsync(_str);

                    });
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}");
            }
        }

        private async void btnSellPrice_OnClick(object sender, EventArgs e)
        {
            // resInfo collects validation errors and exceptions; the finally block shows them, and
            // cancel suppresses the success message.
            var resInfo = new ReturnedSaveFuncInfo();
            bool cancel = false;
            try
            {
                try
                {


                    // A null detail or missing price counts as zero, so both "no price" and "price
                    // ≤ 0" add an error.
                    if ((_str?.Price ?? decimal.Zero) <= decimal.Zero)
                    {
                        resInfo.AddError(PacketParser.Utilities.GetTranslate("لطفا ابتدا فی واحد را وارد نمایید"));
                    }


                    if (_str.ProductGuid == Guid.Empty)
                    {
                        resInfo.AddError(PacketParser.Utilities.GetTranslate("لطفا کالای مورد نظر را انتخاب نمایید"));
                    }

                    // Both checks add their errors first, so both messages can appear together;
                    // returning here still runs the finally block, which shows them.
                    if (resInfo.HasError)
                        return;


                    frmChangeSellPrice frm = new frmChangeSellPrice(this.ContextGuid,_str.ProductGuid, _str.Price);

                    // Any result other than OK counts as a cancel, so no success message is shown.
                    if (frm.ShowDialog(this) != DialogResult.OK)
                    {
                        cancel = true;
                    }


                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // The exception is added to resInfo so that the finally block reports it to
                    // the user as well as logging it.
                    resInfo.AddReturnedValue(ex);
                }
            }
            finally
            {
                // Errors take priority; the success message appears only when there were no errors
                // and the dialog was accepted.
                if (resInfo.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(resInfo);
                else if (!cancel)
                {
                    this.ShowMessage(PacketParser.Utilities.GetTranslate("عملیات تغییر قیمت فروش با موفقیت انجام شد"));
                }
            }
        }
    }
}
