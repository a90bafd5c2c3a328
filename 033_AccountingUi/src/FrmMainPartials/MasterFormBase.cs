/*
 * Ties a main window to one context key and runs its background upkeep: backup status, a live date
 * bar, periodic manager SMS and user-chosen backgrounds. The constructor stores the context key
 * and the window wrapper, then calls Init, which hooks cache, backup and menu events and starts
 * the date and SMS loops on pool threads. Background work never touches controls directly. It
 * waits for the window handle, then queues its update with BeginInvoke and checks for disposal
 * again inside the callback. The three token-source fields each hold the latest source for one
 * kind of work, so restarting that work cancels the earlier run. Exit handling asks the user, may
 * run a final backup, and returns whether closing should go ahead.
 */
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using WeltaTix;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static DevComponents.DotNetBar.eSpecialCharacter;

namespace AccountingUi.FrmMainPartials
{
    /// <summary>
    /// Wraps an IMasterBaseForm and exposes the context key through IHasContext, so context-scoped
    /// services (cache, settings, owner registry) resolve against this window's context.
    /// </summary>
    public class MasterFormBase : PacketParser.Entities.Interfaces.IHasContext
    {
        /// <summary>
        /// Token source for the user-access UI refresh; replaced on each access change with a
        /// one-minute timeout, and the previous one is cancelled first.
        /// </summary>
        CancellationTokenSource _refreshUiToken;
        /// <summary>
        /// Token source shared by the date-bar loop and the SMS loop started in Init; cancelling it
        /// stops the date loop, which checks it on every pass.
        /// </summary>
        CancellationTokenSource _refreshDateToken;
        /// <summary>
        /// Token source for notification loading; recreated with a one-minute timeout on each
        /// access change, cancelling any run still in flight.
        /// </summary>
        CancellationTokenSource _initVisitToken;
        public string ContextGuid { get; private set; }
        public IMasterBaseForm Master { get; private set; }
        /// <summary>
        /// When false, DisplayFrm shows forms modally and disposes them afterwards; when true, it
        /// shows them modeless in the taskbar. LoadAsync sets it from the settings.
        /// </summary>
        public bool IsShowDialog { get; set; }

        /// <summary>
        /// Must run after ContextGuid and Master are set, because every step reads them. A throw at
        /// any step is logged and skips all later steps, so later subscriptions and loops would not
        /// start.
        /// </summary>
        void Init()
        {
            try
            {
                ClsCache cache = ClsCache.GetCache(ContextGuid);
                // Registers the main form as owner for this context before anything else, so
                // dialogs opened later in this context can find it.
                FormCustom.OwnerFactory.Instance.SetOwner(ContextGuid, Master.Form);
                cache.BusinessAggregator.UserAccBusiness.OnUserAccessChanged += UserAccBusiness_OnUserAccessChanged;

                AccGlobalSettings settings = LocalSettingBusiness.GetSetting(ContextGuid);
                // Automatic backup starts only when this context resolves to a non-empty SQL
                // connection string; it runs on a pool thread so startup is not blocked.
                if (!string.IsNullOrEmpty(ContextGuid.GetSqlConnectionString()))
                {
                    Task.Run(() => FormCustom.BackUp.AutoBackup.StartThreadAsync(ContextGuid, cache.Source, settings.Others.BackUpSettings.BackupPath, Application.ProductVersion));
                }
                // These backup events are subscribed even when no backup thread was started, so
                // status messages still appear if backups run from elsewhere.
                FormCustom.BackUp.AutoBackup.BackupStateChanged += AutoBackupStateChange;
                FormCustom.BackUp.AutoBackup.TakeBackup += AutoBackupTake;
                // Cancels any earlier date/SMS token before making a new one, so a second start
                // would stop the previous date loop instead of running two.
                _refreshDateToken?.Cancel();
                _refreshDateToken = new CancellationTokenSource();
                var token = _refreshDateToken.Token;
                // Both loops run fire-and-forget on the pool and share one token; they end on
                // their own when the main form is disposed.
                Task.Run(() => RefreshDateAsync(token));
                Task.Run(() => SendManagerSmsAsync(token));

                Master.DefaultBackground1Menu.Click += DefaultBackground1Menu_Click;
                Master.DefaultBackground2Menu.Click += DefaultBackground2Menu_Click;
                Master.DefaultBackground3Menu.Click += DefaultBackground3Menu_Click;
                Master.DefaultBackground4Menu.Click += DefaultBackground4Menu_Click;
                Master.ChangeBackgroundByUserMenu.Click += ChangeBackgroundByUserMenu_Click;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs on each user-access change. It starts the dashboard and notification loads without
        /// waiting, awaits the access update, and only then starts the currency dashboard, so that
        /// load always follows the updated access.
        /// </summary>
        private async Task UserAccBusiness_OnUserAccessChanged(object sender, UserAccBusiness e)
        {
            try
            {
                ENSource source = ClsCache.GetCache(ContextGuid).Source;

                Task.Run(() => Master.InitDashboardAsync(source));

                // Cancels the previous notification load before starting a new one, so rapid
                // access changes leave only the latest load running; the new source also cancels
                // itself after one minute.
                _initVisitToken?.Cancel();
                _initVisitToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var tokenVisit = _initVisitToken.Token;
                Task.Run(() => Master.InitNotificationAsync(source, tokenVisit));
                _refreshUiToken?.Cancel();
                _refreshUiToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var token = _refreshUiToken.Token;

                // This is the only awaited step; if it throws, the currency dashboard below is not
                // started and the error is logged.
                await Master.UpdateUserAccessAsync(token);

                Task.Run(() => Master.InitCurrencyDashboardAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Maps the new backup status to a status-bar message; only three statuses produce a
        /// message and any other leaves the label unchanged. The old status is not used.
        /// </summary>
        private void AutoBackupStateChange(FormCustom.BackUp.AutoBackup.BKThreadStatus Old, FormCustom.BackUp.AutoBackup.BKThreadStatus New)
        {
            try
            {
                // A fresh one-minute token bounds how long the message waits for the window
                // handle; after that the message is dropped.
                var token = new CancellationTokenSource(TimeSpan.FromMinutes(1)).Token;
                switch (New)
                {
                    case FormCustom.BackUp.AutoBackup.BKThreadStatus.Event:
                        SetStatusMessageAsync("درحال تهیه پشتیبان ...", "", token);
                        break;
                    case FormCustom.BackUp.AutoBackup.BKThreadStatus.Stop:
                        SetStatusMessageAsync("پشتیبان گیری متوقف شد.", "", token);
                        break;
                    case FormCustom.BackUp.AutoBackup.BKThreadStatus.Co:
                        SetStatusMessageAsync("پشتیبان گیری با موفقیت انجام شد .", "", token);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sets the last-status label from any thread. It polls every 100 ms until the window
        /// handle exists, because BeginInvoke needs a handle, and gives up if the form is disposed
        /// or the token is cancelled while waiting. The label is updated on the UI thread; the
        /// tooltip argument is not applied here.
        /// </summary>
        private async Task SetStatusMessageAsync(string message, string toolTipText, CancellationToken token)
        {
            try
            {
                while (!Master.Form.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (Master.Form.IsDisposed || token.IsCancellationRequested)
                        return;
                }
                // Checked again after the loop, because the loop is skipped entirely when the
                // handle already exists.
                if (Master.Form.IsDisposed || token.IsCancellationRequested)
                    return;

                Master.Form.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Re-checked on the UI thread, because the form may have been disposed or
                        // the token cancelled between queueing and running; a missing label is
                        // also skipped.
                        if (Master.Form.IsDisposed || token.IsCancellationRequested || Master.LblLastStatus == null)
                            return;

                        Master.LblLastStatus.Text = message;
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
        /// Handles a finished backup by showing a success message stamped with the current short
        /// time. The backup path is passed along as the tooltip text.
        /// </summary>
        private void AutoBackupTake(string path)
        {
            var token = new CancellationTokenSource(TimeSpan.FromMinutes(1)).Token;
            Task.Run(() => SetStatusMessageAsync("پشتیبان گیری در  " + DateManagment.ShortTime + " با موفقیت انجام شد", path, token));
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task. It applies the dialog-mode
        /// setting, maximizes the window, and starts the access refresh and cache connection on
        /// pool threads without awaiting them; temporary zip files are deleted inline.
        /// </summary>
        public Task LoadAsync(AccGlobalSettings setting)
        {
            try
            {
                IsShowDialog = setting.Others.ShowDialogWindow.ShowDialogWindows;

                if (Master.Form.WindowState != FormWindowState.Maximized)
                    Master.Form.WindowState = FormWindowState.Maximized;

                // The access refresh gets a one-minute token; this source is not stored in
                // _refreshUiToken, so a later access change does not cancel it.
                var token = new CancellationTokenSource(TimeSpan.FromMinutes(1)).Token;
                Task.Run(() => Master.UpdateUserAccessAsync(token));
                Task.Run(() => Setting.EntityCacheConfigCommon.ConnectAsync(ContextGuid));
                AccountingDal.SZip.Zip.DeleteTemp_();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Opens the backup form for this context, owned by the main form. CheckVisibility is
        /// called first so the owner is in a state to host the dialog.
        /// </summary>
        public async Task CreateBackUpAsync()
        {
            try
            {
                var frm = new FormCustom.BackUp.Forms.frmBackUp(ContextGuid);
                Master.Form.CheckVisibility();
                await frm.ShowAsync(Master.Form);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns true only if the user confirmed exit; the backup prompt only changes what
        /// happens before closing, not the result. An early return on a disposed form yields false.
        /// Any exception after confirmation is logged and still returns true, because the flag is
        /// set before the backup work.
        /// </summary>
        public async Task<bool> FormClosingAsync()
        {
            bool result = false;
            var disposeOnFinally = false;
            try
            {
                if (Master.Form.IsDisposed)
                    return false;
                // Settings are loaded before the question so the backup path is ready if the user
                // asks for a backup.
                AccGlobalSettings settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var obj = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                await obj.GetUserAsync();

                if (MessageBox.Show("مایل به خروج از نرم افزار هستید ؟", "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    disposeOnFinally = true;
                    // The backup question is asked only when the context has a SQL connection
                    // string; otherwise confirming exit closes without a backup.
                    if (!string.IsNullOrEmpty(ContextGuid.GetSqlConnectionString()) && MessageBox.Show("مایل به تهیه نسخه پشتیبان هستید ؟", "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        string pathbackup = settings.Others.BackUpSettings.BackupPath;
                        // The automatic backup thread is aborted before the exit backup dialog
                        // runs, so only the exit backup runs against the database.
                        FormCustom.BackUp.AutoBackup.Abort();
                        FormCustom.BackUp.Forms.FRMExitAutoBackup frm = new(ContextGuid, ContextGuid.GetSqlConnectionString(), ClsCache.GetCache(ContextGuid).Source, pathbackup,
                            BackUpMethod.Recovery);
                        // The form may be disposed while the earlier awaits and message boxes were
                        // pending, so it is checked before it is used as the dialog owner.
                        if (!Master.Form.IsDisposed)
                            frm.ShowDialog(Master.Form);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                result = disposeOnFinally;
            }

            return result;
        }

        /// <summary>
        /// Shows a child form in one of two modes. When accessCondition is false nothing happens
        /// and the form is left undisposed for the caller.
        /// </summary>
        public void DisplayFrm(Form frm, bool accessCondition = true)
        {
            try
            {
                if (!accessCondition)
                    return;
                if (!IsShowDialog)
                {
                    Master.Form.CheckVisibility();
                    // Modal path: blocks until the form closes, then disposes it, so callers must
                    // not reuse frm after this returns.
                    frm.ShowDialog(Master.Form);
                    frm.Dispose();
                }
                else
                {
                    // Modeless path needs a handle to queue onto the UI thread; without one the
                    // exception is caught below and logged, and the form is not shown.
                    if (!Master.Form.IsHandleCreated)
                        throw new InvalidOperationException();
                    Master.Form.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            frm.ShowInTaskbar = true;
                            frm.Show();
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Date-bar loop: it refreshes the status bar about once a second until the form is
        /// disposed or the token is cancelled. An error in one pass is logged and the loop
        /// continues after the delay.
        /// </summary>
        private async Task RefreshDateAsync(CancellationToken token)
        {
            try
            {
                // The scale-settings handler is subscribed here, once per run of this loop, not in
                // Init.
                ScaleEventAggregator.GetInstance(ContextGuid).Changed += ScaleSettings_changed;

                var isOdd = true;
                while (!Master.Form.IsDisposed)
                {
                    try
                    {
                        if (Master.Form.IsDisposed || token.IsCancellationRequested)
                            break;

                        // isOdd starts true and is flipped before each refresh, so the first pass
                        // gets false and the next gets true. When a temporary date is active, this
                        // makes the bar alternate each second between the system date (white) and
                        // the temporary date (red).
                        isOdd = !isOdd;
                        await RefreshStatusBarAsync(isOdd, token);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                    finally
                    {
                        // The delay is in finally, so even a failed pass waits one second before
                        // retrying instead of spinning.
                        await Task.Delay(1000); // 1 seconds
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Waits two minutes, then checks the settings every two minutes and, when manager SMS
        /// sending is enabled, starts a send on a pool thread. Settings are read on each pass, so
        /// turning the option on or off takes effect at the next pass. The loop stops only when the
        /// form is disposed; the token goes only to the settings read.
        /// </summary>
        private async Task SendManagerSmsAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(120000); // 2 دقیقه 
                while (!Master.Form.IsDisposed)
                {
                    try
                    {
                        AccGlobalSettings settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                        if (settings.Payamak.SendPayamak_Manage)
                            Task.Run(() => AccountingDal.SMS.SMS_Managment.Send_PayamakManagment_prv(ContextGuid));
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                    finally
                    {
                        await Task.Delay(120000); // 2 دقیقه
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Queues one status-bar update onto the UI thread: the date label, the database name and
        /// the version. The returned info is not read by RefreshDateAsync.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> RefreshStatusBarAsync(bool isOdd, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Master.Form.IsDisposed || token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                while (!Master.Form.IsHandleCreated)
                {
                    await Task.Delay(200);
                    if (Master.Form.IsDisposed || token.IsCancellationRequested)
                        return ret;
                }
                if (Master.Form.IsDisposed || token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                Master.Form.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (Master.Form.IsDisposed || token.IsCancellationRequested)
                            return;

                        // Builds a date from DateManagment's year, month and day and compares it
                        // with today's date. When SystemDate is set or the two match, the plain
                        // current date is shown in white; otherwise the isOdd flag picks which
                        // date to show.
                        DateTime shamsi = new DateTime(DateManagment.Year, DateManagment.Month, DateManagment.Day);
                        if (DateManagment.SystemDate || shamsi.Date == DateTime.Now.Date)//تاریخ ساعت سیستم
                        {
                            Master.LblDate.ForeColor = Color.White;
                            var currentDateTime = DateTime.Now;
                            var date = Calendar.MiladiToShamsi(currentDateTime);
                            // The label reads as day name, day, month name, year, all computed
                            // from the current time converted with MiladiToShamsi.
                            Master.LblDate.Text = $"{Calendar.GetDayNameOfWeek(currentDateTime)} {Calendar.GetDayOfDateSh(date)}/{Calendar.GetMonthName(date)}/{Calendar.GetYearOfDateSh(date)}";
                        }
                        else
                        {
                            if (isOdd)
                            {
                                Master.LblDate.ForeColor = Color.Red;
                                // In the odd phase, DateM is shown in red with a prefix, marking
                                // that the working date differs from the system date.
                                var currentDateTime = DateManagment.DateM;
                                var date = Calendar.MiladiToShamsi(currentDateTime);
                                Master.LblDate.Text = $"تاریخ موقت:{Calendar.GetDayNameOfWeek(currentDateTime)} {Calendar.GetDayOfDateSh(date)}/{Calendar.GetMonthName(date)}/{Calendar.GetYearOfDateSh(date)}";
                            }
                            else
                            {
                                Master.LblDate.ForeColor = Color.White;
                                var currentDateTime = DateTime.Now;
                                var date = Calendar.MiladiToShamsi(currentDateTime);
                                Master.LblDate.Text = $"تاریخ سیستم:{Calendar.GetDayNameOfWeek(currentDateTime)} {Calendar.GetDayOfDateSh(date)}/{Calendar.GetMonthName(date)}/{Calendar.GetYearOfDateSh(date)}";
                            }
                        }

                        Master.LblDatabaseName.Text = "پایگاه داده:" + AccountingDal.Settings.ApllicationSettings.APPSettings.GetDbName(ContextGuid);
                        // Dots in the version become slashes, for example "2.5.1" becomes "2/5/1".
                        Master.LblVersion.Text = "نسخه:" + Master.Version.Replace(".", "/");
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
            return ret;
        }

        /// <summary>
        /// Raised by the scale event aggregator. It reads the current cashier's settings off the UI
        /// thread, waits up to one minute for the window handle, then shows or hides the scale menu
        /// and its separator to match whether scale listening is enabled.
        /// </summary>
        async void ScaleSettings_changed(object sender, EventArgs e)
        {
            try
            {
                var token = new CancellationTokenSource(TimeSpan.FromMinutes(1)).Token;

                //تنظیمات خفیف برای در گیر نکردن ترد راست چین
                var obj = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                UserSettings scaleSettings = obj.Settings;
                while (!Master.Form.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (Master.Form.IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (Master.Form.IsDisposed || token.IsCancellationRequested)
                    return;
                // Both visibility changes are queued on the UI thread together, so the menu item
                // and separator switch in one step.
                Master.Form.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (Master.Form.IsDisposed || token.IsCancellationRequested)
                            return;

                        if (Master.ScaleMenu != null)
                        {
                            Master.ScaleMenu.Visible = scaleSettings.Sell.ScaleListenEnable;
                        }
                        if (Master.ScaleMenu != null)
                        {
                            Master.ScaleMenuSeprator.Visible = scaleSettings.Sell.ScaleListenEnable;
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
        /// Applies a background from either a file path or a built-in choice "1" to "4". All five
        /// menu checks are cleared first, so only the chosen item ends up checked. The path is
        /// tested as a file first, so a value such as "2" counts as a built-in choice only when no
        /// file of that name exists relative to the working directory.
        /// </summary>
        public void LoadBackImage(string Path)
        {
            try
            {
                Master.DefaultBackground1Menu.Checked = false;
                Master.DefaultBackground2Menu.Checked = false;
                Master.DefaultBackground3Menu.Checked = false;
                Master.DefaultBackground4Menu.Checked = false;
                Master.ChangeBackgroundByUserMenu.Checked = false;

                if (File.Exists(Path))
                {
                    try
                    {
                        // A file that exists but cannot be loaded as a bitmap falls through to the
                        // catch, which logs the error and uses a built-in image instead.
                        Master.Form.BackgroundImage = new Bitmap(Path);
                        Master.ChangeBackgroundByUserMenu.Checked = true;
                        return;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        Master.Form.BackgroundImage = ImageResourceManagement.Background_Topha;
                        Master.DefaultBackground3Menu.Checked = true;
                        return;
                    }
                }
                else
                {
                    if (Path == "1")
                    {
                        Master.Form.BackgroundImage = Properties.Resources.Background;
                        Master.DefaultBackground1Menu.Checked = true;
                    }
                    else if (Path == "2")
                    {
                        Master.Form.BackgroundImage = ImageResourceManagement.Background_Topha;
                        Master.DefaultBackground2Menu.Checked = true;
                    }
                    else if (Path == "3")
                    {
                        Master.Form.BackgroundImage = ImageResourceManagement.Background_Green;
                        Master.DefaultBackground3Menu.Checked = true;
                    }
                    else if (Path == "4")
                    {
                        Master.Form.BackgroundImage = Properties.Resources._41;
                        Master.DefaultBackground4Menu.Checked = true;
                    }
                    else
                    {
                        Master.Form.BackgroundImage = Properties.Resources._41;
                        Master.DefaultBackground1Menu.Checked = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Stores the context key and window wrapper before calling Init, which reads both; after
        /// this returns, the event hooks and background loops are active.
        /// </summary>
        public MasterFormBase(string contextGuid, IMasterBaseForm _base)
        {
            ContextGuid = contextGuid;
            Master = _base;
            Init();
        }
        /// <summary>
        /// Saves background choice "1" for the current cashier. The image is applied before the
        /// save is awaited, so the window changes even if saving then fails (the failure is
        /// logged).
        /// </summary>
        async void DefaultBackground1Menu_Click(object sender, EventArgs e)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                cashier.Settings.OtherSettings.BackGroungImage = "1";
                LoadBackImage(cashier.Settings.OtherSettings.BackGroungImage);
                await cashier.SaveAsync(false, cashier.Settings);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same flow as the first background handler, using choice "2": set on the cashier
        /// settings, apply at once, then persist.
        /// </summary>
        async void DefaultBackground2Menu_Click(object sender, EventArgs e)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                cashier.Settings.OtherSettings.BackGroungImage = "2";
                LoadBackImage(cashier.Settings.OtherSettings.BackGroungImage);
                await cashier.SaveAsync(false, cashier.Settings);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same flow, using choice "3"; the value stored is the literal "3" that LoadBackImage
        /// reads back on later loads.
        /// </summary>
        async void DefaultBackground3Menu_Click(object sender, EventArgs e)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                cashier.Settings.OtherSettings.BackGroungImage = "3";
                LoadBackImage(cashier.Settings.OtherSettings.BackGroungImage);
                await cashier.SaveAsync(false, cashier.Settings);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same flow, using choice "4"; saving passes false along with the settings, as in the
        /// other background handlers.
        /// </summary>
        async void DefaultBackground4Menu_Click(object sender, EventArgs e)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                cashier.Settings.OtherSettings.BackGroungImage = "4";
                LoadBackImage(cashier.Settings.OtherSettings.BackGroungImage);
                await cashier.SaveAsync(false, cashier.Settings);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Lets the user pick one image file. Only on OK is the full path stored as the cashier's
        /// background, applied and then saved; cancelling changes nothing.
        /// </summary>
        async void ChangeBackgroundByUserMenu_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog frm = new OpenFileDialog();
                frm.Multiselect = false;
                // The filter shows JPG, GIF, PNG and JPEG files together under one entry.
                frm.Filter = "*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG";
                Master.Form.CheckVisibility();
                if (frm.ShowDialog(Master.Form) == DialogResult.OK)
                {
                    var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                    // The stored value is the full file path, so LoadBackImage takes the file
                    // branch on later loads while the file still exists.
                    cashier.Settings.OtherSettings.BackGroungImage = frm.FileName;
                    LoadBackImage(cashier.Settings.OtherSettings.BackGroungImage);
                    await cashier.SaveAsync(false, cashier.Settings);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
