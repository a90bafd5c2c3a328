using AccountingDal.Access.Interfaces;
using AccountingDal.Logger;
using AccountingDal.Settings;
using AccountingUi.Assistance;
using AccountingUi.factor.Abad;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.OrderDepot;
using FormCustom;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities;

namespace AccountingUi.factor
{
    public partial class FrmFactorDetail : AccountingBaseForm
    {
        // Fill Data & Set Data to Screen
        private async Task FillData2UiAsync(CancellationToken token)
        {
            // The error log prints the last value of line, which narrows a failure to the step
            // that was running.
            int line = 0;

            try
            {
                var logger = await AccLogger.GetLoggerAsync(ContextGuid, token);
                logger.Debug("FillData2UiAsync...");
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                line = 1;
                // The form can be closed, or the 60-second token can expire, during any await. So
                // each await is followed by a dispose/cancel check.
                if (IsDisposed || token.IsCancellationRequested) return;
                #region Initial global properties & Set Controls Visibility
                // Visibles:
                line = 2;
                bool priceEnable = await _str.PriceEnableAsync();
                line = 3;
                var sayerVisible = setting.Factors.SayerVisible;
                line = 4;
                var picMojodi = setting.Factors.PicMojodi;
                line = 4;
                var serialCaption = setting.Products.Serial_Caption + ":";
                line = 5;
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                line = 6;
                var user = await currentCashier.GetUserAsync();
                line = 7;
                #endregion
                #region FillData2Ui
                if (IsDisposed || token.IsCancellationRequested) return;
                var lstPrice = await _str.GetAllPricesAsync(system, token);
                await SetLstPriceAsync(lstPrice);

                // Wait for handel created
                line = 8;
                // BeginInvoke below needs a window handle. The fill starts from the constructor,
                // before the handle exists, so it polls every 100 ms until the handle is created,
                // the form is disposed or the token fires.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                line = 11;

                if (IsDisposed || token.IsCancellationRequested) return;

                bool enableDiscount = await _str.MasterOrder.EnableDiscount();

                if (IsDisposed || token.IsCancellationRequested) return;

                line = 12;
                // The collected values are assigned on the UI thread, all in one step. The awaits
                // above ran off the UI thread.
                BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        if (token.IsCancellationRequested) return;
                        this.sayerVisible = sayerVisible;
                        this.picMojodi = picMojodi;
                        this.serialCaption = serialCaption;
                        this.user = user;
                        this.enableDiscount = enableDiscount;
                        this.priceEnable = priceEnable;
                        if (IsDisposed) return;
                        await LoadFormDataAsync(token);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
                #endregion
            }
            catch (Exception e)
            {
                Log.Error(e, $"#Line_{line}");
            }
            finally
            {
                var logger = await AccLogger.GetLoggerAsync(ContextGuid, token);
                logger.Debug("FillData2UiAsync has been finished!\r\n" +
                    $"IsDisposed:{IsDisposed}\r\n" +
                    $"_isdisposed:{_isDisposed}\r\n" +
                    $"base.IsDisposed:{base.IsDisposed}\r\n" +
                    $"tokenCanceled:{token.IsCancellationRequested}\r\n" +
                    $"_formClosed:{_formClosed}\r\n" +
                    $"IsHanleCreated:{IsHandleCreated}");
            }
        }

#if OTHER_VERSION // SelectFromKardexAsync of another version: it places the line by a kardex position (MasterSubBusiness, SaveFactorKind, KardexMojodiY, the unit chooser FrmEntekhabUniteyeKala), which no part holds; the copy built (FrmFactorDetail.Members.cs) lists the party's earlier sales and FrmFactorDetail.Refresh.cs's ShowLinkedSellsAsync applies the one picked in the built kardex window frmProductKardex
        private async Task SelectFromKardexAsync(bool changeQuantity, CancellationToken token)
        {
            try
            {
                DialogResult sqlResult;
                var det = _str;

                token.ThrowIfCancellationRequested();

                SaveFactorKind upOrDown;
                var masterOrder = det.MasterOrder;
                MasterSubBusiness? mainStr;
                MasterSubBusiness? markasStr;
                await det.GetMasterSubAsync(system, token);
                (mainStr, markasStr) = await det.GetMasterSubAsync(system, token);

                // The document type decides where the kardex lookup is placed (upOrDown) and
                // whether the user is asked which price list to use.
                switch (masterOrder.FactorType)
                {
                    case PacketParser.Entities.Document.Estelam:
                        sqlResult = DialogResult.No;
                        // Estelam: if there is no main sub-record, or its number differs from this
                        // line's, the last record of the kind is used; otherwise the record below
                        // the main one. It never prompts, so sales prices are always used.
                        upOrDown = (mainStr == null || !mainStr.Number.Equals(det.Number)) ? SaveFactorKind.LastOfKind : SaveFactorKind.DownOfMain;
                        break;
                    case PacketParser.Entities.Document.SalesInvoice:
                    case PacketParser.Entities.Document.ReturnFromSales_Invoice:
                    case PacketParser.Entities.Document.BuyInvoice:
                    case PacketParser.Entities.Document.ReturnFromBuy_Invoice:
                        // Invoice types: same LastOfKind rule. A matching main record gives
                        // DownOfMain when the quantity is being changed, otherwise UpOfMain.
                        upOrDown = (mainStr == null || !mainStr.Number.Equals(det.Number)) ? SaveFactorKind.LastOfKind :
                            changeQuantity ? SaveFactorKind.DownOfMain : SaveFactorKind.UpOfMain;

                        var text = "آیا می خواهید بجای قیمت فروش، قیمت خرید نمایش داده شود؟";
                        // Button2 (No) is the default, so pressing Enter keeps the sales price.
                        sqlResult = MessageBoxShow(text, "تنظیمات قیمت فاکتور", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        break;
                    case PacketParser.Entities.Document.SalesOrder:
                    case Document.BuyOrder:
                    case Document.Seporde:
                    // Order types and any unlisted type skip the positional lookup and keep sales
                    // prices.
                    default:
                        upOrDown = SaveFactorKind.None;
                        sqlResult = DialogResult.No;
                        break;
                }

                token.ThrowIfCancellationRequested();

                bool? activeAccsns;
                string prd;
                // Set to true unless the user chose the purchase price.
                activeAccsns = sqlResult == DialogResult.No;

                KardexMojodiY y = await det.SelectFromKardexAsync(system, changeQuantity, upOrDown, activeAccsns.Value, token);
                prd = y.UID;
                string notFoundMessage = $"اطلاعات کالا با کد کالا {prd} در موجودی یافت نشد";

                // An empty UID or no serial means the product has no stock record. The message
                // shows the UID as returned, which may be empty.
                if (string.IsNullOrEmpty(prd) || y.Serial.Count == 0)
                {
                    MessageBoxShow(notFoundMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (y.Serial.Count == 1)
                {
                    if (y.IsEnough(0))
                    {
                        if (token.IsCancellationRequested || IsDisposed) return;
                        await det.SetQuantityAsync(system, y.Qty(0), token);
                        if (IsDisposed) return;
                        TXTQuantity.Text = det.QuantityString;
                        // The price index is 0 for the sales price and 2 when the user answered
                        // Yes for the purchase price. LastPrices is used for LastOfKind, and
                        // MainPrices for every other placement.
                        var price = upOrDown == SaveFactorKind.LastOfKind ? det.LastPrices[sqlResult != DialogResult.Yes ? 0 : 2] :
                            det.MainPrices[sqlResult != DialogResult.Yes ? 0 : 2];
                        MakePriceReadAble(price.ToString("N0"), price, 0);
                    }
                }
                else
                {
                    List<long> lstSerial = y.Serial;
                    if (!StandardModules.ArrayIsNothing(lstSerial.ToArray()))
                    {
                        bool isAbad = det.Pedar.FactorType == Document.Abad;
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // With several serials, the user picks one. The quantity is then taken
                        // from the entry whose index IndexOfSerial finds for det.ProductSerial.
                        using var frmEntekhab = new FrmEntekhabUniteyeKala(ContextGuid, det, y, isAbad, lstSerial);
                        await frmEntekhab.ShowAsync(this);
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        if (frmEntekhab.DialogResult == DialogResult.OK)
                        {
                            if (IsDisposed || token.IsCancellationRequested)
                                return;

                            await det.SetQuantityAsync(system, y.Qty(IndexOfSerial(det.ProductSerial, lstSerial, y.GetQtyList())), token);
                            var price = upOrDown == SaveFactorKind.LastOfKind ? det.LastPrices[sqlResult != DialogResult.Yes ? 0 : 2]
                                : det.MainPrices[sqlResult != DialogResult.Yes ? 0 : 2];
                            TXTQuantity.Text = det.QuantityString;
                            MakePriceReadAble(price.ToString("N0"), price, 0);
                        }
                        else
                        {
                            // Cancelling the chooser leaves the quantity box untouched, and the
                            // refresh at the end is skipped too.
                            return;
                        }
                    }
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                TXTQuantity.Text = det.QuantityString;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
#endif

        // Constructor
        private FrmFactorDetail(string contextGuid, OrderDetailBusiness det, IMenuAccess menu) : base(contextGuid)
        {
            InitializeComponent();
            Access = menu;
            TXTDescription.ContextGuid = contextGuid;
            btnSellPrice.Visible = det?.MasterOrder?.FactorType == Document.BuyInvoice;
            btnPackingList.Enabled = det?.MasterOrder?.FactorType == Document.BuyInvoice ||
                det?.MasterOrder?.FactorType == Document.BuyOrder;
            _str = det;
            // _str is assigned and read with null-conditionals before this check. A null det
            // therefore leaves btnSellPrice hidden and btnPackingList disabled, then throws before
            // any fill starts.
            if (det == null) throw new ArgumentNullException("det");
            {
                _fillDataToUiToken?.Cancel();
                // Any earlier fill is cancelled. The new one gets a 60-second deadline, after
                // which the loops and checks in FillData2UiAsync stop it.
                _fillDataToUiToken = new CancellationTokenSource(60000);
                var token = _fillDataToUiToken.Token;

                // The Task wraps an async lambda, so it completes at the lambda's first await.
                // Nothing waits for the fill, and the constructor returns at once. Exceptions are
                // caught inside FillData2UiAsync.
                var myTask = new Task(async () =>
                {
                    await FillData2UiAsync(token);
                });
                myTask.Start();
            }
        }

        private Task _str_OnDepotChanged(object sender, EventArgs e)
        {
            try
            {
                if (IsDisposed) return Task.CompletedTask;
                // Cancelling the previous refresh means that when the warehouse changes quickly,
                // only the latest change's stock refresh runs to completion.
                _refreshMojodiToken?.Cancel();
                _refreshMojodiToken = new CancellationTokenSource(60000);
                var refreshToken = _refreshMojodiToken.Token;
                // The refresh is started and not awaited, so the handler returns completed at
                // once.
                Task.Run(() => RefreshMojodiAsync(refreshToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        private async Task Det_OnRowSumChanged(object? sender, EventArgs e)
        {
            try
            {
                if (IsDisposed) return;
                var token = new CancellationTokenSource(60000).Token;
                await RefreshTextBoxesAsync(token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task Det_OnVisitorChanged(object sender, EventArgs e)
        {
            try
            {
                var token = new CancellationTokenSource(60000).Token;
                if (IsDisposed || token.IsCancellationRequested) return;

                await RefreshTextBoxesAsync(token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task Det_OnQuantityChanged(object sender, EventArgs e)
        {
            try
            {
                var token = new CancellationTokenSource(60000).Token;

                if (IsDisposed) return;
                // BeginInvoke needs a window handle, so the handler waits for it in 100 ms steps,
                // for up to 60 seconds.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                this.BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        // A quantity change can come from a child dialog. The parent form is
                        // activated and brought forward only when this form does not have focus.
                        if (!this.Focused)
                        {
                            var fm = FormHandler.GetParentForm(this);
                            fm.Activate();
                            fm.BringToFront();
                            fm.Focus();
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void BTNCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public async void FRMFactorDetail_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // Escape cancels, F5 saves, F11 opens the product history. Every other key,
                    // including Enter, goes to KeyManagment.
                    case Keys.Escape:
                        {
                            BTNCancel.PerformClick();
                            break;
                        }
                    case Keys.F5:
                        {
                            BTNOK.PerformClick();
                            break;
                        }
                    case Keys.F11:
                        {
                            await LinkClickAsync();
                            break;
                        }
                    case Keys.Return:
                        {
                            // Enter on an empty quantity box is swallowed, so the user cannot move
                            // past the quantity without a value.
                            if (TXTQuantity.Focused && string.IsNullOrEmpty(TXTQuantity.Text))
                                return;
                            var keyManager = new KeyManagment(ContextGuid, this);
                            await keyManager.PressAsync(e);
                            break;
                        }
                    default:
                        {
                            var keyManager = new KeyManagment(ContextGuid, this);
                            await keyManager.PressAsync(e);
                            break;
                        }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void TXTID_Keypress(object sender, KeyPressEventArgs e)
        {
            await KeyManagment.TXTCode_KeyPressAsync(sender, e, TXTQuantity);
        }

        public void TXTID_LostFocus(object sender, EventArgs e)
        {
            txtIdProduct.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        public void TXTID_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The text is normalised before the focus check, so the lookup always gets the
                // fixed form of the code.
                string txtCodeText = PacketParser.Text.FixString(txtIdProduct.Text);

                // Only text typed by the user starts a lookup. Text set in code while the box is
                // unfocused is ignored.
                if (!txtIdProduct.Focused) return;
                // Each keystroke cancels the lookup started by the previous one. This stops an
                // earlier, slower lookup from finishing after a later code.
                _prdCodeToken?.Cancel();
                _prdCodeToken = new CancellationTokenSource(60000);
                var token = _prdCodeToken.Token;
                Task.Run(() => SetProductAsync(txtCodeText, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void CMBAnbar_GotFocus(object sender, EventArgs e)
        {
            try
            {
                // Zero or one warehouse leaves nothing to choose, so focus moves straight on to
                // the next field.
                if (CMBAnbar.Items.Count <= 1)
                {
                    SendKeys.Send("{Tab}");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "", "");
            }
        }

        public void CMBAnbar_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{TAB}");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTQuantity_GotFocus(object sender, EventArgs e)
        {
            TXTQuantity.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public async void TXTQuantity_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                FormCustom.TextManager.SetFloat(sender, e);

                // '+' opens the FRMAbad dimensions form. On OK, its description and computed
                // quantity replace the current ones.
                if (e.KeyCode == Keys.Oemplus | e.KeyCode == Keys.Add)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = false;
                    var frm = new FRMAbad(ContextGuid, _str);
                    this.CheckVisibility("TXTQuantity_KeyDown");
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        OrderAbadBusiness Abadstr = await frm.GetAbadStrAsync();
                        if (Abadstr != null)
                        {
                            TXTDescription.Text = Abadstr.GetDescription();
                            await _str.SetQuantityAsync(system, Abadstr.GetQuantity());
                            TXTQuantity.Text = _str.QuantityString;
                        }

                        // Assigned even when the form returned null, which clears any earlier
                        // dimensions on the line.
                        _str.AbadStr = Abadstr;
                    }
                }

                if (e.KeyCode == Keys.Home || e.KeyCode == Keys.End || e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.RShiftKey |
                    e.KeyCode == Keys.LShiftKey)
                {
                    e.Handled = false;
                }

                if (e.KeyCode == Keys.Return && !string.IsNullOrEmpty(TXTQuantity.Text))
                {
                    SendKeys.Send("{Tab}");
                }

                // Once the text holds a '.' or '/', another decimal-point key is suppressed, so
                // the value keeps one separator.
                if (TXTQuantity.Text.Replace(".", "/").Contains("/"))
                {
                    if ((e.KeyCode == Keys.OemPeriod || e.KeyCode == Keys.Decimal))
                    {
                        e.SuppressKeyPress = true;
                    }
                }

                // A non-empty description turns on the CMSSayer option if it is off.
                if (TXTDescription.Text != "" & CMSSayer.Checked == false)
                {
                    CMSSayer.PerformClick();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

#if OTHER_VERSION // TXTQuantity_Leave: FRMFactorDetail.QuantityAndSellPrice.cs holds the fuller copy (built)
        public async void TXTQuantity_Leave(object sender, EventArgs e)
        {
            try
            {
                // Leaving the quantity box re-runs the kardex selection with changeQuantity true.
                // This also shows the purchase-price question for invoices. It passes no
                // cancellation token.
                await SelectFromKardexAsync(true, CancellationToken.None);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
#endif

        public void TXTQuantity_LostFocus(object sender, EventArgs e)
        {
            TXTQuantity.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        public async void TXTQuantity_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only typed text is written back to the line. Text set in code while the box is
                // unfocused returns here, which stops a loop between the box and the line.
                if (!TXTQuantity.Focused)
                {
                    // Ok No Problem
                    return;
                }

                // A trailing '/' or '.' is an unfinished decimal. Parsing waits for the next
                // digit.
                if (TXTQuantity.Text.EndsWith("/") || TXTQuantity.Text.EndsWith("."))
                {
                    return;
                }

                // Multi-unit products take the text through the Quantity2 setter, and the rest
                // through the plain quantity setter.
                if (await _str.GetIsMultivahedAsync())
                {
                    await _str.SetQuantity2StringAsync(system, TXTQuantity.Text);
                }
                else
                {
                    await _str.SetQuantityStringAsync(system, TXTQuantity.Text);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMBPrice_GotFocus(object sender, EventArgs e)
        {
            CMBPrice.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

#if OTHER_VERSION // CMBPrice_KeyDown: FRMFactorDetail.OkAndPriceKeys.cs holds the fuller copy
        public async void CMBPrice_KeyDown(object sender, KeyEventArgs e)
        {
            bool continueRecord;
            if (PriceRecord == Price.Yes)
            {
                continueRecord = true;
            }
            else if (PriceRecord == Price.No)
            {
                continueRecord = false;
            }
            else if (PriceRecord == Price.Nothing)
            {
                continueRecord = e.KeyCode == Keys.Return | e.KeyCode == Keys.Space;
            }
            else
            {
                continueRecord = false;
            }
        }
#endif

        private void MakePriceReadAble(string text, decimal price, int selectionStart = 0)
        {
            try
            {
                if (IsDisposed) return;
                // Thousands separators are applied only for 0 < price < 10^12. Zero, negative or
                // larger values keep the text that was passed in.
                if (price > 0m && price < 1000000000000L)
                    text = $"{price:N0}";
                if (IsDisposed) return;
                CMBPrice.Text = text;

                // selectionStart counts characters from the end, so the caret keeps its distance
                // from the end after commas are added. Example: "1234567" with the caret after
                // "1234" gives distance 3. The new text "1,234,567" has 9 characters, so the caret
                // goes to 6, which is still after "1,234". A distance of the full length or more
                // leaves the caret where it is.
                if (text.Length - selectionStart > 0)
                {
                    CMBPrice.SelectionStart = text.Length - selectionStart;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMBPrice_LostFocus(object sender, EventArgs e)
        {
            CMBPrice.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

#if OTHER_VERSION // CMBPrice_TextChanged of another version: it reads the price list entry's price fields through a price-relation API (GetPriceRelation, priceSetting.SellPriceField, PriceChecker.CompareWithKardex) no part holds; FrmFactorDetail.FormHandlers.cs holds the copy built
        public async void CMBPrice_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only user interaction reacts: typing, or picking from the open list. Text set in
                // code while unfocused is ignored.
                if (CMBPrice.Focused || CMBPrice.DroppedDown)
                {
                    // A list entry was picked and this is not a workshop line, so the price comes
                    // from the entry's configured sell-price field.
                    if (CMBPrice.SelectedItem != null && !_str.IsWorkshop)
                    {
                        var priceRelation = ((ProductPriceRelationModel)CMBPrice.SelectedItem).GetPriceRelation();
                        var sellPrice = priceRelation.Get(priceSetting.SellPriceField);
                        var price = sellPrice;
                        if (sayerVisible == true && CMSSayer.Checked)
                        {
                            var price2 = priceRelation.Get(nameof(priceSetting.SellPrice2));

                            var comp = PriceChecker.CompareWithKardex(system, _str, CMBPrice.SelectedIndex);
                            // With the sayer option visible and checked, a non-zero SellPrice2
                            // that differs from the sell price replaces it. The list entry
                            // captioned with that price is then selected, if one exists.
                            if (price2 != 0 && price != price2)
                            {
                                if (comp.hasAlert) MessageBoxShow(comp.alert);

                                price = price2;
                                var index = CMBPrice.FindStringExact(PriceChecker.GetPriceCaption(priceSetting, price));
                                if (index != -1)
                                {
                                    CMBPrice.SelectedIndex = index;
                                }
                            }
                        }

                        MakePriceReadAble(CMBPrice.Text, price,
                            CMBPrice.Text.Length - CMBPrice.SelectionStart);
                    }
                    else
                    {
                        Log.Error("CMB_Price_Text_Changed: Else");

                        decimal price;

                        // Typed text that fails to parse falls back to the price already stored on
                        // the line.
                        if (decimal.TryParse(CMBPrice.Text.Replace(",", ""), out var decimals))
                        {
                            price = decimals;
                        }
                        else
                        {
                            price = _str.Price;
                        }

                        MakePriceReadAble(price.ToString("N0"), price, CMBPrice.Text.Length - CMBPrice.SelectionStart);
                    }
                    // The unit and quantity boxes are refreshed from the line after the price is
                    // applied.
                    CMBVahed.Text = _str.VahedName;
                    CMBVahed.Text = _str.VahedName;
                    TXTQuantity.Text = _str.QuantityString;
                    TXTQuantity2.Text = _str.Quantity2String;
                }
            }
            catch (OverflowException exception)
            {
                Log.Error(exception, "");
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
#endif

#if OTHER_VERSION // BTNOK_Click: FRMFactorDetail.OkAndPriceKeys.cs holds the fuller copy (validation, export and return checks)
        private async void BTNOK_Click(object sender, EventArgs e)
        {
            try
            {
                await SaveRecordAsync();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
#endif

        public void TXTName_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTName.SelectAll();
                TXTName.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    CMBAnbar.Focus();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTName_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTName.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public async void BTNSelect_Click(object sender, EventArgs e)
        {
            try
            {
                bool continueProc = await SelectProductOrServiceAsync();
                // When selection does not go on, focus returns to the product code box with its
                // text selected, ready for a new code.
                if (continueProc == false)
                {
                    txtIdProduct.Focus();
                    txtIdProduct.SelectAll();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void Timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // The warning label blinks only for a product line that has a product selected,
                // while the form is visible. Otherwise the timer turns itself off.
                if (!_str.IsKala)
                {
                    LBLWarning.Visible = false;
                    Timer1.Enabled = false;
                    Timer1.Stop();
                    return;
                }

                // A hidden form stops blinking but leaves the label in whatever state it was in.
                if (!Visible)
                {
                    Timer1.Enabled = false;
                    return;
                }

                if (_str.ProductGuid == Guid.Empty)
                {
                    Timer1.Enabled = false;
                    LBLWarning.Visible = false;
                    return;
                }
                LBLWarning.Visible = !LBLWarning.Visible;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public async void PIC_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new frmShowImage(ContextGuid, PIC.Image);
                await frm.ShowAsync(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMBVahed_GotFocus(object sender, EventArgs e)
        {
            CMBVahed.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void CMBVahed_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
        }

        private void CMBVahed_LostFocus(object sender, EventArgs e)
        {
            CMBVahed.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        public void TXTBazaryabPercent_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{tab}");
                }

                FormCustom.TextManager.SetQuantity(sender, e);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTBazaryabPercent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The percent and rial boxes update each other. Only the focused box writes to the
                // line, so the text set on the other box does not echo back.
                if (!TXTBazaryabPercent.Focused)
                    return;
                _str.VisitorPrice1PercentString = TXTBazaryabPercent.Text;
                TXTBazaryabRial.Text = _str.VisitorPrice1String;
                // Shows the commission amount in words, followed by the rial label.
                LBLBazaryabHorofi.Text = PacketParser.Utilities.AdadToHoroof(_str.VisitorPrice1) + PacketParser.Utilities.GetTranslate(" ریال ");
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTBazaryabRial_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Mirror of the percent box: the rial amount is written, and the percent is
                // refreshed from the line.
                if (!TXTBazaryabRial.Focused)
                    return;
                _str.VisitorPrice1String = TXTBazaryabRial.Text;
                TXTBazaryabPercent.Text = _str.VisitorPrice1PercentString;
                LBLBazaryabHorofi.Text = PacketParser.Utilities.AdadToHoroof(_str.VisitorPrice1) + PacketParser.Utilities.GetTranslate(" ریال ");
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTBazaryabPercent_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTBazaryabPercent.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        public void TXTBazaryabPercent_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTBazaryabPercent.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTBazaryabRial_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTBazaryabRial.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTBazaryabRial_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTBazaryabRial.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTDiscountpercent_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTDiscountpercent.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTDiscountpercent_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{tab}");
                }

                FormCustom.TextManager.SetQuantity(sender, e);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTDiscountpercent_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTDiscountpercent.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTDiscountRiali_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTDiscountRiali.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTDiscountRiali_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTDiscountRiali.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTDescription_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTDescription.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
                // A position past the text puts the caret after the last character, so typing adds
                // to the existing description.
                TXTDescription.SelectionStart = 9999;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTDescription_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{tab}");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTDescription_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTDescription.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTSerial_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTSerial.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTSerial_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{tab}");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTSerial_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTSerial.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMSPIC_Click(object sender, EventArgs e)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                Draw();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public async void TXTDiscountRiali_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The rial discount and the percent discount update each other. The Focused guard
                // stops the two handlers from re-triggering one another.
                if (TXTDiscountRiali.Focused)
                {
                    await _str.SetDiscountStringAsync(EnSystem.Workshop, TXTDiscountRiali.Text);
                    TXTDiscountpercent.Text = _str.DiscountPercentString;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public async void TXTDiscountpercent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Mirror of the rial discount box: the percent is written, and the rial amount is
                // refreshed from the line.
                if (TXTDiscountpercent.Focused)
                {
                    await _str.SetDiscountPersentStringAsync(EnSystem.Workshop, TXTDiscountpercent.Text);
                    TXTDiscountRiali.Text = _str.DiscountString;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void CMSSave_Click(object sender, EventArgs e)
        {
            try
            {
                MessageBox.Show(PacketParser.Utilities.GetTranslate("تنظیمات با موفقیت ثبت شد"),
                    PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public async void LBLLastGardesh_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                await LinkClickAsync();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTQuantity2_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTQuantity2.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTQuantity2_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    SendKeys.Send("{Tab}");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void TXTQuantity2_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTQuantity2.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public async void TXTQuantity2_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!TXTQuantity2.Focused)
                    return;

                // A trailing '/' or '.' is an unfinished decimal. Parsing waits for the next
                // digit.
                if (TXTQuantity2.Text.EndsWith("/") || TXTQuantity2.Text.EndsWith("."))
                {
                    return;
                }

                await _str.SetQuantityStringAsync(system, TXTQuantity2.Text);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void ShowComponent_Click(object sender, EventArgs e)
        {
            Draw();
        }

        public void ShowMaliat_Click(object sender, EventArgs e)
        {
            Draw();
        }
    }
}
