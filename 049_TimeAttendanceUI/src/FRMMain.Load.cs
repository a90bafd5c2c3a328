/*
 * Runs the startup of the main attendance form. The Load handler first initialises the entity
 * cache and connections and loads settings. It then wires events, menus, titles and the access
 * level, and finally starts background work: device port listeners, backup, SMS sending, device
 * polling and the device service. Each run of Load cancels and replaces the cancellation token
 * sources for person-change checks, API sending, port opening and notifications. Code that may run
 * off the UI thread waits for the window handle and then updates controls through Invoke or
 * BeginInvoke. Almost every method catches its own exceptions and logs them.
 */
using TimeAttendanceUI.Forms.Service;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache;
using EntityCache.Business.Attendance;
using EntityCache.Cache;
using ExcelDataReader;
using FormCustom;
using FormCustom.Assistance;
using FormCustom.BackUp;
using FormCustom.Cache;
using FormCustom.Froms.LkManage;
using FormCustom.Forms;
using FormCustom.SignalRConnection;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Assistance.Net;
using PacketParser.Attendance;
using PacketParser.Attendance.Access;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Scale.EventArguments;
using Serilog;
using TimeAttendance;
using TimeAttendance.ValidatorAttribute;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Connection.Class;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.Settings;
using TimeAttendanceDevices;
using TimeAttendancePrint;
using TimeAttendanceUI.EbioRealTime;
using TimeAttendanceUI.Forms.Gharardads;
using TimeAttendanceUI.UC.Base;
using Timer = System.Windows.Forms.Timer;
using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI
{
    public partial class FrmMain : LkUiFactory
    {
        /// <summary>
        /// Translates the tray menu and notify-icon texts and picks the window title from the
        /// licence flags, then waits for the window handle before applying them on the UI thread.
        /// </summary>
        private async Task InitCmsItems()
        {

            try
            {
                string cmsOpenProgram = "[باز کردن برنامه]".GetTranslate();
                string cmsAboutUS = "[درباره ما]".GetTranslate();
                string cmsExitProgram = "[خروج کامل از برنامه]".GetTranslate();
                string notifyIcon1_BalloonTipText = "[این یک تست است]".GetTranslate();
                string notifyIcon1_BalloonTipTitle = "[نرم افزار حضور و غیاب1]".GetTranslate();
                string notifyIcon1_Text = "[حضور غیاب belrirex]".GetTranslate();


                // The access level is only shown in the full-version title, but it is read here
                // for every branch.
                Level_Hozor lev = AccessLevelClass.Instance.LevelHozor;
                string text = "";

                // The free-version check comes first, so when both flags are set the free styling
                // and title win over the trial ones.
                if (LkOperations._isFreeVersion == true)
                {
                    text = "** نسخه رایگان ** /این نسخه فاقد پشتیبانی می باشد /";
                    // An alpha of 50 makes the ribbon tint mostly transparent over the default
                    // background; the same colour goes on the control and on all seven ribbon
                    // bars.
                    var themeColor = Color.FromArgb(50, 255, 255, 132);
                    ribbonControl1.BackgroundStyle.BackColor = themeColor;
                    ribbonBar1.BackgroundStyle.BackColor = themeColor;
                    ribbonBar2.BackgroundStyle.BackColor = themeColor;
                    ribbonBar3.BackgroundStyle.BackColor = themeColor;
                    ribbonBar4.BackgroundStyle.BackColor = themeColor;
                    ribbonBar5.BackgroundStyle.BackColor = themeColor;
                    ribbonBar6.BackgroundStyle.BackColor = themeColor;
                    ribbonBar7.BackgroundStyle.BackColor = themeColor;
                    // Only the free branch shows this link label; the trial and full branches
                    // leave its visibility unchanged.
                    linkLabelGetOtherVeraion.Visible = true;
                }
                else if (LkOperations._isTrialVersion == true)
                {
                    text = "** نسخه آزمایشی **";
                    // The trial branch repaints the same ribbons as the free branch with a
                    // translucent red and adds no link label.
                    var themeColor = Color.FromArgb(50, 255, 0, 0);
                    ribbonControl1.BackgroundStyle.BackColor = themeColor;
                    ribbonBar1.BackgroundStyle.BackColor = themeColor;
                    ribbonBar2.BackgroundStyle.BackColor = themeColor;
                    ribbonBar3.BackgroundStyle.BackColor = themeColor;
                    ribbonBar4.BackgroundStyle.BackColor = themeColor;
                    ribbonBar5.BackgroundStyle.BackColor = themeColor;
                    ribbonBar6.BackgroundStyle.BackColor = themeColor;
                    ribbonBar7.BackgroundStyle.BackColor = themeColor;
                }
                else
                {
                    // The full-version title combines the product name, the current access level
                    // and the assembly version.
                    text = $"نـــــرم افــزار جــــــامع حضـــــور غـیـاب و حـــقـوق دسـتــــمـزد belrirex" +
                           $" " +
                           $" (سطح نرم افزار : {lev} ) " +
                           $"       " +
                           $"نسخه:{VersionManagment.AssemblyVersion}";
                }

                // Polls every 100 ms until the handle exists; the loop also stops on disposal, and
                // the next check then returns so Invoke is never called on a disposed form.
                while (!IsHandleCreated && !IsDisposed)
                    await Task.Delay(100);

                if (IsDisposed)
                    return;

                // Invoke blocks until the UI thread has run the assignments. The inner try logs
                // control-update failures there, so they never reach the outer catch.
                Invoke(new Action(() =>
                {
                    try
                    {
                        CMSOpenProgram.Text = cmsOpenProgram;
                        CMSAboutUS.Text = cmsAboutUS;
                        CMSExitProgram.Text = cmsExitProgram;
                        notifyIcon1.BalloonTipText = notifyIcon1_BalloonTipText;
                        notifyIcon1.BalloonTipTitle = notifyIcon1_BalloonTipTitle;
                        notifyIcon1.Text = notifyIcon1_Text;
                        this.Text = text;
                    }
                    catch (Exception ex)
                    {
                        ex.StartLog();
                    }
                }));
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// The steps run in a fixed order: the cache is initialised, then connections and settings
        /// are loaded, then handlers and menus are set up, then background tasks start. _setting
        /// must be loaded before InitPayamakService and CheckShowEndedGharardad read it. Being
        /// async void, any exception escaping the try would not reach a caller.
        /// </summary>
        private async void FRMMain_Load(object sender, EventArgs e)
        {
            try
            {
                ((BaseItem)BtnUserAccessGroup).Visible = false;
                pictureBoxLoading.Image = Properties.Resources.Time1;
                pictureBoxLoading.Visible = false;
                // TrySetResult publishes the form and the two grids to whatever awaits these task
                // sources. A second Load call leaves the first values in place instead of
                // throwing.
                Utility.OwnerForm.TrySetResult(this);
                Utility.GridLastTaradod.TrySetResult(DgridLastTaradods);
                Utility.GridReportDevices.TrySetResult(DgridReportDevices);
                // The cache is initialised and awaited before ClsCache.GetCache is read further
                // down.
                await EntityCacheConfig.InitAsync(ContextGuid, ClsConnection.connectionString,
                    SystemInfoClass.SystemInfo(), VersionManagment.Version, EnConnectionType.InitWebService);

                
                var connectionUpdater = new ConnectionManager(ContextGuid);
                await connectionUpdater.HanldleConnectionsAsync();
                
                UiInvokerInstance.Initialize(this);
                LogOnPersonel.InstanceForEvents.OnStatusErorTaradod += ShowEventMessage;
                _setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid);
                // The program font is stored both in the shared static setting and in this form's
                // _font field.
                TimeAttendanceSettings.appFont = _font = _setting.FontProgram;
                // Any previous source is cancelled before a new one replaces it; the same pattern
                // is used for the API, port and notification tokens below.
                _checkPersonChangesToken?.Cancel();
                _checkPersonChangesToken = new CancellationTokenSource();
                var currentToken = _checkPersonChangesToken.Token;

                _sendPersonToApiTokenSource?.Cancel();
                _sendPersonToApiTokenSource = new CancellationTokenSource();
                var currentTokenSendPersonToApiTokenSource = _sendPersonToApiTokenSource.Token;

                // The null-conditional chain skips the leave subscription when there is no cache,
                // web service or PersonLeave object for this context.
                if (ClsCache.GetCache(ContextGuid)?.WebService?.PersonLeave != null)
                    ClsCache.GetCache(ContextGuid).WebService.PersonLeave.OnLeaveAccepted += PersonLeave_OnLeaveAcceptedAsync;

                await AddDynamicReportsBtnsAsync();

                // Awaited, so the menu texts and title are in place before the access level is
                // applied.
                await InitCmsItems();
                InitAccessLevel();

                // These tasks are started and not awaited, so their exceptions are not observed
                // here.
                _ = Task.Run(() => ucLkExpireDisplay1.SetContextGuidAsync(this.ContextGuid,
                    new JALLEDEX.LockInformationManager(this.ContextGuid), Package.Hozoor));
                _ = Task.Run(() => ucNotificationViewer1.SetContextGuidAsync(this.ContextGuid,
                    ENSource.TimeAttendance));
                _tokenOpenPort?.Cancel();
                _tokenOpenPort = new CancellationTokenSource();
                CancellationToken tokenOpenPort = _tokenOpenPort.Token;
                // Port opening runs on the thread pool with its own token and marshals to the UI
                // thread itself.
                _ = Task.Run(async () => await OpenPortsForDevicesAsync(tokenOpenPort));

                // The checked states are set before the CheckedChanged handlers are attached, so
                // restoring the saved user settings does not fire those handlers.
                cmsShowReportDevice.Checked =
                    UserAttendance.SelectedUser.UserSetting.viewGridReportDevices;
                cmsShowLastTaradod.Checked =
                    UserAttendance.SelectedUser.UserSetting.viewGridLastTaradods;
                cmsViewCalendar.Checked = UserAttendance.SelectedUser.UserSetting.ViewCalendar;
                cmsShowReportDevice.CheckedChanged += cmsShowReportDevice_CheckedChanged;
                cmsShowLastTaradod.CheckedChanged += cmsShowLastTaradod_CheckedChanged;

                ucStatuse1.tssuser.Text = UserAttendance.SelectedUser.Name;
                ucStatuse1.TSSDBName.Text = ClsConnection.GetDbName(ContextGuid.GetSqlConnectionString());
                ucStatuse1.tssSerialLock.Text = AccessLevelClass.LkActivation.LkSerial();
                notifyIcon1.Visible = true;
                LanguageLable.Text =
                    Utilities.GetDisplay<LanguageTypes>(Utility.GetLanguage());

                ribbonTabItem2.Select();
                // The lock timer is both enabled and started; the notification-stop timer gets its
                // Tick handler before it starts.
                timerLock.Enabled = true;
                timerLock.Start();
                timerStopNotification.Tick += TimerStopNotification_Tick;
                timerStopNotification.Start();

                // The read-notify timer only gets its handler here and is not started in this
                // method.
                timerReadNotify.Tick += TimerReadNotify_Tick;

                _tokenNotifyMe?.Cancel();
                _tokenNotifyMe = new CancellationTokenSource();
                CancellationToken tokenNotifyMe = _tokenNotifyMe.Token;
                // Awaited, so the notify button state is settled before the form may be hidden.
                await CheckShowNotifyButtonAsync(tokenNotifyMe);


                // Hiding happens after all setup, so the tray icon made visible above stays
                // available while the window is hidden.
                if (_notshowUi)
                    Hide();

                CheckUcCacheStatus();

                InitPayamakService(_setting);
                // The backup runs on the thread pool, so a slow folder check or backup start does
                // not hold up the rest of Load.
                _ = Task.Run(new Action(CreateBackUp));
                Log.Information("نرم افزار حضور باز شد" + "\r\n user: " + UserAttendance.SelectedUser.Name +
                                "\r\n DB: " + ClsConnection.GetDbName(ContextGuid.GetSqlConnectionString()));
                LogUserLogin(UserAttendance.SelectedUser.Name);

                // Device polling, SMS sending and the service send loop below are all started
                // without awaiting.
                _ = Task.Run(async () => await ReceiveDataDevicePolling());

                ReloadDgridLastTaradods();
                ReloadDgridReportDevices();

                _ = Task.Run(() => ClsSms.StartSendSmsAsync(ContextGuid));

                // The device service instance is tied to this context and form; its communication
                // is initialised and awaited before SendToServiceAsync starts.
                var instance = DeviceServiceHandler.GetInstance(ContextGuid, this);
                await instance.InitializeCommunicationDevice(VersionManagment.Version);
                _ = Task.Run(() => instance.SendToServiceAsync(ContextGuid));

            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Builds the full attendance detail for the person on the leave's start date, using the
        /// contract valid on that date, and reports whether that day's status is Tatil or
        /// TatilKari. Any failure is logged and yields false, so the day is then treated as not
        /// Tatil.
        /// </summary>
        private async Task<bool> IsTatilAsync(Morakhasidaily mor, Person person,
            List<DeviceInfo> devices, CancellationToken token)
        {
            bool isTatil;
            try
            {
                // The contract lookup for the leave's person and start date is awaited first and
                // passed in as an argument.
                var taradodFullDet = await TaradodFullDet.GetAsync(this.ContextGuid,
                    person, mor.DateFrom,
                    await GharardadNew.GetAsync(this.ContextGuid, mor.PersonId, mor.DateFrom, token),
                    devices, false, token);

                var totalStatuse = await taradodFullDet.GetStatuseTaradodAsync(token);

                isTatil = totalStatuse == StatuseTaradodEnumType.Tatil || totalStatuse == StatuseTaradodEnumType.TatilKari;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                isTatil = false;
            }
            return isTatil;
        }

        /// <summary>
        /// Prepares the default backup folder and starts the automatic backup thread for this
        /// context. Folder errors are logged and shown in an error dialog that includes the folder
        /// path.
        /// </summary>
        private void CreateBackUp()
        {
            try
            {
                var Folder = BackupSetting.DefaultPath;

                try
                {
                    // A file sitting at the folder path is deleted so that a directory with that
                    // name can be created.
                    if (File.Exists(Folder))
                        File.Delete(Folder);


                    if (!Directory.Exists(Folder)) Directory.CreateDirectory(Folder);

                    // The returned task is not awaited, so only exceptions thrown synchronously by
                    // this call reach the catch below.
                    AutoBackup.StartThreadAsync(this.ContextGuid, ENSource.TimeAttendance, Folder,
                        VersionManagment.Version);
                }
                catch (Exception e)
                {
                    e.StartLog();
                    new FrmShowErrorMessage(this.ContextGuid, $"{e.Message} \r\n directory is : {Folder}", "خطا").ShowDialog();
                }
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        /// <summary>
        /// The cache status control is hidden when there is no selected user setting or cloud
        /// SignalR is off. Its context and menu flag are set in both cases.
        /// </summary>
        private void CheckUcCacheStatus()
        {
            try
            {
                var userSetting = UserAttendance.SelectedUser?.UserSetting;
                if (userSetting == null
                    || !userSetting.EnableCloudSignalR)
                {
                    this.ucCacheStatus1.Visible = false;
                }

                ucCacheStatus1.ContextGuid = this.ContextGuid;
                ucCacheStatus1.ShowStatusMenu = false;
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }


        /// <summary>
        /// Shows the ended-contracts form only when the ViewEndedGharardad setting is on; this
        /// reads _setting, so it must run after Load has filled that field.
        /// </summary>
        private async void CheckShowEndedGharardad()
        {
            try
            {
                if (!_setting.ViewEndedGharardad)
                    return;

                var frm = new FrmEndedGharardad(this.ContextGuid, _font);
                await frm.ShowAsync(this);
                // Disposal runs after ShowAsync completes; if ShowAsync throws, the catch logs the
                // error and the form is not disposed here.
                frm.Dispose();
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Reads all devices and starts one real-time listener per distinct port for each
        /// manufacturer: DynamicSybenix HTTP servers on the UI thread, Ebio via EbioRealTimeProcess,
        /// and Sybenix ActiveX TCP controls. Any exception is logged and ends the method.
        /// </summary>
        private async Task OpenPortsForDevicesAsync(CancellationToken token = default)
        {
            try
            {

                var allDevices = await DeviceInfo.GetAllAsync(base.ContextGuid , token);

                // A device counts only if it is real-time, has UseRealTime set and uses a port
                // above 100. Distinct gives each port a single listener: devices on 5005, 5005 and
                // 80 give [5005].
                var ebioPorts = allDevices.Where(p=>p.TypeDeviceManufacture == DeviceManufacture.Ebio && 
                                                        p.TransferMode == TypeConnection.RealTime &&
                                                        p.UseRealTime && p.PortRealtime > 100).Select(p=>p.PortRealtime)
                    .Distinct()
                    .ToList();
                var SybenixPorts = allDevices.Where(p=>p.TypeDeviceManufacture == DeviceManufacture.Sybenix && 
                                                      p.TransferMode == TypeConnection.RealTime &&
                                                      p.UseRealTime && p.PortRealtime > 100).Select(p=>p.PortRealtime)
                    .Distinct()
                    .ToList();
                var DynamicSybenixPorts = allDevices.Where(p=>p.TypeDeviceManufacture == DeviceManufacture.DynamicSybenix && 
                                                              p.TransferMode == TypeConnection.RealTime &&
                                                              p.UseRealTime && p.PortRealtime > 100).Select(p=>p.PortRealtime)
                    .Distinct()
                    .ToList();
                var Cm03Port = allDevices.Where(p=>p.TypeDeviceManufacture == DeviceManufacture.Cm03_String).Distinct().ToList();
                // Persons and hardware codes are loaded once and passed to every DynamicSybenix
                // server set up below.
                var persons = await Person.GetAllAsync(this.ContextGuid, new List<int>(), true, token);
                var hardwareCodes = await HardwareCodeCus.GetAllAsync(this.ContextGuid);

                // The do-while waits at least one 100 ms step, and returns if the form is disposed
                // or the token is cancelled before the handle exists.
                do
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!IsHandleCreated);

                // BeginInvoke queues the HTTP server setup on the UI thread without waiting, so
                // the Ebio and Sybenix steps below may run before it finishes.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again inside the callback because the queued work may run after
                        // cancellation or disposal.
                        if (token.IsCancellationRequested || IsDisposed)
                            return;

                        if (DynamicSybenixPorts?.Any() == true)
                            foreach (var port in DynamicSybenixPorts)
                            {
                                var http = new HttpServerDynamicSybenix(this.ContextGuid);
                                http.RealTimeLogEvent += HttpServer_RealTimeLogEvent;
                                try
                                {
                                    string msg = "";
                                    // Setup reports success as a bool and fills msg by reference.
                                    // Only successful servers are stored and announced; failures
                                    // show msg as an error.
                                    if (http.Setup(port, persons, hardwareCodes, ref msg,
                                            new DeviceLogOnPersonRepository(ContextGuid)))
                                    {
                                        // TryAdd returns false when the port is already a key, so
                                        // the first stored server for a port is kept.
                                        _dicDynamicSybenix.TryAdd(port, http);
                                        Utility.MessageBoxShowByNotif(true, NotificationEnum.Ok, msg, "", 3);
                                    }
                                    else
                                        Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, msg, "", 3);
                                }
                                catch (Exception exception)
                                {
                                    Log.Error(exception, "");
                                }
                            }
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));

                // Ebio listeners start for the filtered ports even when that list is empty.
                EbioRealTimeProcess.Start(ContextGuid, ebioPorts);
                token.ThrowIfCancellationRequested();
                (await DestroyAllAxRealSvrOcxTcpComponentsAsync(token)).throwExceptionIfError();
                token.ThrowIfCancellationRequested();

                if (token.IsCancellationRequested || IsDisposed)
                    return;
                if (SybenixPorts?.Any() == true)
                    foreach (short port in SybenixPorts.Select(v => (short) v))
                    {
                        var CreateResult =
                            await CreateControlAxRealSvrOcxTcpAsync(port, token);

                        // A failed port shows a generic error and then the detailed message, and
                        // the loop moves on to the next port.
                        if (CreateResult.HasError)
                        {
                            Utility.MessageBoxShowByNotif(true, NotificationEnum.Error,
                                @"در هنگام ایجاد کنترل دسترسی به دستگاه با خطا مواجه شد", "خطا", 5);
                            Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, CreateResult.ErrorMessage,
                                "خطا", 5);
                        }
                    }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        /// <summary>
        /// Shows each real-time log message from a DynamicSybenix HTTP server as a notification;
        /// display errors are only logged.
        /// </summary>
        public void HttpServer_RealTimeLogEvent(string message)
        {
            try
            {
                Utility.MessageBoxShowByNotif(false, NotificationEnum.Ok, message, "تردد آنی", 5);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Ignores the event data and sends a fixed UTF-8 JSON payload back through the sender. It
        /// needs the sender to be a BaseTcpClientConnection, and since there is no try/catch,
        /// exceptions from the cast or the send pass to the awaiting caller.
        /// </summary>
        private async Task EbioClient_Received(object sender, ReadEventArgs e)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(
                "{\"device_port\":5005,\"fk_device_id\":\"1\",\"io_mode\":\"1\",\"io_time\":\"20240118153723\",\"log_id\":\"12884901891\",\"serial_number\":\"5672023080019\",\"user_id\":\"1\",\"verify_mode\":\"PALM\"}");
            await ((BaseTcpClientConnection)sender).SendAsync(bytes);
        }
    }
}
