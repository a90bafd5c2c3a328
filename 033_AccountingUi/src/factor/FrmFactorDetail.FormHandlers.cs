using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Assistance;
using AccountingUi.factor.Abad;
using AccountingUi.Setting;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.OrderDepot;
using FormCustom;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;

namespace AccountingUi.factor
{
    public partial class FrmFactorDetail : AccountingBaseForm
    {
        /// <summary>
        /// Applies a serial list to a goods line; a service line returns untouched. A null or empty
        /// list clears only the serial box, not the line's serial list or description. Otherwise
        /// the list is rebuilt from scratch and the description is replaced. Errors are logged, not
        /// thrown.
        /// </summary>
        private async Task SetSerialAsync(List<PrdSerialBusiness> serial)
        {
            try
            {
                if (!_str.IsKala)
                {
                    return;
                }

                if (serial == null || !serial.Any())
                {
                    ((Control)TXTSerial).Text = "";
                    return;
                }

                // Cleared first, so repeated calls hold exactly the given serials instead of
                // piling up.
                _str.ClearSerialList();
                foreach (var item in serial)
                {
                    // Each serial is awaited in turn, so they are added in list order.
                    await _str.SetSerialAsync(item, base.system, false);
                }

                // For serials "A1" and "A2" this gives "A1 - A2", overwriting any earlier
                // description.
                _str.Description = string.Join(" - ", serial?.Select(q => q.Serial));


                // When GRPSayer is hidden and serials exist, ShowSayer is checked and the form
                // redrawn.
                if (!((Control)GRPSayer).Visible && _str.SerialStr != null)
                {
                    ShowSayer.Checked = true;
                    Draw();
                }

                ((Control)TXTDescription).Text = _str.Description;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

#if OTHER_VERSION // repeats FrmFactorDetail.cs: the same constructor, FillData2UiAsync, SelectFromKardexAsync and 52 handlers of another version (FrmFactorDetail.cs holds each and more)
        /// <summary>
        /// Runs on the thread pool, started by the constructor. The settings, prices, cashier, user
        /// and discount flag are all loaded here first; every control is then written in one batch
        /// on the UI thread. "line" holds the last step reached, so a logged error shows where
        /// loading stopped.
        /// </summary>
        private async Task FillData2UiAsync(System.Threading.CancellationToken token)
        {
            var line = 0;

            try
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("FillData2UiAsync...");
                var setting = await LocalSettingBusiness.GetSettingAsync(base.ContextGuid, default,"");
                line = 1;
                // Each await may resume after the form has closed. Writing to a disposed form's
                // controls throws, so disposal and cancellation are checked again after each group
                // of awaits.
                if (IsDisposed||token.IsCancellationRequested) return;
                line = 2;
                var priceEnable = await _str.PriceEnableAsync(default,"");
                line = 3;
                var sayerVisible = setting.Factors.SayerVisible;
                line = 4;
                var picMojodi = setting.Factors.PicMojodi;
                line = 4;
                var serialCaption = ($"{setting.Products.Serial_Caption}:");
                line = 5;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, default,"");

                line = 6;
                var user = await cashier.GetUserAsync(default,"");

                line = 7;
                if (IsDisposed || token.IsCancellationRequested) return;
                var prices = await _str.GetAllPricesAsync(default(PacketParser.Entities.EnSystem), default,"");
                await SetLstPriceAsync(prices, _str.PriceType);

                line = 8;
                // BeginInvoke needs a window handle. The constructor starts this method before the
                // form is shown, so it polls every 100 ms until the handle exists and gives up if
                // the form is disposed or the token is cancelled.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                line = 11;
                var enableDiscount = await _str.MasterOrder.EnableDiscount(default,"");

                if (IsDisposed || token.IsCancellationRequested) return;
                line = 12;
                // BeginInvoke runs this delegate later on the UI thread, and nothing awaits the
                // Task it returns. Its exceptions reach only the catch blocks inside it, and the
                // outer method's finally logs "finished" before these control updates have run.
                this.BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        AccountingDal.Logger.AccLogger.UiLogger.Debug("FillData2UisAsync Pack...");

                        var acc = 0;

                        try
                        {
                            _serial.BackColor = setting.Products.Color_SerialBackColor;
                            _serial.ForeColor = setting.Products.Color_SerialForeColor;
                            acc = 1;
                            SetSayerDscrVisibility();
                            if (IsDisposed || token.IsCancellationRequested) return;
                            ((Control)GRPSayer).Dock = ((sayerVisible)?(DockStyle.Top):(DockStyle.None));
                            acc = 2;
                            // Hidden when the setting is off, except in context "LKSO", which
                            // keeps it visible.
                            if (!sayerVisible && base.ContextGuid != "LKSO")
                            {
                                ((Control)GRPSayer).Visible = false;
                            }

                            acc = 3;
                            var tax = 0;
                            // The CRM_TanzimPrice flag is passed on as 0 or 1.
                            tax = user.CRM_TanzimPrice ? 1 : 0;

                            SetPriceTypeText(tax);

                            // All four serial controls follow the same setting. btnSetSerial's
                            // visibility is read again later by SelectFromKardexAsync.
                            acc = 4;
                            ((Control)btnSetSerial).Visible = setting.Products.UseSerialInFactor;
                            ((Control)TXTSerial).Visible = setting.Products.UseSerialInFactor;
                            ((Control)_serial).Visible = setting.Products.UseSerialInFactor;
                            ((Control)LBLWarning).Visible = setting.Products.UseSerialInFactor;
                            ((Control)LBLWarning).Text = setting.Products.UseSerialInFactorWarning + " : ";
                            acc = 5;
                            if (IsDisposed || token.IsCancellationRequested) return;

                            ((Control)txtIdProduct).Text = _str.ProductCode;
                            acc = 6;
                            ((Control)TXTName).Text = _str.ProductName;
                            acc = 7;
                            ((Control)CMBAnbar).Text = _str.LaneyText;
                            acc = 8;
                            // Must be set before the Enabled check below, which reads it.
                            _str.IsMain = setting.Factors.AnbarIsMain;
                            acc = 9;
                            // The warehouse combo is editable when AnbarIsMain is on and the
                            // opening user's type is Methode1. Otherwise it is editable only when
                            // AnbarIsMain is off.
                            if (_str.IsMain && AccountingUi._Base.Main.ControlMain.ctrlMain.GetInstance(base.ContextGuid).OpenerMainKarbar != null
                                                        && AccountingUi._Base.Main.ControlMain.ctrlMain.GetInstance(base.ContextGuid).OpenerMainKarbar.UserType == EnSecurityAccess.Methode1)
                            {
                                ((Control)CMBAnbar).Enabled = true;
                            }
                            else
                            {
                                ((Control)CMBAnbar).Enabled = !setting.Factors.AnbarIsMain;
                            }

                            // This flips the timer, so when the timer was off it starts the
                            // LBLWarning blinking that Timer1_Tick drives.
                            if (setting.Products.UseSerialInFactor && _str.Serial.Count == 0)
                            {
                                Timer1.Enabled = !Timer1.Enabled;
                            }

                            acc = 10;
                            cmsVisibleOff.Text = $"عدم نمایش {((_str.IsKala)?("کالا"):("خدمت"))}";
                            CMSSayer.Checked = sayerVisible;
                            Picmojodi = picMojodi;
                            _showSelectProductIcone = _str.AllowFactor;

                            acc = 11;

                            ((Control)TXTQuantity).Text = _str.Quantity2String;
                            // With a price of zero or less, the quantity box shows "00000" in
                            // place of the quantity written just above.
                            if (_str.Price <= decimal.Zero)
                            {
                                ((Control)TXTQuantity).Text = "00000";
                            }

                            EntityCache.Business.UserBusiness owner;
                            // Any POSSendTo value other than "0" or "2", including an empty one,
                            // takes the owner from the line itself.
                            switch (AccountingDal.Settings.ApllicationSettings.GlobalSetting.POSSetting.POSSendTo)
                            {
                                case "0": //قابل تنظیم در قسمت  تامین کنندگان
                                    owner = base.CurrentUser();

                                    break;
                                case "2": //بر اساس بزرگترین میزان بستانکاری در بین انبارها
                                    owner = await PacketParser.Services._Accounting.BiggestBestankarForThisKala(base.system,
                                        _str.ProductGuid, default(PacketParser.Entities.EnBestankarMode));
                                    break;
                                default:
                                    owner = await _str.OwnerAsync(ContextGuid, default,"");

                                    break;
                            }

                            acc = 12;
                            // Owner GUIDs are compared as exact strings, so case matters. The
                            // first case is lowercase and the second uppercase, and a differently
                            // cased GUID falls to the default label.
                            switch (owner.UserGuid)
                            {
                                case "789c6ebc-b4b1-4f26-912b-d6095220c579":
                                case "AD7A1F1D-C929-4EB6-9EE3-69CBE20DEDFA":
                                    TXTAhad.Text = @"دانم";
                                    break;
                                default:
                                    TXTAhad.Text = @"احد";
                                    break;
                            }

                            acc = 13;
                            // The final text is "<label>  <MID> - <Name>", with two spaces after
                            // the label.
                            TXTAhad.Text += @"  " + owner.MID;
                            TXTAhad.Text += @" - " + owner.Name;
                        }
                        catch (Exception exception)
                        {
                            Serilog.Log.Error(exception, $"#Line_{acc}");
                        }
                        finally
                        {
                            AccountingDal.Logger.AccLogger.UiLogger.Debug("FillData2UisAsync Pack has been finished!");
                        }
                    }
                    catch (Exception exception)
                    {
                        Serilog.Log.Error(exception, "");
                    }
                }));
                // Returns as soon as the UI work is queued.
                return;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, $"#Line_{line}");
            }
            finally
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("FillData2UiAsync has been finished!\r\n" +
                                                              $"IsDisposed:{IsDisposed}\r\n" +
                                                              $"_isdisposed:{_isDisposed}\r\n" +
                                                              $"base.IsDisposed:{base.IsDisposed}\r\n" +
                                                              $"tokenCanceled:{token.IsCancellationRequested}\r\n" +
                                                              $"_formClosed:{_formClosed}\r\n" +
                                                              $"IsHanleCreated:{this.IsHandleCreated}");
            }
        }

        /// <summary>
        /// Copies serials and description from the last entry that GetLastPishKardexAsync returns,
        /// but only when its Guid is not empty. Otherwise the boxes keep their text.
        /// </summary>
        private async Task SelectFromKardexAsync(System.Threading.CancellationToken token)
        {
            try
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("SelectFromKardexAsync ...");
                if (IsDisposed || token.IsCancellationRequested) return;
                var dt = await _str.GetLastPishKardexAsync(base.system, this.ContextGuid, default);
                AccountingDal.Logger.AccLogger.UiLogger.Debug("GetLastPishKardexAsync Completed!");
                if (dt.Guid != Guid.Empty)
                {
                    // With the serial button hidden, the entry's serials are not used, and the
                    // line's current serials are dropped.
                    if (((Control)btnSetSerial).Visible)
                    {
                        await SetSerialAsync(dt.Serial.List);
                    }
                    else
                    {
                        _str.Serial.Clear();
                        if (_str.ProductStr.IsKala)
                            ((Control)TXTSerial).Text = "";
                    }
                    ((Control)TXTDescription).Text = dt.Description;
                }
                // Runs whether or not an entry was found, so the line's description always matches
                // the box afterwards.
                _str.Description = TXTDescription.Text;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
            finally
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("SelectFromKardexAsync has been finished!\r\n" +
                                                              $"IsDisposed:{IsDisposed}\r\n" +
                                                              $"_isdisposed:{_isDisposed}\r\n" +
                                                              $"base.IsDisposed:{base.IsDisposed}\r\n" +
                                                              $"tokenCanceled:{token.IsCancellationRequested}\r\n" +
                                                              $"_formClosed:{_formClosed}\r\n" +
                                                              $"IsHanleCreated:{this.IsHandleCreated}");
            }
        }

        #region : " New "

        /// <summary>
        /// Throws only when det is null. Any later failure is logged and swallowed, so the caller
        /// can still get a partly built form. Data loading is not awaited, so the form can open
        /// before its fields are filled.
        /// </summary>
        private FrmFactorDetail(string contextGuid, OrderDetailBusiness det, IMenuAccess menu) : base(contextGuid)
        {
            if (det == null)
            {
                throw new ArgumentNullException(nameof(det));
            }

            try
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("FrmFactorDetail.CTor...");
                InitializeComponent();

                Access = menu;
                TXTDescription.ContextGuid = contextGuid;

                // The sell-price button shows only for a master order of type Factor. A null
                // master order hides it.
                btnSellPrice.Visible = det.MasterOrder != null && det.MasterOrder.FactorType == Document.Factor;

                _str = det;
                // A nonzero quantity marks the line as an existing one being edited. A new line
                // arrives with zero quantity and stays out of edit mode.
                if (det.Quantity != 0)
                {
                    det.IsEdit = true;
                }

                _fillDataToUiToken?.Cancel();
                // The token cancels itself after 60 * 1000 ms = 60 s, which caps how long loading
                // may keep touching the form.
                _fillDataToUiToken = new System.Threading.CancellationTokenSource(60 * 1000);
                var token = _fillDataToUiToken.Token;
                Task.Run((() => FillData2UiAsync(token)));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("FrmFactorDetail.CTor Has been Finished!");
            }
        }

        #endregion

        #region : " Interface "


        /// <summary>
        /// Cancels the token given to the previous stock refresh and starts a new one with its own
        /// 60-second token. Returns at once without waiting for the refresh.
        /// </summary>
        private Task _str_OnDepotChanged(object sender, EventArgs e)
        {
            try
            {
                if (IsDisposed)
                {
                    return Task.CompletedTask;
                }

                _refreshMojodiToken?.Cancel();
                _refreshMojodiToken = new System.Threading.CancellationTokenSource(60 * 1000);
                var refreshToken = _refreshMojodiToken.Token;
                Task.Run((() => RefreshMojodiAsync(refreshToken)));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }

            return Task.CompletedTask;
        }
        private async Task Det_OnRowSumChanged(object sender, EventArgs e)
        {
            try
            {
                if (IsDisposed) return;
                var token = new System.Threading.CancellationTokenSource(60 * 1000).Token;
                await RefreshTextBoxesAsync(token);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        private async Task Det_OnVisitorChanged(object sender, EventArgs e)
        {
            try
            {
                var token = new System.Threading.CancellationTokenSource(60 * 1000).Token;
                if (IsDisposed || token.IsCancellationRequested) return;

                await RefreshTextBoxesAsync(token);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Waits for a window handle like the loading code does, then updates child quantities on
        /// the UI thread.
        /// </summary>
        private async Task Det_OnQuantityChanged(object sender, EventArgs e)
        {
            try
            {
                var token = new System.Threading.CancellationTokenSource(60 * 1000).Token;
                if (IsDisposed) return;

                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                this.BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        AccountingDal.Logger.AccLogger.UiLogger.Debug("Det_OnQuantityChanged pack...");
                        var acc = 0;
                        try
                        {
                            if (base.ContextGuid == "")
                            {
                                var factor = await _str.UpdateChildQtyAndRefreshDataAsync(base.system, default);
                            }
                        }
                        catch (Exception exception)
                        {
                            Serilog.Log.Error(exception, $"#Line_{acc}");
                        }
                        finally
                        {
                            AccountingDal.Logger.AccLogger.UiLogger.Debug("Det_OnQuantityChanged pack has been finished!");
                        }
                    }
                    catch (Exception exception)
                    {
                        Serilog.Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        #endregion

        #region : " Form "

        /// <summary>
        /// DialogResult is set before Close so the caller reads Cancel.
        /// </summary>
        public void BTNCancel_Click(object sender, EventArgs e)
        {
            try
            {
                base.DialogResult = DialogResult.Cancel;
                ((Form)this).Close();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Escape cancels, F5 confirms and F11 opens the link. Enter and every other key go to
        /// KeyManagment. Exceptions are caught here because this async void handler has no caller
        /// to receive them.
        /// </summary>
        public async void FRMFactorDetail_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("FRMFactorDetail_KeyDown Started .....");
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            BTNCancel.PerformClick();
                            break;
                        }

                    case Keys.F5:
                        BTNOK.PerformClick();
                        break;

                    case Keys.F11:
                        await LinkClickAsync();
                        break;
                    case Keys.Enter:
                        // Enter on an empty quantity box is ignored, so focus stays on the
                        // quantity.
                        if (TXTQuantity.Focused && (string.IsNullOrEmpty(TXTQuantity.Text)))
                        {
                            return;
                        }

                        await new KeyManagment(ContextGuid, this, 0).PressAsync((KeyEventArgs)e);
                        break;
                    default:
                        {
                            KeyManagment km;
                            km = new KeyManagment(this.ContextGuid, this, 0);
                            await km.PressAsync((KeyEventArgs)e);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("FRMFactorDetail_KeyDown has been finished!");
            }
        }

        #endregion

        /// <summary>
        /// On Enter, "*" opens the product picker, and a failed or cancelled pick refocuses the
        /// code and selects it for retyping. Any other code moves focus to the quantity, since the
        /// lookup already runs from TextChanged.
        /// </summary>
        private async void TXTID_Keypress(object sender, KeyPressEventArgs e)
        {
            try
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("TXTID_Keypress Started ...");
                if (e.KeyChar == 13)
                {
                    // Marked handled so the Enter character is not passed on to the box.
                    e.Handled = true;
                    if (txtIdProduct.Text == "*")
                    {
                        if (!await SelectProductOrServiceAsync())
                        {
                            txtIdProduct.Focus();
                            txtIdProduct.SelectAll();
                        }
                    }
                    else
                    {
                        TXTQuantity.Focus();
                    }
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
            finally
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("TXTID_Keypress has been finished!");
            }
        }

        public void TXTID_LostFocus(object sender, System.EventArgs e)
        {
            ((Control)txtIdProduct).BackColor = APPSettings.TXTColorLosetFocuse;
        }

        /// <summary>
        /// Only reacts while the box has focus, so code written by FillData2UiAsync starts no
        /// lookup. Each change cancels the previous lookup's token, so a lookup started for older
        /// text can be cancelled once newer text arrives.
        /// </summary>
        public void TXTID_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The text is read here on the UI thread, because the lookup below runs on the
                // thread pool and must not touch the control.
                var txtCodeText = PacketParser.Text.FixString(((Control)txtIdProduct).Text);
                if (!txtIdProduct.Focused) return;
                _prdCodeToken?.Cancel();
                _prdCodeToken = new System.Threading.CancellationTokenSource(60 * 1000);
                var token = _prdCodeToken.Token;
                Task.Run(async () => await SetProductAsync(txtCodeText, token));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void CMBAnbar_GotFocus(object sender, EventArgs e)
        {
            try
            {
                // With one warehouse or none there is nothing to choose, so focus moves straight
                // on.
                if (CMBAnbar.Items.Count <= 1)
                {
                    SendKeys.Send("{Tab}");
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void CMBAnbar_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    SendKeys.Send("{TAB}");
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTQuantity_GotFocus(object sender, EventArgs e)
        {
            ((Control)TXTQuantity).BackColor = APPSettings.TXTBackColorFocused;
        }

        /// <summary>
        /// TextManager.SetFloat filters the key first, and the checks below can override its
        /// Handled and SuppressKeyPress.
        /// </summary>
        public async void TXTQuantity_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                TextManager.SetFloat(sender, (KeyEventArgs)e);
                // Plus on the main keyboard or the keypad opens FRMAbad. On OK, the quantity and
                // description it returns replace the current ones.
                if (e.KeyCode == Keys.Oemplus | e.KeyCode == Keys.Add)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = false;
                    var v = new FRMAbad(base.ContextGuid, _str);
                    FormCustom.Utilities.CheckVisibility(this);
                    var result = v.ShowDialog(this);

                    if (result == DialogResult.OK)
                    {
                        var abadStr = await v.GetAbadStrAsync();

                        if (abadStr != null)
                        {
                            TXTDescription.Text = abadStr.GetDescription();
                            await _str.SetQuantityAsync(base.system, abadStr.GetQuantity(), default);
                            TXTQuantity.Text = _str.QuantityString;
                        }

                        // Assigned even when null, so a dialog that returns nothing clears any
                        // earlier value.
                        _str.AbadStr = abadStr;
                    }
                }

                // Re-allows caret and selection keys after the float filter may have marked them
                // handled.
                if (e.KeyCode == Keys.Home || e.KeyCode == Keys.End || e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.RShiftKey || e.KeyCode == Keys.LShiftKey)
                {
                    e.Handled = false;
                }

                if (e.KeyCode == Keys.Enter)
                {
                    if (!string.IsNullOrEmpty(TXTQuantity.Text))
                    {
                        SendKeys.Send("{Tab}");
                    }
                }

                // "." and "/" both count as the decimal separator. Once either is present, a
                // further period key is dropped, so at most one separator is typed.
                if (TXTQuantity.Text.Replace(".", "/").Contains("/"))
                {
                    if (e.KeyCode == Keys.OemPeriod || e.KeyCode == Keys.Decimal)
                    {
                        e.SuppressKeyPress = true;
                    }
                }

                // A non-empty description forces the CMSSayer item on. PerformClick is used so its
                // click handler also runs.
                if (TXTDescription.Text != "" && !CMSSayer.Checked)
                {
                    CMSSayer.PerformClick();
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public async void TXTQuantity_Leave(object sender, EventArgs e)
        {
            try
            {
                _str.Quantity2String = TXTQuantity.Text;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTQuantity_LostFocus(object sender, EventArgs e)
        {
            ((Control)TXTQuantity).BackColor = APPSettings.TXTColorLosetFocuse;
        }

        /// <summary>
        /// Only user typing is parsed. Text ending in "/" or "." is a half-typed number, such as
        /// "2.", and is left until the next digit. Multi-unit products store it as the second
        /// quantity; all others store it as the main quantity.
        /// </summary>
        public async void TXTQuantity_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!TXTQuantity.Focused)
                    return;

                if (TXTQuantity.Text.EndsWith("/") || TXTQuantity.Text.EndsWith("."))
                {
                    return;
                }
                if (await _str.GetIsMultivahedAsync(default))
                {
                    await _str.SetQuantity2StringAsync(base.system, TXTQuantity.Text, default);
                }
                else
                {
                    await _str.SetQuantityStringAsync(base.system, TXTQuantity.Text, default);
                }
            }
            catch (Exception e1)
            {
                Serilog.Log.Error(e1, "");
            }
        }

        public void CMBPrice_GotFocus(object sender, EventArgs e)
        {
            ((Control)CMBPrice).BackColor = APPSettings.TXTBackColorFocused;
        }

        /// <summary>
        /// Every key, not only Enter, reparses the box and rewrites it with the normalized price
        /// string. When IsNumeric is false, regrouping is queued with BeginInvoke, so it runs after
        /// this key event finishes.
        /// </summary>
        public async void CMBPrice_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("CMBPrice_KeyDown started...");

                await _str.SetPriceAsync((PacketParser.Entities.EnSystem)1, CMBPrice.Text, default, "");
                CMBPrice.Text = _str.PriceString;

                if (!IsNumeric((PacketParser.Entities.EnFarmula)99))
                {
                    var acVal = 0;
                    // acVal is the length of the normalized string, used by MakePriceReadAble to
                    // work out how many characters grouping added.
                    acVal = int.Parse(_str.PriceString.Length.ToString());

                    this.BeginInvoke(
                        new Action(() => MakePriceReadAble(_str.PriceString, _str.Price, acVal)));
                }

                if (e.KeyCode == Keys.Enter)
                {
                    SendKeys.Send("{tab}");
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
            finally
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("CMBPrice_KeyDown has been finished!");
            }
        }

        /// <summary>
        /// A price from 1 up to 999,999,999,999 is regrouped with "{0:N0}"; any other price keeps
        /// the given text. The third argument is a length, not a position. The caret goes to the
        /// new length minus the old one: "1234567" (7 characters) becomes "1,234,567" (9) with
        /// comma grouping, so the caret lands at 2.
        /// </summary>
        private void MakePriceReadAble(string text, decimal price, int selectionStart)
        {
            try
            {
                // This runs later through BeginInvoke, so the form may already be disposed.
                if (IsDisposed)
                {
                    return;
                }

                if (price > 0 && price < 1000000000000M)
                {
                    text = string.Format("{0:N0}", price);
                }

                if (IsDisposed)
                {
                    return;
                }

                ((Control)CMBPrice).Text = text;

                if (text.Length - selectionStart > 0)
                {
                    CMBPrice.SelectionStart = text.Length - selectionStart;
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        public void CMBPrice_LostFocus(object sender, EventArgs e)
        {
            ((Control)CMBPrice).BackColor = APPSettings.TXTColorLosetFocuse;
        }

#endif
        /// <summary>
        /// Acts only when the box is not focused, such as a change made by code or by picking from
        /// the list; typing is handled in CMBPrice_KeyDown. Writing Text below raises TextChanged
        /// again, and the second pass parses the normalized string.
        /// </summary>
        public async void CMBPrice_TextChanged(object sender, EventArgs e)
        {
            try
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("CMBPrice_TextChanged() Started ...");
                // Only typed text is written to the line, as in the window's other boxes; text the
                // price list sets while binding would otherwise overwrite the line's price.
                if (!CMBPrice.Focused)
                    return;
                await _str.SetPriceAsync((PacketParser.Entities.EnSystem)1, CMBPrice.Text, default, "");
                CMBPrice.Text = _str.PriceString;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("CMBPrice_TextChanged has been finished!");
            }
        }
#if OTHER_VERSION // (the rest repeats FrmFactorDetail.cs as above)

        /// <summary>
        /// The order matters. First the dialog-level check, then FixPrice, then price and quantity
        /// are reparsed from the boxes, so stored values match what is shown even if no TextChanged
        /// handler ran. Then comes the line's own check, and only after that do the timer stop and
        /// the dialog close.
        /// </summary>
        private async void BTNOK_Click(object sender, EventArgs e)
        {
            try
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("BTNOK_Click Star...");

                var allow = await AllowConfirmAsync(default);
                if (!allow) return;

                FixPrice();

              

                await _str.SetPriceAsync(EnSystem.Rial, CMBPrice.Text, default, "");
                await _str.SetQuantityAsync(base.system, TXTQuantity.Text, default);

                // The line-level check is skipped when either flag is set.
                if (!_str.OptionalBeforeSave2DB && !_str.DarsadeTakhfifHagGostaresAllowed)
                {
                    var allowConfirm = _str.AllowConfirm();
                    if (allowConfirm.Result == false)
                    {
                        // The message comes from the line's own check, and the dialog stays open
                        // for correction.
                        new MessageBoxForm().Show(allowConfirm.ResultEX, "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // Stopped before closing so no later tick touches the closing form.
                Timer1.Enabled = false;
                base.DialogResult = DialogResult.OK;

                ((Form)this).Close();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
            finally
            {
                AccountingDal.Logger.AccLogger.UiLogger.Debug("BTNOK_Click has been finished!");
            }
        }

        public void TXTName_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTName.SelectAll();
                ((Control)TXTName).BackColor = APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    CMBAnbar.Focus();
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTName_LostFocus(object sender, EventArgs e)
        {
            try
            {
                ((Control)TXTName).BackColor = APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public async void BTNSelect_Click(object sender, EventArgs e)
        {
            try
            {
                if (!await SelectProductOrServiceAsync())
                {
                    txtIdProduct.Focus();
                    txtIdProduct.SelectAll();
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Blinks LBLWarning by flipping its visibility on each tick. The timer stops itself for
        /// services, when the form is hidden, or when ProductGuid is Guid.Empty. In the first and
        /// last cases the label is hidden too.
        /// </summary>
        public void Timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!_str.IsKala)
                {
                    ((Control)LBLWarning).Visible = false;
                    Timer1.Enabled = false;
                    Timer1.Stop();
                    return;
                }

                if (!((Form)this).Visible)
                {
                    Timer1.Enabled = false;
                    return;
                }

                if (_str.ProductGuid == System.Guid.Empty)
                {
                    Timer1.Enabled = false;
                    ((Control)LBLWarning).Visible = false;
                    return;
                }

                ((Control)LBLWarning).Visible = !((Control)LBLWarning).Visible;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public async void PIC_Click(object sender, EventArgs e)
        {
            try
            {
                await new frmShowImage(ContextGuid, PIC.Image).ShowAsync(this);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void CMBVahed_GotFocus(object sender, EventArgs e)
        {
            CMBVahed.BackColor = APPSettings.TXTBackColorFocused;
        }

        public void CMBVahed_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                SendKeys.Send("{Tab}");
        }

        private void CMBVahed_LostFocus(object sender, EventArgs e)
        {
            CMBVahed.BackColor = APPSettings.TXTColorLosetFocuse;
        }

        public void TXTBazaryabPercent_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    SendKeys.Send("{tab}");
                }
                TextManager.SetQuantity(sender, e);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The percent and rial boxes mirror each other. Each reacts only while focused, so writing
        /// the other box from code does not echo back. The label shows the amount in words with a
        /// rial suffix.
        /// </summary>
        public void TXTBazaryabPercent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!TXTBazaryabPercent.Focused)
                    return;
                _str.VisitorPrice1PercentString = TXTBazaryabPercent.Text;
                TXTBazaryabRial.Text = _str.VisitorPrice1String;
                LBLBazaryabHorofi.Text = PacketParser.Utilities.AdadToHoroof(_str.VisitorPrice1) +
                                         PacketParser.Utilities.GetTranslate(" ریال ");
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTBazaryabRial_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!TXTBazaryabRial.Focused)
                    return;
                _str.VisitorPrice1String = TXTBazaryabRial.Text;
                TXTBazaryabPercent.Text = _str.VisitorPrice1PercentString;
                LBLBazaryabHorofi.Text = PacketParser.Utilities.AdadToHoroof(_str.VisitorPrice1) +
                                         PacketParser.Utilities.GetTranslate(" ریال ");
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTBazaryabPercent_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTBazaryabPercent.BackColor = APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTBazaryabPercent_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTBazaryabPercent.BackColor = APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTBazaryabRial_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTBazaryabRial.BackColor = APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTBazaryabRial_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTBazaryabRial.BackColor = APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTDiscountpercent_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTDiscountpercent.BackColor = APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTDiscountpercent_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    SendKeys.Send("{tab}");
                }
                TextManager.SetQuantity(sender, e);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTDiscountpercent_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTDiscountpercent.BackColor = APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTDiscountRiali_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTDiscountRiali.BackColor = APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTDiscountRiali_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTDiscountRiali.BackColor = APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTDescription_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTDescription.BackColor = APPSettings.TXTBackColorFocused;
                TXTDescription.SelectionStart = 9999;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTDescription_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    SendKeys.Send("{tab}");
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTDescription_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTDescription.BackColor = APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTSerial_GotFocus(object sender, EventArgs e)
        {
            try
            {
                TXTSerial.BackColor = APPSettings.TXTBackColorFocused;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTSerial_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    SendKeys.Send("{tab}");
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void TXTSerial_LostFocus(object sender, EventArgs e)
        {
            try
            {
                TXTSerial.BackColor = APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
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
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Rial and percent discounts mirror each other the same way, and only the focused box
        /// drives the update.
        /// </summary>
        public async void TXTDiscountRiali_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (TXTDiscountRiali.Focused)
                {
                    await _str.SetDiscountStringAsync(EnSystem.Rial, TXTDiscountRiali.Text, default);
                    TXTDiscountpercent.Text = _str.DiscountPercentString;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public async void TXTDiscountpercent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (TXTDiscountpercent.Focused)
                {
                    await _str.SetDiscountPersentStringAsync(EnSystem.Rial, ((Control)TXTDiscountpercent).Text, default, "");
                    TXTDiscountRiali.Text = _str.DiscountString;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void CMSSave_Click(object sender, EventArgs e)
        {
            try
            {
                MessageBox.Show(PacketParser.Utilities.GetTranslate("تنظیمات با موفقیت ثبت شد"), PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
#endif
    }
}
