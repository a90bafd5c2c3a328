/*
 * This partial of the main window runs its background start-up work: the notification bell and its
 * menu entries, the dashboard panels, the menu access chosen from the license level, and opening
 * another main window for a different mali year. Each async method first polls until the window
 * handle exists, then hands UI work to the UI thread with BeginInvoke or Invoke, checking
 * IsDisposed and its cancellation token again at each step. The methods share the fields
 * _visitPriodToken, _dashboardToken, _visitPriodTimer, TokenRefreshuser, _current and
 * _nameOfContextMenuToMaliYear. LoadMaliYearsListAsync must fill the menu, the name-to-year map
 * and _current before a menu click reaches Ret_Click. Ret_Click builds a new cache, then picks a
 * cashier, then shows a new FRMMain whose cache is disposed when it closes.
 */
using AccountingDal.Access;
using AccountingDal.Access.Accounting;
using AccountingDal.Access.Baje;
using AccountingDal.Access.Interfaces;
using AccountingUi.FrmMainPartials.Dashboard;
using AccountingUi.Setting;
using AccountingUi.WizardForms.New_Version;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using EntityCache.Interfaces.Sync;
using FormCustom;
using FormCustom.Cache;
using JALLEDEX;
using Microsoft.AspNetCore.SignalR.Client;
using static WeltaTix.TextResourceManagement;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static AccountingDal.Settings.BazsaziData.Bazsazi;
using static PacketParser.Utilities;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
    {
        #region Propert(ies)

        public event Action<ReturnedSaveFuncInfo> OnSetSettingIssabel;

        /// <summary>
        /// Hides the base property so that this form's own _isDisposed flag also counts; every
        /// polling loop in this file reads this value to know when to stop.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// Set only at the end of UpdateUserAccessAsync, just before ApplyMenuAccess runs, so it
        /// stays at its previous value (null at first) while the license check is still running.
        /// </summary>
        public AccountingDal.Access.Interfaces.IMenuAccess Access
        {
            get; private set;
        }
        public bool ForceClose
        {
            get; set;
        }

        /// <summary>
        /// Actually this is "this"
        /// </summary>
        public CacheBaseForm Form => this;

        /// <summary>
        /// Actually this is "lblLastStatus"
        /// </summary>
        public Label LblLastStatus => lblLastStatus;

        /// <summary>
        /// Actually this is "mnuScale"
        /// </summary>
        public ToolStripMenuItem ScaleMenu => mnuScale;

        /// <summary>
        /// Actually this is "toolStripMenuItem5"
        /// </summary>
        public ToolStripSeparator ScaleMenuSeprator => toolStripMenuItem5;

        /// <summary>
        /// Actually this is "CMBackGroungUser"
        /// </summary>
        public ToolStripMenuItem ChangeBackgroundByUserMenu => CMBackGroungUser;

        /// <summary>
        /// Actually this is "CMBackGroundDefault1"
        /// </summary>
        public ToolStripMenuItem DefaultBackground1Menu => CMBackGroundDefault1;

        /// <summary>
        /// Actually this is "CMBackGroungDefault2"
        /// </summary>
        public ToolStripMenuItem DefaultBackground2Menu => CMBackGroungDefault2;

        /// <summary>
        /// Actually this is "CMBackGroungDefault3"
        /// </summary>
        public ToolStripMenuItem DefaultBackground3Menu => CMBackGroungDefault3;

        /// <summary>
        /// Actuall this is "CMBackGroungDefault4"
        /// </summary>
        public ToolStripMenuItem DefaultBackground4Menu => CMBackGroungDefault4;

        /// <summary>
        /// Ret_Click passes this same _version to each secondary FRMMain it opens.
        /// </summary>
        public string Version
        {
            get => _version;
        }
        public Label LblDate => lblNewDate;


        /// <summary>
        /// Actually this is "lblDbName"
        /// </summary>
        public Label LblDatabaseName => lblDbName;

        /// <summary>
        /// Actually this is "lblVersion"
        /// </summary>
        public Label LblVersion => lblVersion;

        /// <summary>
        /// Actually this is "lblLkSerial"
        /// </summary>
        public Label LblLkSerial => lblLkSerial;

        /// <summary>
        /// SetMenuAsync calls Master.LoadBackImage inside a try block, so if this is not assigned
        /// the error is only logged and the menu checks set before it still apply.
        /// </summary>
        public MasterFormBase Master { get; private set; }
        #endregion Propert(ies)

        /// <summary>
        /// For any source other than Accounting, or for a user without MainNotificationAccess, this
        /// only hides the bell. Otherwise it runs InitAsync in a loop and waits minRepeatTime
        /// minutes between passes, until the linked token is cancelled or the form is disposed.
        /// </summary>
        public async Task InitVisitPriodAsync(ENSource source, CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source != ENSource.Accounting)
                {
                    // The do-while waits at least once for a random 0–999 ms, then keeps waiting
                    // until the handle exists, because BeginInvoke needs a created handle; it
                    // stops early if the form is disposed.
                    do
                    {
                        await Task.Delay((new Random()).Next(1000));
                        if (IsDisposed)
                            return;
                    } while (!IsHandleCreated);

                    BeginInvoke(() => picNotification.Visible = false);
                    return;
                }
                // A missing cashier or user throws here, and the outer catch logs it, so the loop
                // never starts and the bell keeps its current state.
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token) ?? throw new ArgumentException("Current Cashier is Null !!");
                var user = await cashier.GetUserAsync(token) ?? throw new ArgumentException("Current User is Null !!");

                if (user.UserAccess.MainNotificationAccess == false)
                {
                    // Unlike the do-while loops, this loop does not wait at all when the handle
                    // already exists.
                    while (!IsHandleCreated)
                    {
                        await Task.Delay((new Random()).Next(1000));
                        if (IsDisposed)
                            return;
                    }

                    BeginInvoke(() => picNotification.Visible = false);
                    return;
                }

                // The value is in minutes, and zero or a negative value becomes 60. For example, 5
                // gives Task.Delay(5 * 60 * 1000) = 300000 ms between passes.
                int minRepeatTime = await SanadStatusReportBusiness.GetMinErrorTimeAsync(ContextGuid, token);
                if (minRepeatTime <= 0)
                    minRepeatTime = 60;

                // Cancelling the previous source stops a loop started by an earlier call. The new
                // source is linked, so cancelling the caller's token also ends this loop.
                _visitPriodToken?.Cancel();
                _visitPriodToken = CancellationTokenSource.CreateLinkedTokenSource(token);
                CancellationToken mergedToken = _visitPriodToken.Token;

                // Timer_Tick drives the bell animation, which InitAsync starts and stops.
                if (_visitPriodTimer != null)
                    _visitPriodTimer.Tick += Timer_Tick;

                // InitAsync logs its own errors, so the inner catches here mostly handle
                // cancellation. An OperationCanceledException ends the loop, and any other
                // exception is logged and the loop tries again.
                while (!mergedToken.IsCancellationRequested && !IsDisposed)
                {
                    try
                    {
                        await InitAsync(mergedToken);

                        if (mergedToken.IsCancellationRequested || IsDisposed)
                            return;

                        await Task.Delay(minRepeatTime * 60 * 1000);
                    }
                    catch (OperationCanceledException)
                    { return; }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// بازرسی و تشخیص اینکه چه مواردی جزو یادآوری هست
        /// </summary>
        private async Task InitAsync(CancellationToken token)
        {
            try
            {
                // Both lists are fetched before any UI work. Only the first call receives the
                // token.
                List<CustomerVisitPriodModel> visitPeriodList = await CustomerReportBusiness.GetAllCustomerVisitPriodAsync(ContextGuid, token);
                IEnumerable<SanadStatusReportErrorTimeModel> sanadStatusReportErrorTime = await SanadStatusReportBusiness.GetAllErrorTimeAsync(ContextGuid);

                // Same handle wait as above, but it also returns when the token is cancelled.
                do
                {
                    await Task.Delay((new Random()).Next(1000));
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!IsHandleCreated);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The queued delegate may run after a delay, so it checks disposal and
                // cancellation again on the UI thread before it touches any control.
                BeginInvoke(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        // The matching ResumeDrawing is posted from the finally block by a later
                        // BeginInvoke. Both are posted to the same UI message queue, so the resume
                        // runs after this update.
                        this.SuspendDrawing();

                        // When both lists are null or empty, the bell is hidden and the blink
                        // timer is stopped. For example, 3 visit entries and no error times skip
                        // this block: the bell is shown, the visit menu reads "(3)", and the other
                        // menu item is disabled.
                        if ((visitPeriodList?.Any() != true) && (sanadStatusReportErrorTime?.Any() != true))
                        {
                            picNotification.Visible = false;
                            _visitPriodTimer?.Stop();
                            _visitPriodTimer.Enabled = false;

                            return;
                        }

                        picNotification.Visible = true;

                        // The timer is started only when it is stopped, so a refresh while it is
                        // already blinking does not restart it.
                        if (_visitPriodTimer.Enabled == false)
                        {
                            _visitPriodTimer.Enabled = true;
                            _visitPriodTimer?.Start();
                        }

                        if (visitPeriodList?.Any() == true)
                        {
                            // The count is put into the text before GetTranslate is called, so the
                            // translation receives the text with the number already in it.
                            mnuVisitPriod.Text = GetTranslate($"یادآوری دوره ویزیت ({visitPeriodList.Count()})");
                            mnuVisitPriod.Enabled = true;
                        }
                        else
                            mnuVisitPriod.Enabled = false;

                        if (sanadStatusReportErrorTime?.Any() == true)
                        {
                            mnuSanadStatusReportNotif.Text = GetTranslate($"یادآوری وضعیت اسناد ({sanadStatusReportErrorTime.Count()})");
                            mnuSanadStatusReportNotif.Enabled = true;
                        }
                        else
                            mnuSanadStatusReportNotif.Enabled = false;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // The skip condition matches the early returns above. Those returns happen only
                // when the form is disposed or the token is cancelled, and in that case no resume
                // is queued.
                if (!IsDisposed && !token.IsCancellationRequested)
                {
                    BeginInvoke(() =>
                    {
                        try
                        {
                            if (!IsDisposed && !token.IsCancellationRequested)
                                this.ResumeDrawing();
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });
                }
            }
        }

        #region Animation Notification

        /// <summary>
        /// The index field swaps the image on each tick: 0 shows BlueBells and sets 1, and 1 shows
        /// BellFade and sets 0. While the bell is hidden, ticks do nothing.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!picNotification.Visible)
                    return;

                if (index == 0)
                {
                    picNotification.Image = Properties.Resources.BlueBells;
                    index = 1;
                }
                else
                {
                    picNotification.Image = Properties.Resources.BellFade;
                    index = 0;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion


        /// <summary>
        /// The token source cancels itself after 60000 ms, so the handle wait and the follow-up
        /// work get one minute. A second call cancels the first call's token.
        /// </summary>
        public async Task InitDashboardAsync(ENSource source)
        {
            _dashboardToken?.Cancel();
            _dashboardToken = new(60 * 1000); //1 minute
            CancellationToken token = _dashboardToken.Token;

            try
            {
                CashierBusiness currentcashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                // A null cashier throws a NullReferenceException here. It is logged, and the
                // finally block still runs.
                UserAccBusiness currentUser = await currentcashier.GetUserAsync();

                do
                {
                    await Task.Delay((new Random()).Next(1000));
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!IsHandleCreated);

                BeginInvoke(() =>
                {
                    // Users without DashboardAccess keep the dashboard panel hidden and no cache
                    // is started, but the finally block still starts the notification pass and
                    // timer_new.
                    if (currentUser.UserAccess.DashboardAccess == false)
                        return;

                    plDashboard.Enabled = true;
                    plDashboard.Visible = true;

                    // Baje hides the panels that apply only to Accounting, then starts its cache.
                    // In both branches InitCacheAsync is not awaited, with this form as its owner.
                    if (source == ENSource.Baje)
                    {
                        plCrRepot.Visible = false;
                        plCycleChangeNotification.Visible = false;
                        plSanadNumRepeat.Visible = false;
                        plCusrtomerVisitPriodNotification.Visible = false;
                        plStoreItemsOrderNotification.Visible = false;
                        plCheckDate.Visible = false;
                        plCurrentCustomerBalance.Visible = false;
                        plOnlinePayemak.Visible = false;
                        plPostLevel.Visible = false;
                        plSettlementVolumeDetail.Visible = false;
                        plManagementGoalSetting.Visible = false;
                        plSanadBalance.Visible = false;
                        plTradeVolumeAndForoshPishBiniBox.Visible = false;
                        pl24HourAfterUnCompletedSannadInvoice.Visible = false;
                        _ = BajeBazsaziInstanceFactory.Get(ContextGuid, token).InitCacheAsync(
                            ContextGuid, null, false, this, null);
                    }
                    else
                        AccountingBazsaziInstanceFactory.Get(ContextGuid, token).InitCacheAsync(ContextGuid, null, false, this, null);
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // This runs even after an exception above: if the minute has not run out and the
                // form still exists, it queues one notification pass with the same one-minute
                // token and starts timer_new.
                if (!IsDisposed && !token.IsCancellationRequested)
                {
                    BeginInvoke(() =>
                    {
                        _ = InitAsync(token);

                        timer_new.Enabled = true;
                        timer_new.Start();
                    });
                }
            }
        }


        #region OnResize

        /// <summary>
        /// Drawing is suspended while the base class handles the resize and resumed right after, so
        /// the layout is redrawn once.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            this.SuspendDrawing();
            base.OnResize(e);
            this.ResumeDrawing();
        }

        /// <summary>
        /// Drawing stays suspended from here until OnResizeEnd resumes it, across the whole drag.
        /// </summary>
        protected override void OnResizeBegin(EventArgs e)
        {
            this.SuspendDrawing();
            base.OnResizeBegin(e);
        }

        protected override void OnResizeEnd(EventArgs e)
        {
            base.OnResizeEnd(e);
            this.ResumeDrawing();
        }

        /// <summary>
        /// The same suspend and resume pair wraps the closing logic.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            this.SuspendDrawing();
            base.OnClosing(e);
            this.ResumeDrawing();
        }
        #endregion


        /// <summary>
        /// A null dashboard returns at once. Otherwise dashboard.InitAsync starts on the thread
        /// pool every 20 minutes (1200000 ms) and is not awaited, so a slow refresh does not delay
        /// the next one. Disposal is noticed only after each wait ends.
        /// </summary>
        private async Task InitAsync(DashboardManager dashboard)
        {
            try
            {
                if (dashboard == null)
                    return;

                while (!IsDisposed)
                {
                    _ = Task.Run(() => dashboard.InitAsync());
                    await Task.Delay(20 * 60 * 1000); //20 minute
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This picks a menu access object from the source and the license level, then applies it
        /// on the UI thread. Any source other than Accounting or Baje throws, and the error is
        /// logged, so the menus stay unchanged.
        /// </summary>
        public async Task UpdateUserAccessAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<Level_Accounting> retAccounting = new ReturnedSaveFuncInfoWithValue<Level_Accounting>();
            try
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                var source = ClsCache.GetCache(ContextGuid).Source;
                if ((source != ENSource.Accounting) && (source != ENSource.Baje))
                    throw new Exception(GetTranslate("سوروس نرم افزار صحیح نیست"));

                CashierBusiness currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                if (currentCashier == null)
                    throw new ArgumentException("Current Cashier is NULL");

                var currentUser = await currentCashier.GetUserAsync();
                if (currentUser == null)
                    throw new ArgumentException("Current User is NULL");

                string headerText = "";
                IMenuAccess _menu = null;
                var config = new MenuAccessConfig();

                // For Baje, the level comes from the user's BajeSettings, and Level1 is used when
                // those settings are missing. A BajeLevel value other than the three cases leaves
                // _menu null, and the method returns later without applying anything.
                if (source == ENSource.Baje)
                {
                    headerText = GetTranslate("حسابداری شعب " + TextResource.CompanyName);
                    config = new MenuAccessConfig() { UserAccess = currentUser.UserAccess };

                    var userInformation = await UserInformationBusiness.GetAsync(ContextGuid, "");
                    var bajeSetting = userInformation?.BajeSettings;
                    if (bajeSetting is not null)
                    {
                        switch (bajeSetting.BajeLevel)
                        {
                            case BajeLevel.Level1:
                                _menu = new clsBajeLevel1(config);
                                break;

                            case BajeLevel.Level2:
                                _menu = new clsBajeLevel2(config);
                                break;

                            case BajeLevel.Level3:
                                _menu = new clsBajeLevel3(config);
                                break;
                        }
                    }
                    else //Just in case something went wrong
                        _menu = new clsBajeLevel1(config);
                }
                else if (source == ENSource.Accounting)
                {
                    // Tatweel characters are removed before the Contains check, so a stretched
                    // spelling of the word still matches.
                    if (headerText.Replace("ـ", "").Contains(GetTranslate("نوین")) == false)
                        headerText = headerText + GetTranslate("نرم افزار جامع حسابداری " + TextResource.CompanyName);

                    List<Package> list = new List<Package>();
                    config = new MenuAccessConfig() { UserAccess = currentUser.UserAccess };

                    // Each activation check that passes adds its package. The config also carries
                    // the scale flag from the current cashier's sell settings.
                    if ((await JALLEDEX.CheckActivation.CheckActivation_TolidAsync(ContextGuid, this, true)).value)
                        list.Add(Package.Tolid);

                    if ((await CheckActivation.CheckActivation_BarcodeAsync(ContextGuid, this, true)).value)
                        list.Add(Package.BarCode);

                    config.ActivePackages = list;

                    config.IsScaleEnable = currentCashier.Settings.Sell.ScaleListenEnable;

                    // While the result is DataInevitable, the check is repeated once per second,
                    // and the code continues only when another level is returned.
                    retAccounting = await JALLEDEX.CheckActivation.CheckActivation_Accounting(ClsCache.GetCache(ContextGuid).Source, ContextGuid, this);
                    while (retAccounting.value == Level_Accounting.DataInevitable)
                    {
                        await Task.Delay(1000);
                        retAccounting = await JALLEDEX.CheckActivation.CheckActivation_Accounting(ClsCache.GetCache(ContextGuid).Source, ContextGuid, this);
                    }

                    // Jame and ForoshgahiPishrafteh both use clsPremiumAccess and differ only in
                    // the header suffix. Any other level throws, and the error is logged, so
                    // Access is not changed.
                    switch (retAccounting.value)
                    {
                        case Level_Accounting.ForoshgahiSade:
                            headerText = headerText + GetTranslate("- ساده ");
                            _menu = new clsPrimaryAccess(config);
                            break;

                        case Level_Accounting.ForoshgahiMotavaset:
                            headerText = headerText + GetTranslate("- متوسط ");
                            _menu = new clsMediumAccess(config);
                            break;

                        case Level_Accounting.ForoshgahiPishrafteh:
                            headerText = headerText + GetTranslate("- پیشرفته ");
                            _menu = new clsPremiumAccess(config);
                            break;

                        case Level_Accounting.Jame:
                            headerText = headerText + GetTranslate("- جامع ");
                            _menu = new clsPremiumAccess(config);
                            break;

                        default:
                            throw new Exception($"ActivationAccountingResult: {retAccounting.value}");
                    }
                }

                // The handle is polled every 200 ms because the Invoke below needs a created
                // handle.
                while (!IsHandleCreated)
                {
                    await Task.Delay(200);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (_menu == null)
                    return;

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // Access is set first. Invoke then blocks until ApplyMenuAccess has run on the UI
                // thread, unlike the BeginInvoke calls elsewhere in this file.
                this.Access = _menu;

                Invoke(() => ApplyMenuAccess(headerText, _menu, config));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Load Mali Years (Fast-Mode)

        /// <summary>
        /// This touches CMMaliyear directly, so it runs on the UI thread. It adds one menu item per
        /// key of current.Years, in key order, and stores current in _current for the new windows
        /// that Ret_Click opens.
        /// </summary>
        public async Task LoadMaliYearsListAsync(AccountingDal.SqlServerMaliYearClass.SqlMaliYears current, CancellationToken token = default)
        {
            try
            {
                CMMaliyear.DropDownItems.Clear();

                // HandleNewMaliYerAsync returns an already finished task, so WhenAll finishes at
                // once and keeps the items in the same order as the keys.
                var items = await Task.WhenAll(
                    current.Years.Keys
                        .Select(item => HandleNewMaliYerAsync(current.Years[item]))
                );
                CMMaliyear.DropDownItems.AddRange(items);
                _current = current;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The item's random Guid text, without hyphens, is its Name and also its key in
        /// _nameOfContextMenuToMaliYear; Ret_Click finds the year again by reading the clicked
        /// item's Name.
        /// </summary>
        private Task<ToolStripMenuItem> HandleNewMaliYerAsync(AccountingDal.SqlServerMaliYearClass.SqlMaliYears maliYear)
        {
            ToolStripMenuItem x = new ToolStripMenuItem();

            try
            {
                x.Text = maliYear.MaliYearNameForDisplay;
                x.Name = Guid.NewGuid().ToString().Replace("-", "") ?? "";
                x.Click += Ret_Click;
                _nameOfContextMenuToMaliYear.Add(x.Name, maliYear);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.FromResult(x);
        }

        /// <summary>
        /// The steps run in order: create a cache under a new context guid for the clicked year,
        /// choose a cashier in that context, then show a new FRMMain. Each step adds its result to
        /// ret, and any error stops the chain and is shown in the finally block unless this form
        /// has been disposed.
        /// </summary>
        [STAThread]
        private async void Ret_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                string newContextGuid = Guid.NewGuid().ToString();
  
                // If the name is not found, mali stays null. CreateNewCacheInstanceAsync then
                // fails when it reads maliYear.TypeApp, returns that as an error, and the error
                // dialog is shown.
                _nameOfContextMenuToMaliYear.TryGetValue(((ToolStripMenuItem)sender).Name, out AccountingDal.SqlServerMaliYearClass.SqlMaliYears mali);

                ReturnedSaveFuncInfoWithValue<ClsCache> retCacheCreating = await CreateNewCacheInstanceAsync(newContextGuid, mali,this);
                ret.AddReturnedValue(retCacheCreating);
                if (ret.HasError)
                    return;

                ReturnedSaveFuncInfo selectCashierRet = await SelectCashierAsync(newContextGuid);
                ret.AddReturnedValue(selectCashierRet);
                if (ret.HasError)
                    return;

                FRMMain secondForm = new(newContextGuid,_version, _current, false);
                secondForm.Show();

                // The new window's cache is tied to its lifetime: NewMain_FormClosed disposes it.
                secondForm.FormClosed += NewMain_FormClosed;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (ret.HasError && !IsDisposed)
                    await this.ShowReturnedSavedFuncInfoAsync(ret, PacketParser.Utilities.GetTranslate("خطا تغییر دوره مالی"));
            }
        }

        /// <summary>
        /// The handler unsubscribes first, then disposes the ClsCache registered under the closed
        /// window's ContextGuid. Any failure is only logged.
        /// </summary>
        private void NewMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                ((Form)sender).FormClosed -= NewMain_FormClosed;
                ClsCache.GetCache(((FRMMain)sender).ContextGuid)?.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// The current cashier is reused in the new context only if a cashier with the same Guid
        /// exists there and IsHashedSame accepts its hashed password. Otherwise a login dialog
        /// opens as a modal over this window, and any result other than OK adds an error.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SelectCashierAsync(string newContextGuid)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                CashierBusiness currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                CashierBusiness cashier = await CashierBusiness.GetAsync(newContextGuid, currentCashier.Guid);
                if (cashier is not null && CashierBusiness.IsHashedSame(cashier.HashedPassword, currentCashier.HashedPassword))
                {
                    await CashierBusiness.SetCurrentCashierAsync(newContextGuid, currentCashier.Guid);
                    return ret;
                }

                WizardForms.New_Version.frmLogin frmLogin = new(newContextGuid, "", ClsCache.GetCache(newContextGuid).Source, 2);
                if (frmLogin.ShowDialog(this) == DialogResult.OK)
                    return ret;
                else
                    ret.AddError(PacketParser.Entities.EnSystem.Main, PacketParser.Utilities.GetTranslate("خطا در لاگین کاربر"), "", nameof(SelectCashierAsync), "");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        #endregion

        #region New Cache Instance
        /// <summary>
        /// The factory is chosen from maliYear.TypeApp: Baje uses the Baje factory, and every other
        /// value uses the Accounting factory. The cache is built with that year's connection
        /// string. Callers read only HasError, and the value is not set here.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> CreateNewCacheInstanceAsync(string newContextGuid, AccountingDal.SqlServerMaliYearClass.SqlMaliYears maliYear, CacheBaseForm owner, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<ClsCache>();

            try
            {
                await (maliYear.TypeApp == ENSource.Baje ? BajeBazsaziInstanceFactory : AccountingBazsaziInstanceFactory)
                    .Get(newContextGuid, default).InitCacheAsync(newContextGuid, maliYear.ConnectionString, false, owner, null);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        #endregion

        #region Notification

        /// <summary>
        /// Copies the cashier's OtherSettings into four checked menu items and the background image
        /// on the UI thread. It then replaces TokenRefreshuser with a source that cancels after
        /// 60000 ms and awaits RefreshUserAsync with it.
        /// </summary>
        private async Task SetMenuAsync(CancellationToken token = default)
        {
            try
            {
                // A null cashier causes an exception inside the queued delegate, where it is
                // caught and logged, and RefreshUserAsync still runs afterwards.
                CashierBusiness currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                this.BeginInvoke(() =>
                {
                    try
                    {
                        CMShowUser.Checked = currentCashier.Settings.OtherSettings.ShowUser;

                        CMFastAccessKeys.Checked = currentCashier.Settings.OtherSettings.FastAccessKeys;

                        CMMAliYearTitle.Checked = currentCashier.Settings.OtherSettings.MAliYearTitle;

                        CMShowStatuseBar.Checked = currentCashier.Settings.OtherSettings.ShowStatuseBar;
                        Master.LoadBackImage(currentCashier.Settings.OtherSettings.BackGroungImage);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                // Cancelling the old source stops a refresh that is still running from an earlier
                // call before a new one starts.
                TokenRefreshuser.Cancel();
                TokenRefreshuser = new CancellationTokenSource(60000);
                CancellationToken newtoken = TokenRefreshuser.Token;
                await RefreshUserAsync(newtoken);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion
    }
}
