/*
 * Adds shared main-window behavior to whatever form `IMasterBaseForm` exposes, keyed by
 * `ContextGuid` into the cache, local settings and current cashier. Construction runs `Init`,
 * which registers the form as owner and subscribes to user-access and auto-backup events. When a
 * SQL connection string exists, `Init` also starts the auto-backup thread, then starts a loop that
 * refreshes the status bar once a second and wires the background menu items. Background work
 * reaches the UI by waiting for the form handle and then calling `BeginInvoke`. The three token
 * sources are replaced on each restart so the previous run is signalled to cancel. Most methods
 * catch exceptions and log them through Serilog instead of rethrowing.
 */
using AccountingDal.SZip;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Calendar = PacketParser.Calendar;
using Serilog;
using Settings = AccountingDal.Settings.ApllicationSettings.APPSettings;
using PacketParser;
using FormCustom.Waiting;
using PacketParser.BusinessLayer;
using AccountingUi.Setting;
using FormCustom;
using FormCustom.ManagementPassword;
using FormCustom.BackUp;
using FormCustom.BackUp.Forms;
using BackUpDLL;
using BackUpDLL.Assistance;
using FormCustom.Cache;
using EntityCache;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using EntityCache.Business;
using PacketParser.Attendance;
using PacketParser.Settings.Crm;
using WeltaTix;
using EntityCache.Business.Accounting;
using EntityCache.Entities;
using PacketParser.Settings.Accounting.UserSettings;
using FRMGetPass = FormCustom.ManagementPassword.frmManagementPass;
using AccountingDal.SMS;
using PacketParser.Entities.Interfaces;
namespace AccountingUi.FrmMainPartials
{
    /// <summary>
    /// در حقیقت ایجاد یک  فرم پایه که من به عنوان مستر می شناسم
    /// 
    /// </summary>
    public class MasterFormBase:IHasContext
    {
        /// <summary>
        /// Token source for the `UpdateUserAccessAsync` call made on access change; each new source
        /// cancels itself 60000 ms (60 s) after creation.
        /// </summary>
        private CancellationTokenSource _refreshUiToken;
        /// <summary>
        /// Token source for the `RefreshDateAsync` status-bar loop; `Init` cancels any earlier
        /// source before creating a new one.
        /// </summary>
        private CancellationTokenSource _refreshDateToken;
        /// <summary>
        /// Token source passed to `InitVisitPriodAsync`, replaced and 60 s limited in the same way
        /// as `_refreshUiToken`.
        /// </summary>
        private CancellationTokenSource _initVisitToken;
        /// <summary>
        /// Key passed to `ClsCache`, `LocalSettingBusiness`, `CashierBusiness` and
        /// `GetSqlConnectionString`; it is set once, in the constructor.
        /// </summary>
        public string ContextGuid { get; private set; }
        public IMasterBaseForm Master { get; private set; }
        /// <summary>
        /// Set by `LoadAsync` from settings; when false, `DisplayFrm` shows forms modally, and when
        /// true it shows them modeless with a taskbar entry.
        /// </summary>
        public bool IsShowDialog { get; set; }
        /// <summary>
        /// `Init` runs immediately, so `_base` must already expose its `Form` and all background
        /// menu items, or the first access to them throws and is logged.
        /// </summary>
        public MasterFormBase(string contextGuid, IMasterBaseForm _base)
        {
            ContextGuid = contextGuid;
            Master = _base;

            this.Init();
        }
        /// <summary>
        /// Runs its steps in a fixed order inside one try block, so an exception at any step skips
        /// every later step; a failing `GetSetting` call, for example, leaves no backup thread, no
        /// date loop and no menu handlers.
        /// </summary>
        private void Init()
        {
            try
            {
                var cache = ClsCache.GetCache(ContextGuid);
                // Registers this form as the owner window for the context.
                OwnerFactory.Instance.SetOwner(ContextGuid, Master.Form);

                // Re-runs dashboard, visit-period and access updates whenever the current user's
                // access changes.
                cache.BusinessAggregator.UserAccBusiness.OnUserAccessChanged += UserAccBusiness_OnUserAccessChanged;
                var settings = LocalSettingBusiness.GetSetting(ContextGuid);

                // The returned value is discarded; only the getter call itself has any effect
                // here.
                _ = PayamakDAL.ClsConnection.ConnectionString;
                // The automatic backup thread is started only when the context resolves to a
                // non-empty SQL connection string.
                if (!string.IsNullOrEmpty(ContextGuid.GetSqlConnectionString()))
                {
                    // `Task.Run` keeps `Init` from waiting on the backup thread. The backup path
                    // comes from local settings and the product version from the application.
                    Task.Run(() =>
                       AutoBackup.StartThreadAsync(ContextGuid, ClsCache.GetCache(ContextGuid).Source,
                                           settings.Others.BackUpSettings.BackupPath, Application.ProductVersion));
                }

                // `BackupStateChanged` and `TakeBackup` are static events on `AutoBackup`; the
                // handlers turn them into status-bar messages.
                AutoBackup.BackupStateChanged += AutoBackupStateChange;
                AutoBackup.TakeBackup += AutoBackupTake;
                // In the constructor path the field is still null, so the null-conditional cancel
                // does nothing.
                _refreshDateToken?.Cancel();
                _refreshDateToken = new CancellationTokenSource();
                var token = _refreshDateToken.Token;
                // Starts the once-per-second status-bar loop on the thread pool; it stops when
                // this token is cancelled or the form is disposed.
                Task.Run((() => RefreshDateAsync(token)));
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
        /// The dashboard and visit-period reloads run without being awaited, while the access
        /// update is awaited so its exceptions reach the catch below. Before each new token source
        /// is created, the previous one is cancelled so the earlier run is signalled.
        /// </summary>
        private async Task UserAccBusiness_OnUserAccessChanged(object sender, UserAccBusiness e)
        {
            try
            {
                var source = ClsCache.GetCache(ContextGuid).Source;
                // The dashboard reload gets no token and is not tracked, so overlapping access
                // changes can run it more than once at a time.
                Task.Run(() => Master.InitDashboardAsync(source));
                _initVisitToken?.Cancel();
                _initVisitToken = new CancellationTokenSource(60000);
                var tokenVisit = _initVisitToken.Token;
                Task.Run(() => Master.InitVisitPriodAsync(source, tokenVisit));
                _refreshUiToken?.Cancel();
                _refreshUiToken = new CancellationTokenSource(60000);
                var token = _refreshUiToken.Token;
                await this.Master.UpdateUserAccessAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Maps only the `Run`, `Abort` and `Complete` states to status messages; any other new
        /// state shows nothing, and `Old` is not used.
        /// </summary>
        private void AutoBackupStateChange(AutoBackup.BKThreadStatus Old, AutoBackup.BKThreadStatus New)
        {
            try
            {
                // The 60 s lifetime bounds how long the message waits for the form handle to
                // exist.
                var token = new CancellationTokenSource(60000).Token;
                switch (New)
                {
                    case AutoBackup.BKThreadStatus.Run:
                        SetStatusMessageAsync("درحال تهیه پشتیبان ...", "", token);
                        break;
                    case AutoBackup.BKThreadStatus.Abort:
                        SetStatusMessageAsync("پشتیبان گیری متوقف شد.", "", token);
                        break;
                    case AutoBackup.BKThreadStatus.Complete:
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
        /// Polls every 100 ms until the form handle exists, because `BeginInvoke` needs a handle.
        /// It gives up when the form is disposed or the token is cancelled; with a 60 s token that
        /// is at most about 600 polls.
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

                if (Master.Form.IsDisposed || token.IsCancellationRequested)
                    return;
                // `BeginInvoke` posts the update to the UI thread without waiting. The lambda
                // checks again because the form may be disposed between posting and running.
                Master.Form.BeginInvoke(new Action(() =>
                  {
                      try
                      {
                          // `LblLastStatus` may be null on some masters, in which case the message
                          // is dropped.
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
        /// Fired by `AutoBackup` when a backup file is written. The message includes
        /// `DateManagment.ShortTime`, and `path` is passed as the tooltip text argument.
        /// </summary>
        private void AutoBackupTake(string path)
        {
            var token = new CancellationTokenSource(60000).Token;

            Task.Run(() => this.SetStatusMessageAsync("پشتیبان گیری در  " + DateManagment.ShortTime + " با موفقیت انجام شد",
                path, token));

        }
        /// <summary>
        /// Does all its work synchronously or as fire-and-forget tasks, then returns an already
        /// completed task, so awaiting it does not wait for the access update or the cache
        /// connection.
        /// </summary>
        public Task LoadAsync(AccGlobalSettings setting)
        {
            try
            {
                // Controls whether `DisplayFrm` opens forms modal or modeless from now on.
                this.IsShowDialog = setting.Others.ShowDialogWindow.ShowDialogWindows;
                if (Master.Form.WindowState != FormWindowState.Maximized)
                {
                    Master.Form.WindowState = FormWindowState.Maximized;
                }

                // The access update gets its own 60 s token, separate from `_refreshUiToken`.
                var token2 = new CancellationTokenSource(60000).Token;
                Task.Run(() => this.Master.UpdateUserAccessAsync(token2));
                // Connects the entity cache for this context in the background.
                Task.Run(async () => await Setting.EntityCacheConfigCommon.ConnectAsync(this.ContextGuid));
                Zip.DeleteTemp_();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Asks for the management password, lets the user choose a file, then runs the backup on
        /// the thread pool. The waiter is disposed when this method returns, which is right after
        /// the task is started, not when the backup ends.
        /// </summary>
        public async Task CreateBackUpAsync()
        {
            using var waiter = new Waiter("در حال پشتیبان گیری ...", Master.Form);
            try
            {
                var frmpass = new FRMGetPass(ContextGuid);

                FormCustom.Utilities.CheckVisibility(Master.Form);
                // Closing or cancelling the password form ends the method without a backup.
                if (frmpass.ShowDialog(Master.Form) != DialogResult.OK)
                    return;
                var fd = new SaveFileDialog();
                // Whichever of the three extensions is chosen, the path is rewritten to `.NP`
                // further down.
                fd.Filter = "DaldaRo Backup File|*.BAK|" +
                            "DaldaRo Backup File|*.NP|" +
                            "DaldaRo Ziped Backup File|*.NPZ";


                // Builds the default name from the entry executable and the Shamsi date. For
                // example, `App.exe` at 9:05 gives `App__` plus the date with `/` turned into `_`,
                // then `__9 - 5`; hour and minute are not zero-padded.
                var defaultName = System.IO.Path.GetFileName(Assembly.GetEntryAssembly().Location);
                defaultName = defaultName.Replace(".exe", "__");
                var pDate = Calendar.MiladiToShamsi(DateTime.Now).Replace("/", "_");
                pDate = pDate + "__" + DateTime.Now.Hour.ToString() + " - " + DateTime.Now.Minute.ToString();

                defaultName += pDate;
                fd.FileName = defaultName;

                if (fd.ShowDialog(Master.Form) != DialogResult.OK)
                    return;
                var pathNormalBackup = fd.FileName;
                var fi = new System.IO.FileInfo(pathNormalBackup);
                // Replaces the chosen extension text in the path with `.NP`, so `D:\x.BAK` or
                // `D:\x.NPZ` becomes `D:\x.NP`.
                pathNormalBackup = pathNormalBackup.Replace(fi.Extension, ".NP");
                // The current cashier's Guid is recorded in the backup config as the user who made
                // it.
                var currentCashierBusiness = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                var config = new BackUpConfig(Application.ProductVersion)
                {
                    StartUpPath = Application.StartupPath,
                    ConnectionString = this.ContextGuid.GetSqlConnectionString(),
                    Source = ClsCache.GetCache(ContextGuid).Source,
                    Path = pathNormalBackup,
                    UserAccGuid = currentCashierBusiness.Guid
                };

                // Not awaited, so `CreateBackUpAsync` returns while the backup runs. Results come
                // back through `Invoke`, which blocks this worker until the UI thread has shown
                // the message.
                Task.Run(async () =>
                {
                    try
                    {
                        // The backup uses the per-context settings repository together with the
                        // config built above.
                        var result = await DataBaseAction.Instance.BackupDbAsync(config,
                            JallaLio.AssistanceClasses.BackupSettingsRepo.GetInstance(this.ContextGuid));
                        if (result.HasError)
                        {
                            Master.Form.Invoke(new MethodInvoker(() =>
                            {
                                Master.Form.ShowError("خطا در پشتیبان گیری از اطلاعات", "خطا");
                            }));

                        }
                        else
                        {
                            Master.Form.Invoke(new MethodInvoker(() =>
                            {
                                Master.Form.ShowMessage("پشتیبان گیری اطلاعات با موفقیت انجام شد.", "پیغام سیستم");
                                // On success, opens the folder that contains the new `.NP` file.
                                Process.Start(new System.IO.FileInfo(pathNormalBackup).DirectoryName);
                            }));
                        }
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
        }

        /// <summary>
        /// فرم پایانی زمانی که آماده خروج هستیم
        /// </summary>
        public async Task<bool> FormClosingAsync()
        {
            var dispose = false;
            try
            {
                if (Master.Form.IsDisposed)
                    return false;
                // Settings and the current cashier are loaded before any prompt, so a failure here
                // ends in the catch and returns false.
                var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var cash = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var currentUserBusiness = await cash.GetUserAsync();
                if (MessageBox.Show("مایل به خروج از نرم افزار هستید ؟", "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question,MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    dispose = true;
                    // The backup question is asked only when a SQL connection string exists for
                    // the context.
                    if (!string.IsNullOrEmpty(ContextGuid.GetSqlConnectionString()) && MessageBox.Show("مایل به تهیه نسخه پشتیبان هستید ؟", "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        var savePath = settings.Others.BackUpSettings.BackupPath;
                        // Stops the automatic backup thread before the manual exit backup form is
                        // shown.
                        AutoBackup.Abort();

                        var backup = new FRMExitAutoBackup(this.ContextGuid,
                               this.ContextGuid.GetSqlConnectionString(),
                        ClsCache.GetCache(ContextGuid).Source, savePath, BackUpMethod.CreateManualBackUp);

                        if (!Master.Form.IsDisposed)
                            backup.ShowDialog(Master.Form);
                    }


                }
                return dispose;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return dispose;
        }

        /// <summary>
        /// Does nothing when `accessCondition` is false. In the modal path `frm` is disposed after
        /// it closes; in the modeless path it stays alive and is shown later on the UI thread.
        /// </summary>
        public void DisplayFrm(Form frm, bool accessCondition = true)
        {
            try
            {
                if (!accessCondition)
                    return;

                if (!IsShowDialog)
                {
                    FormCustom.Utilities.CheckVisibility(Master.Form);
                    frm.ShowDialog(Master.Form);
                    frm.Dispose();
                }
                else
                {
                    // Without a handle the thrown exception is caught just below and only logged,
                    // so the form is never shown.
                    if (Master.Form.IsHandleCreated)
                        Master.Form.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                frm.ShowInTaskbar = true;
                                frm.Show(Master.Form);
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex, "");
                            }
                        }));
                    else
                        throw new InvalidOperationException();

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Subscribes to scale-setting changes and sends the management SMS once if it is enabled.
        /// It then loops until the form is disposed or the token is cancelled, flipping `isOdd`
        /// each pass so the status bar alternates every second.
        /// </summary>
        private async Task RefreshDateAsync(CancellationToken token)
        {
            try
            {
                ScaleEventAggregator.GetInstance(this.ContextGuid).Changed += this.ScaleSettings_changed;
                var isOdd = true;
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                if (setting.Payamak.SendPayamak_Manage)
                {
                    await AccountingDal.SMS.SMS_Managment.Send_PayamakManagment_prv(ContextGuid);
                }
                while (!Master.Form.IsDisposed)
                {
                    try
                    {
                        if (Master.Form.IsDisposed || token.IsCancellationRequested)
                            break;

                        isOdd = !isOdd;
                        await RefreshStatusBarAsync(isOdd, token);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                    finally
                    {
                        // The delay sits in `finally`, so a failing pass still waits 1 s, and the
                        // `break` pass also waits once more before the loop ends.
                        await Task.Delay(1000);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The caller ignores the returned info. The label work is posted with `BeginInvoke`, so
        /// the method returns before the labels change.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RefreshStatusBarAsync(bool isOdd, CancellationToken token = new CancellationToken())
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Master.Form.IsDisposed || token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // Waits in 200 ms steps for the form handle, for the same reason as in
                // `SetStatusMessageAsync`.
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
                        // Builds the working date from `DateManagment`. If `SystemDate` is set or
                        // the working date is today, the label shows today in white. Otherwise odd
                        // ticks show the working date `DateM` in red with a temporary-date prefix,
                        // and even ticks show the system date in white, so the label blinks with a
                        // 2 s cycle.
                        var date = new DateTime(DateManagment.Year, DateManagment.Month, DateManagment.Day);
                        if (DateManagment.SystemDate || date.Date == DateTime.Now.Date)
                        {
                            Master.LblDate.ForeColor = Color.White;
                            var dateSh = Calendar.MiladiToShamsi(DateTime.Now);
                            Master.LblDate.Text = $"{Calendar.GetDayNameOfWeek(DateTime.Now)} {Calendar.GetDayOfDateSh(dateSh)}/{Calendar.GetMonthName(dateSh)}/{Calendar.GetYearOfDateSh(dateSh)}";

                        }
                        else if (isOdd)
                        {
                            Master.LblDate.ForeColor = Color.Red;
                            var dateSh = Calendar.MiladiToShamsi(DateManagment.DateM);

                            Master.LblDate.Text = $"تاریخ موقت:{Calendar.GetDayNameOfWeek(DateManagment.DateM)} {Calendar.GetDayOfDateSh(dateSh)}/{Calendar.GetMonthName(dateSh)}/{Calendar.GetYearOfDateSh(dateSh)}";


                        }
                        else
                        {
                            Master.LblDate.ForeColor = Color.White;
                            var dateSh = Calendar.MiladiToShamsi(DateTime.Now);
                            Master.LblDate.Text = $"تاریخ سیستم:{Calendar.GetDayNameOfWeek(DateTime.Now)} {Calendar.GetDayOfDateSh(dateSh)}/{Calendar.GetMonthName(dateSh)}/{Calendar.GetYearOfDateSh(dateSh)}";


                        }
                        // The remaining labels are rewritten every tick. The version has its dots
                        // replaced by slashes, so `1.2.3` shows as `1/2/3`.
                        Master.LblDatabaseName.Text = "پایگاه داده:" + Settings.GetDbName(ContextGuid);
                        Master.LblLkSerial.Text = $"سریال قفل:{RegistryManager.GetLkSerial()}";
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
        /// Raised by the scale event aggregator subscribed in `RefreshDateAsync`. It reloads the
        /// current cashier's settings and shows or hides the scale menu and its separator according
        /// to `ScaleListenEnable`.
        /// </summary>
        private async void ScaleSettings_changed(object sender, EventArgs e)
        {
            try
            {
                // The 60 s token bounds only the wait for the form handle and the posted UI
                // update.
                var token = new CancellationTokenSource(60000).Token;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                var scaleSettings = cashier.Settings;
                while (!Master.Form.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (Master.Form.IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (Master.Form.IsDisposed || token.IsCancellationRequested)
                    return;
                Master.Form.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (Master.Form.IsDisposed || token.IsCancellationRequested)
                            return;
                        if (Master.ScaleMenu != null)
                            Master.ScaleMenu.Visible = scaleSettings.Sell.ScaleListenEnable;
                        if (Master.ScaleMenu != null)
                            Master.ScaleMenuSeprator.Visible = scaleSettings.Sell.ScaleListenEnable;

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
        /// `Path` is either an image file path or one of `1` to `4`. All five menu items are
        /// unchecked first, then exactly one is checked. The file test comes first, so an existing
        /// file wins over the numeric codes.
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
                        // If the file exists but cannot be loaded as a bitmap, the catch shows
                        // `Background_Topha` and checks menu item 3.
                        Master.Form.BackgroundImage = new Bitmap(Path);
                        Master.ChangeBackgroundByUserMenu.Checked = true;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        Master.Form.BackgroundImage = ImageResourceManagement.Background_Topha;
                        Master.DefaultBackground3Menu.Checked = true;
                    }


                }

                else if (Path == "1")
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
                    Master.Form.BackgroundImage = AccountingUi.Properties.Resources._41;
                    Master.DefaultBackground4Menu.Checked = true;
                }
                else
                {
                    Master.Form.BackgroundImage = AccountingUi.Properties.Resources._41;
                    Master.DefaultBackground1Menu.Checked = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Stores `1` in the current cashier's settings, applies it right away, then persists it;
        /// the other three default-background handlers do the same with `2`, `3` and `4`.
        /// </summary>
        private async void DefaultBackground1Menu_Click(object sender, EventArgs e)
        {
            try
            {
              
                var cash = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                cash.Settings.OtherSettings.BackGroungImage = "1";
                LoadBackImage(cash.Settings.OtherSettings.BackGroungImage);
                await cash.SaveAsync(false, cash.Settings);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as `DefaultBackground1Menu_Click`, with code `2`.
        /// </summary>
        private async void DefaultBackground2Menu_Click(object sender, EventArgs e)
        {
            try
            {
               
                var cash = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                cash.Settings.OtherSettings.BackGroungImage = "2";
                LoadBackImage(cash.Settings.OtherSettings.BackGroungImage);
                await cash.SaveAsync(false, cash.Settings);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as `DefaultBackground1Menu_Click`, with code `3`.
        /// </summary>
        private async void DefaultBackground3Menu_Click(object sender, EventArgs e)
        {
            try
            {
                var cash = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                cash.Settings.OtherSettings.BackGroungImage = "3";
                LoadBackImage(cash.Settings.OtherSettings.BackGroungImage);
                await cash.SaveAsync(false, cash.Settings);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as `DefaultBackground1Menu_Click`, with code `4`.
        /// </summary>
        private async void DefaultBackground4Menu_Click(object sender, EventArgs e)
        {
            try
            {
                var cash = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                cash.Settings.OtherSettings.BackGroungImage = "4";
                LoadBackImage(cash.Settings.OtherSettings.BackGroungImage);
                await cash.SaveAsync(false, cash.Settings);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Lets the user pick one image and stores its full path as the background setting, so
        /// `LoadBackImage` takes the file branch now and after later loads, as long as the file
        /// still exists.
        /// </summary>
        private async void ChangeBackgroundByUserMenu_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new OpenFileDialog();
                frm.Multiselect = false;
                // The text before `|` is only the label shown in the dialog; the part after it is
                // the JPG, GIF, PNG and JPEG pattern list.
                frm.Filter = @"*.JPG;*.GIF;*.PNG,*.JPEG|*.JPG;*.GIF;*.PNG;*.JPEG";
                FormCustom.Utilities.CheckVisibility(Master.Form);
                if (frm.ShowDialog(Master.Form) == DialogResult.OK)
                {
                    var cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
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
