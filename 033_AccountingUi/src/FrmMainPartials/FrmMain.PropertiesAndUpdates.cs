/*
 * Backs the main accounting window: it exposes its designer controls to master-form code and runs
 * background startup tasks such as the wage update, menu and background refresh, the caller-ID
 * modem link and the Sood account check. Most tasks follow one pattern: they await work off the UI
 * thread, poll every 100 ms or 1 s until the window handle exists, then use BeginInvoke to change
 * controls on the UI thread. They re-check IsDisposed and their cancellation token after each
 * await, because the form can close at any time. Caught exceptions are logged to WebErrorLog and
 * not rethrown. The cancellation token sources and the timer these tasks keep in fields are all
 * cancelled and released in Dispose.
 */
using System;
using System.Windows.Forms;
using PacketParser.Entities;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using System.IO.Ports;
using AccountingUi.SanadUi.PrintV2;
using EntityCache;
using AccountingUi.UserUi;
using PacketParser.Settings.Accounting;
using FormCustom.ExtendedControls.Notification;
using FormCustom.Notification;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using EntityCache.WebService.Repository.Accounting;
using FormCustom.Cache;
using FormCustom.Assistance;
using System.Net.Http;
using System.IO.Compression;
using Softgroup.NetCalculator;
using System.Threading;
using FormCustom;
using System.Threading.Tasks;
using AccountingUi.Crm;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain : AccountingBaseForm, IMasterBaseForm
    {
        #region Properties
        public bool ForceClose { get; set; }
        /// <summary>
        /// Form and the label and menu properties below give master-form code, through
        /// IMasterBaseForm, direct access to this window and its designer controls, so it can
        /// update them without knowing the control names.
        /// </summary>
        public CacheBaseForm Form => this;
        public Label LblLastStatus => this.lblLastStatus;
        public ToolStripMenuItem ScaleMenu => this.mnuScale;
        public ToolStripSeparator ScaleMenuSeprator => this.toolStripMenuItem5;
        public ToolStripMenuItem ChangeBackgroundByUserMenu => this.CMBackGroungUser;
        public string Version => _version;
        public Label LblDate => this.lblNewDate;
        public Label LblDatabaseName => this.lblDbName;
        public Label LblVersion => this.lblVersion;
        public Label LblRecoveryMode => this.lblRecoveryMode;
        public Label LblRecoveryMode2 => this.label15;
        /// <summary>
        /// Set only inside this class; BarcodeDetect calls it to show the sales form, so it must be
        /// assigned before any barcode arrives.
        /// </summary>
        public MasterFormBase Master { get; private set; }
        #endregion

        #region Update Report Server
        private async Task UpdateReportGenerateFromServerAsync()
        {
        }

        /// <summary>
        /// Waits a fixed 180000 ms (three minutes) before doing anything, and this wait cannot be
        /// cancelled. It updates wages from the server only when the Others.IsWageAutoUpdate
        /// setting is on; any error is logged and not passed to the caller.
        /// </summary>
        private async Task UpdateWagesServerAsync()
        {
            try
            {
                await Task.Delay(180000);

                var setting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);

                if (!setting.Others.IsWageAutoUpdate)
                    return;

                await WageBusiness.UpdateFromServerAsync(this.ContextGuid);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        private async Task SetMenuAsync(CancellationToken token = default)
        {
            try
            {
                // The cashier is loaded before the background-token swap, so an error here skips
                // both the background reload and the menu update.
                var currentCashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token);

                // Cancels any background load still running from an earlier call before starting a
                // new one, so two loads never race to set the image.
                this._loadBackGroundToken?.Cancel();
                this._loadBackGroundToken = new CancellationTokenSource();
                // The linked token is cancelled when either the form's own source or the caller's
                // token is cancelled.
                var backToken = CancellationTokenSource.CreateLinkedTokenSource(this._loadBackGroundToken.Token, token).Token;

                // Fire-and-forget on the thread pool: SetMenuAsync does not wait for the
                // background image, and errors inside it are not seen here.
                _ = Task.Run(() => BackGroundManager.SetBackGroundAsync(this, AccountingUi.Properties.Resources._41, backToken));

                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists, and gives up if the form is disposed or the caller cancels.
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {
                    // Checked again on the UI thread because the form can be disposed between
                    // posting the delegate and running it.
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // Any null in the cashier's settings chain throws here; the inner catch
                        // logs it so the user refresh below still runs.
                        this.CMShowUser.Checked = currentCashier.Settings.OtherSettings.ShowUser;
                        this.CMFastAccessKeys.Checked = currentCashier.Settings.OtherSettings.FastAccessKeys;
                        this.CMMAliYearTitle.Checked = currentCashier.Settings.OtherSettings.MAliYearTitle;
                        this.CMShowStatuseBar.Checked = currentCashier.Settings.OtherSettings.ShowStatuseBar;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));

                // Cancels any RefreshUserAsync started by an earlier call, then gives the new
                // refresh a 60-second time limit.
                this.TokenRefreshuser.Cancel();
                this.TokenRefreshuser = new CancellationTokenSource(60000);
                var newToken = this.TokenRefreshuser.Token;
                await this.RefreshUserAsync(newToken);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public async Task BazsazyDataAsync(CancellationToken token)
        {
        }

        /// <summary>
        /// Returns a ReturnedSaveFuncInfo that collects the results of every save and any caught
        /// exception, so the caller can report them together.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckSoodAccountAsync(CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var key = "CheckSoodAccount";
                // The "CheckSoodAccount" key holds the don't-ask-again flag written further down;
                // a value that parses as true turns this check off for good.
                var setting = await LocalSettingBusiness.GetAsync(this.ContextGuid, key, true);

                if (setting != null && Utilities.ParseToBoolean(setting, false))
                    return res;

                var cachSetting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid, token);
                // Once today's date is past the end date of the fiscal year in the settings, the
                // check is skipped.
                if (DateTime.Now.Date > cachSetting.MaliYearSettings.MaliyearEnd.Date)
                    return res;

                var moein = await MoeinBusiness.GetAsync(this.ContextGuid, ParentDefaults.MoeinCoding.CLSMoein29796, "", token);
                if (moein == null)
                    return res;

                // A zero balance on an inactive account needs no action.
                if (moein.Account == 0 && !moein.Status)
                    return res;

                // A zero balance on an account that is still active: the account is made inactive
                // and saved, and no question is shown.
                if (moein.Account == 0 && moein.Status)
                {
                    moein.Status = false;
                    res.AddReturnedValue(await moein.SaveAsync(system, false, true, token: token));
                }
                else
                {
                    // A non-zero balance reaches this branch: the two translated texts are joined
                    // with a line break and shown in a dialog that also offers a
                    // don't-display-again option.
                    string message = Utilities.GetTranslate("کاربران محترم  توجه داشته باشید ،با توجه به اینکه طبق استاندارد حسابداری تا زمانی که مالیات عملکرد دوره مالی قبلی شما تعیین و قطعی نشده باشد،سود و زیان  بنگاه اقتصادی قابل تغییر باشد،منطقا برای شما بهینه این هست بعد از قطعی شدن مالیات عملکرد سال گذشته خود و ثبت سند اصلاح و تعدیل مورد نظر حساب سود زیان دوره مالی قبل را قطعی کرده و به حساب سود زیان انباشته انتقال دهید.") + "\r\n"
                                    + Utilities.GetTranslate("آیا مایلید سند سند انتقال صادر شود؟");
                    var frm = new Assistance.frmQuestionWithDontDisplayAgain(this.ContextGuid, message);
                    var dialogResult = await frm.ShowAsync(this);

                    // Only a refusal with the checkbox ticked saves "True" under the key, so later
                    // calls stop at the setting check; a refusal without it means the question
                    // comes back on the next call.
                    if (dialogResult != DialogResult.OK && frm.DontDisplayAgain)
                    {
                        res.AddReturnedValue(await LocalSettingBusiness.SaveAsync(this.ContextGuid, key, true.ToString()));
                    }
                    else if (dialogResult == DialogResult.OK)
                    {
                        var title = Utilities.GetTranslate("سند اصلاحی بین سود و زیان جاری و سود و زیان انباشته");
                        // The new sanad gets default values and the translated title; its
                        // Description is copied into every row below.
                        var sanad = await SanadBusiness.GenerateNewWithDefaultsAsync(this.ContextGuid, title);

                        // A positive balance, for example Account = 500, gives a row on
                        // CLSMoein29799 with Credit 500, then a row on CLSMoein29796 with Debit
                        // 500; the equal amounts keep the sanad balanced.
                        if (moein.Account > 0)
                        {
                            var debitDetail = await sanad.AddToListSanadAsync(new Sanad_DetBusiness(this.ContextGuid, EnSystem.sys00, sanad.Guid, Document.Sanad, sanad.NextOrdinal()), EnSystem.sys00, token);
                            await debitDetail.SetMoeinGuidAsync(ParentDefaults.MoeinCoding.CLSMoein29799, token);
                            debitDetail.Debit = 0;
                            debitDetail.Credit = moein.Account;
                            debitDetail.RowDesc = sanad.Description;

                            var creditDetail = await sanad.AddToListSanadAsync(new Sanad_DetBusiness(this.ContextGuid, EnSystem.sys00, sanad.Guid, Document.Sanad, sanad.NextOrdinal()), EnSystem.sys00, token);
                            await creditDetail.SetMoeinGuidAsync(ParentDefaults.MoeinCoding.CLSMoein29796, token);
                            creditDetail.Debit = moein.Account;
                            creditDetail.Credit = 0;
                            creditDetail.RowDesc = sanad.Description;
                        }
                        else if (moein.Account < 0)
                        {
                            var creditDetail = await sanad.AddToListSanadAsync(new Sanad_DetBusiness(this.ContextGuid, EnSystem.sys00, sanad.Guid, Document.Sanad, sanad.NextOrdinal()), EnSystem.sys00, token);
                            await creditDetail.SetMoeinGuidAsync(ParentDefaults.MoeinCoding.CLSMoein29796, token);
                            creditDetail.Debit = 0;
                            creditDetail.Credit = -moein.Account;
                            creditDetail.RowDesc = sanad.Description;

                            var debitDetail = await sanad.AddToListSanadAsync(new Sanad_DetBusiness(this.ContextGuid, EnSystem.sys00, sanad.Guid, Document.Sanad, sanad.NextOrdinal()), EnSystem.sys00, token);
                            await debitDetail.SetMoeinGuidAsync(ParentDefaults.MoeinCoding.CLSMoein29799, token);
                            debitDetail.Debit = -moein.Account;
                            debitDetail.Credit = 0;
                            debitDetail.RowDesc = sanad.Description;
                        }

                        // The sanad is only shown in the editor, not saved here; the account is
                        // re-read only if the user confirms that form.
                        if (await new SanadUi.frmSanadNew(this.ContextGuid, sanad, this.Access).ShowAsync(this) == DialogResult.OK)
                        {
                            moein = await MoeinBusiness.GetAsync(this.ContextGuid, ParentDefaults.MoeinCoding.CLSMoein29796, "", token);
                            if (moein == null)
                                return res;

                            if (moein.Account == 0 && !moein.Status)
                                return res;

                            // After the user's sanad, a balance that is now zero on a still-active
                            // account leads to the account being made inactive and saved, as in
                            // the first check.
                            if (moein.Account == 0 && moein.Status)
                            {
                                moein.Status = false;
                                res.AddReturnedValue(await moein.SaveAsync(system, false, true, token: token));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        private async Task DisplayReturnedSavedFuncInfoAsync(ReturnedSaveFuncInfo ret, string title)
        {
            try
            {
                // Sets a 60-second limit on waiting for the window handle; after that the result
                // is dropped and not shown.
                var token = new CancellationTokenSource(60000).Token;

                while (!IsDisposed)
                {
                    // The loop ends early only when a handle exists and time is left; if the form
                    // is disposed first, the loop condition ends it and the next check returns.
                    if (this.IsHandleCreated && !token.IsCancellationRequested)
                        break;

                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed)
                    return;

                // BeginInvoke runs the async lambda on the UI thread but nothing awaits the Task
                // it returns, so the lambda's own try/catch is what logs errors from
                // ShowReturnedSavedFuncInfoAsync.
                this.BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(ret, title);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or catch its exceptions; the outer catch
        /// logs every failure.
        /// </summary>
        private async void BarcodeDetect(string barcode)
        {
            try
            {
                // One 60-second token covers every lookup and creation step below.
                CancellationToken token = new CancellationTokenSource(60000).Token;
                var setting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid, token);

                var cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token);
                if (cashier == null)
                    return;

                var tafsilGuid = await cashier.GetCusGuidAsync(this.system, token);
                // A barcode sale needs the current cashier and a customer guid; a null guid counts
                // the same as Guid.Empty and stops the sale.
                if ((tafsilGuid ?? Guid.Empty) == Guid.Empty)
                    return;

                // The barcode is normalised with FixString and trimmed before the product lookup;
                // a lookup error or a missing match ends the method quietly.
                var detail = await AccountingUi.BarCode.CLSFactor.CheckByProductCodeAsync(this.ContextGuid, this, PacketParser.Text.FixString(barcode).Trim(), token);
                if (detail.HasError || detail.value == null)
                    return;

                var source = ClsCache.GetCache(this.ContextGuid).Source;
                // Builds a new factor order for the cashier's customer, using the cached Source
                // for this context.
                var order = await OrderBusiness.GenerateNewWithDefaultsAsync(this.ContextGuid, this.system, Document.Factor, source, tafsilGuid, "", null, "", token);
                // The Sell1 price level is set on the order and also on its new row, so the row's
                // price comes from the same level.
                order.PriceTypeGuid = ParentDefaults.PriceLevel.Sell1;
                var det = await order.AddDetAsync("FrmMain=>BarcodeDetect", this.system, true, true, true, null, token);
                det.PriceTypeGuid = ParentDefaults.PriceLevel.Sell1;

                await det.SetProductGuidAsync(this.system, detail.value.ProductGuid, true, "", token);

                // The product is set before the quantity, and the quantity is fixed at 1 for each
                // scan.
                await det.SetQuantityAsync(this.system, 1, token);

                AccountingBaseForm frm = null;
                // The DefSell_Resturan setting chooses the form: FRMSell, built through its
                // factory, or Frm_Factor.
                if (setting.Factors.DefSell_Resturan)
                {
                    frm = await AccountingUi.Sell_.Forms.FRMSell.GetFactoryAsync(this.ContextGuid, order, this.Access);
                }
                else
                    frm = new factor.Frm_Factor(cashier, this.ContextGuid, order, this.Access, false, false);

                this.Master.DisplayFrm(frm, true);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Loads the cashier, the settings, the year of the fiscal-year start and the company logo,
        /// checking IsDisposed and the token between steps, then waits for the handle before
        /// posting to the UI thread.
        /// </summary>
        private async Task RefreshUserAsync(CancellationToken token)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                var setting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                var start = setting.MaliYearSettings.MaliyearStart;
                // The fiscal-year start is converted with MiladiToCalture before the year is taken
                // from the result.
                var year = Calendar.GetYearOfDateSh(Calendar.MiladiToCalture(start));

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                var companyLogo = await FileInfoBusiness.GetCompanyLogoAsync(this.ContextGuid, token);

                while (!this.IsDisposed && !token.IsCancellationRequested)
                {
                    if (this.IsHandleCreated)
                        break;

                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                // The posted delegate checks IsDisposed and the token again because it runs later
                // on the UI thread.
                this.BeginInvoke(new Action(async () =>
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Connects the caller-ID modem, then shows its status in lblCallerId.
        /// </summary>
        private async Task RefreshModemAsync(WebContextHolder context, CancellationToken token = default)
        {
            try
            {
                var modemman = new ModemManager(this.ContextGuid, this.Access);
                // Init waits until the _handelIsabel completion source is signalled, so the modem
                // is not set up before that point.
                await this._handelIsabel.Task;
                modemman.Init(context, true, this);

                // A do-while loop, so it always waits at least one second before checking for the
                // handle, even if the handle already exists.
                do
                {
                    await Task.Delay(1000);

                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!this.IsHandleCreated);

                // Throws OperationCanceledException on cancellation; the outer catch logs it like
                // any other error.
                token.ThrowIfCancellationRequested();

                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                this.BeginInvoke(new Action(() =>
                {
                    if (this.IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // Connect and NotFoundModem each have their own message; any other status
                        // shows the disabled-link text.
                        if (Modem.Dal.Dal.Instance.Status == Modem.Dal.ModemStatus.Connect)
                            this.lblCallerId.Text = Utilities.GetTranslate("ارتباط با کالر آی دی با موفقیت برقرار شد");
                        else if (Modem.Dal.Dal.Instance.Status == Modem.Dal.ModemStatus.NotFoundModem)
                            this.lblCallerId.Text = Utilities.GetTranslate("[مودم کالر آی دی پیدا نشد]");
                        else
                            this.lblCallerId.Text = Utilities.GetTranslate("ارتباط با کالر آی دی غیر فعال است");
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));

                token.ThrowIfCancellationRequested();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task ConnectToTaxServiceAsync()
        {
        }

        /// <summary>
        /// Always returns a completed task; the notification is posted to the UI thread and not
        /// awaited.
        /// </summary>
        private Task TaxService_OnTaxResponse(object sender, TaxServiceResponse e)
        {
            try
            {
                // A null response is ignored.
                if (e == null)
                    return Task.CompletedTask;

                // BeginInvoke throws if the window handle does not exist yet; the catch below logs
                // that case.
                this.BeginInvoke(new Action(() =>
                {
                    NotificationManager.MessageBoxShowByNotif(true, e.Type, e.Message, e.Title);
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The _isDisposed guard makes repeated calls do nothing.
                if (this._isDisposed)
                    return;

                this._isDisposed = true;

                // Each token source below is cancelled first, so running background tasks see the
                // cancellation before the source is released, and then set to null so later
                // null-conditional calls skip it.
                this._updateUserAccessToken?.Cancel();
                this._updateUserAccessToken = null;

                this.TokenRefreshuser.Cancel();
                this.TokenRefreshuser.Dispose();
                this.TokenRefreshuser = null;

                this._bazsaziDataToken?.Cancel();
                this._bazsaziDataToken?.Dispose();
                this._bazsaziDataToken = null;

                this._refreshModemToken?.Cancel();
                this._refreshModemToken?.Dispose();
                this._refreshModemToken = null;

                this._dashboardToken?.Cancel();
                this._dashboardToken?.Dispose();
                this._dashboardToken = null;

                this._visitPriodToken?.Cancel();
                this._visitPriodToken?.Dispose();
                this._visitPriodToken = null;

                this._visitPriodTimer?.Stop();
                this._visitPriodTimer?.Dispose();
                this._visitPriodTimer = null;

                this._checkactivationtoken?.Cancel();
                this._checkactivationtoken?.Dispose();
                this._checkactivationtoken = null;

                this._serverStatusReportToken?.Cancel();
                this._serverStatusReportToken?.Dispose();
                this._serverStatusReportToken = null;

                this._loadBackGroundToken?.Cancel();
                this._loadBackGroundToken?.Dispose();
                this._loadBackGroundToken = null;

                // Removes the handlers from the notification instance and from the child controls
                // so that they no longer call into, or keep a reference to, this disposed form.
                this.FormClosed -= FRMMain_FormClosed;
                var not = SimpleNotificationFactory.GetInstance(this.ContextGuid);

                if (not != null)
                {
                    not.OnClick -= MasterFormBase_OnClick;
                }

                if (this.ucNotif != null)
                {
                    this.ucNotif.OnNotificationChanged -= this.UcNotif_OnNotificationChanged;
                }

                if (this.ucSideBar1 != null)
                {
                    this.ucSideBar1.OnClick -= UcSideBar1_OnClick;
                }

                // The designer components are released before base.Dispose.
                components?.Dispose();
                base.Dispose(disposing);

                // When this window is the master application, ExitThread ends the message loop of
                // the current thread after disposal.
                if (this._isMasterApp)
                    Application.ExitThread();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task SendSmsAghsatMAsync(AccGlobalSettings setting, CancellationToken token)
        {
            try
            {
                // Returns at once when DataGateway.SetPayamak returns false for this context.
                if (!Payamak_Hesabdari.Data.DataGateway.SetPayamak(this.ContextGuid))
                    return;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task SendSmsAsync(CancellationToken token)
        {
            try
            {
                // Same early return when SetPayamak is false; any exception is logged.
                if (!Payamak_Hesabdari.Data.DataGateway.SetPayamak(this.ContextGuid))
                    return;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task SendSmsChqueMAsync(AccGlobalSettings setting, CancellationToken token)
        {
            try
            {
                // Same SetPayamak check and early return as the other SMS methods.
                if (!Payamak_Hesabdari.Data.DataGateway.SetPayamak(this.ContextGuid))
                    return;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
