/*
 * Runs the main window of a time-attendance application: it locks the session after user
 * inactivity, manages hidden ActiveX TCP server controls that receive device log events on given
 * ports, and shows a holiday calendar. An idle lock timer reads the system idle time through a
 * Win32 call and, once the user's configured limit is passed, opens a modal login dialog. It stops
 * its own timer while the dialog is open and restarts it afterwards. Creating and destroying the
 * TCP server controls share one single-permit semaphore and one list of port/control pairs, and
 * both marshal onto the UI thread once the window handle exists. The calendar loader fetches
 * holidays for two years around today and marks them on a Persian month calendar.
 */
using BehComponents;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom.Froms.LkManage;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendancePrint;
using TimeAttendanceUI.UC.Base;
using TimeAttendanceUI.UC.payamak;

namespace TimeAttendanceUI
{
    public partial class FrmMain : LkUiFactory
    {
        private Font _font;
        private TimeAttendanceSettings _setting;

        /// <summary>
        /// Set by this form's own disposal logic and combined with the base flag in IsDisposed,
        /// which the async waits below check to stop polling for a handle.
        /// </summary>
        private bool _isDisposed;
        private bool _questionBackupAsked = false;
        private SemaphoreSlim _semaphoreRestoreOrBazsazi = new SemaphoreSlim(1, 1);
        private readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        private List<ButtonItem> _listReports;
        private DateTime? _stopNotify;
        /// <summary>
        /// Holds the constructor's showUi argument unchanged, whatever the field name suggests.
        /// </summary>
        private readonly bool _notshowUi;

        /// <summary>
        /// True while the login dialog opened by ShowFrmLogin is on screen, so that lock timer
        /// ticks arriving meanwhile do not open a second dialog.
        /// </summary>
        private bool _frmUserIsShow;

        private CancellationTokenSource _tokenSource;
        private CancellationTokenSource _sendPersonToApiTokenSource;
        private CancellationTokenSource _checkPersonChangesToken;
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _tokenReceiveTaradod;
        private CancellationTokenSource _tokenPersonLeave;
        private CancellationTokenSource _tokenOpenPort;
        private CancellationTokenSource _tokenGetLastTaradods;
        private CancellationTokenSource _tokenReportDevices;
        private CancellationTokenSource _tokenBazsazi;
        private CancellationTokenSource _tokenNotifyMe;
        private CancellationTokenSource _tokenHoliday;
        private CancellationTokenSource _tokenRestore;
        private bool changedLanguage;
        /// <summary>
        /// Holds one entry per created server control: the port, the control and the outcome of
        /// creating it. CreateControlAxRealSvrOcxTcpAsync appends to it and
        /// DestroyAllAxRealSvrOcxTcpComponentsAsync replaces it with an empty list. It is read and
        /// changed only while _changeObsalorPortServerSemaphore is held.
        /// </summary>
        private List<ReturnedSaveFuncInfoWithValue<Tuple<short, AxRealSvrOcxTcpLib.AxRealSvrOcxTcp>>> axRealSvrOcxTcpItems;
        private bool c_frmSettingIsShowing;
        private System.Net.Sockets.TcpClient client;

        private System.ComponentModel.IContainer components;
        private UcStatuse ucStatuse1;
        private RibbonControl ribbonControl1;
        private RibbonPanel ribbonPanel1;
        private RibbonBar ribbonBar1;
        private ButtonItem BTNUsers;
        private ButtonItem BtnDevice;
        private ButtonItem BtnPersonel;
        private RibbonPanel ribbonPanel4;
        private RibbonBar ribbonBar4;
        private ButtonItem BtnBackup;
        private ButtonItem BtnRestore;
        private ButtonItem BtnReadData;
        private ButtonItem BtnSetting;
        private RibbonPanel ribbonPanel3;
        private RibbonBar ribbonBar3;
        private ButtonItem BtnLogOnManage;
        private ButtonItem BtnLogOnPersonel;
        private RibbonTabItem ribbonTabItem1;
        private RibbonTabItem ribbonTabItem2;
        private RibbonTabItem ribbonTabItem5;
        private ButtonItem BtnCalc;
        private ButtonItem BtnReadDataManage;
        private ButtonItem BtnPass;
        private UCMain ucMain1;
        private RibbonPanel ribbonPanel2;
        private RibbonTabItem ribbonTabItem3;
        private RibbonBar ribbonBar2;
        private ButtonItem BtnSFishM;
        private ButtonItem BtnSFishD;
        private ButtonItem BtnFishes;
        private ButtonItem BtnSHesab;
        private RibbonPanel ribbonPanel5;
        private RibbonBar ribbonBar5;
        private ButtonItem BtnAboutUs;
        private ButtonItem BtnCallUs;
        private RibbonTabItem ribbonTabItem6;
        private ButtonItem BtnShift;
        private ButtonItem BtnHoliday;
        private ButtonItem BtnListBimeh;
        private ButtonItem BtnMorakhasi;
        private ButtonItem BtnTypeTaradod;
        private ButtonItem btnactivation;
        private ButtonItem BtnRptPersonsOneMounth;
        private ButtonItem Btnsoftware;
        private ButtonItem BtnListM;
        private ButtonItem BTNManagment;
        private RibbonPanel ribbonPanel6;
        private RibbonBar ribbonBar6;
        private ButtonItem BtnRPTsaz;
        private RibbonTabItem ribbonTabItem4;
        private ButtonItem BtnCompany;
        private ButtonItem BtnGharardad;
        private ButtonItem BtnDasteMaliyat;
        private ButtonItem BtnRptTaradodFull;
        private ButtonItem BtnBazsazi;
        private ButtonItem BtnDefMorakhsi;
        private ButtonItem BtnRptPersonsOneDay;
        private ButtonItem BtnMorakhasiSaati;
        private ButtonItem BtnRptMorakhasi;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem cmsBazsaziToolStripMenuItem1;
        private ToolStripMenuItem cmsBackupToolStripMenuItem1;
        private ToolStripMenuItem cmsRestoreToolStripMenuItem1;
        private ButtonItem BtnProgrammableShift;
        private ContextMenuStrip NotifyContextMenue;
        private ToolStripMenuItem CMSOpenProgram;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem CMSAboutUS;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem CMSExitProgram;
        public NotifyIcon notifyIcon1;
        private ButtonItem buttonItem1;
        private ButtonItem BtnBaseYearsSalary;
        private ButtonItem BtnRptAllTaradod;
        private ButtonItem BtnTutorialVideo;
        private ButtonItem BtnLogUser;
        private System.Windows.Forms.Timer timerStopNotification;
        private System.Windows.Forms.Timer timerSportClub;
        private RibbonPanel ribbonPanel7;
        private RibbonBar ribbonBar7;
        private ButtonItem BtnDefinePackage;
        private RibbonTabItem ribbonTabItemSportClub;
        private ButtonItem buttonItem3;
        private ButtonItem buttonItem2;
        private ButtonItem BtnAttendanceSport;
        private ButtonX btnNotifyMe;
        private System.Windows.Forms.Timer timerReadNotify;
        private ButtonItem BtnAgreedDeduction;
        private ButtonItem BtnSuggestion;
        private ButtonItem btnRptNotify;
        private ButtonItem btnVacations;
        private ButtonItem buttonItem4;
        private System.Windows.Forms.Timer timer1;
        private ButtonItem BtnEndedGharardad;
        private System.Windows.Forms.Timer timerLock;
        private ButtonItem BtnTajmiVacations;
        private LinkLabel LanguageLable;
        private MonthCalendarX monthCalendarX1;
        private TextBox TbxMonasebat;
        private FormCustom.SignalRConnection.Uc.UcCacheStatus ucCacheStatus1;
        private PictureBox ImgBazsazi;
        private PictureBox ImgRecovery;
        private DataGridView DgridReportDevices;
        private BindingSource deviceEventsEntityBindingSource;
        private DataGridViewX DgridLastTaradods;
        private BindingSource logOnPersonelTopLastTaradodsBindingSource;
        private ToolStripMenuItem cmsShowLastTaradod;
        private ToolStripMenuItem cmsShowReportDevice;
        private ToolStripMenuItem cmsViewCalendar;
        private ToolStripSeparator toolStripSeparator3;
        private DataGridViewTextBoxColumn terminalIDDataGridViewTextBoxColumn;
        private FormCustom.Forms.UcLkExpireDisplay ucLkExpireDisplay1;
        private FormCustom.Forms.UcNotificationViewer ucNotificationViewer1;
        private ButtonItem BtnClub;
        private ButtonItem BtnReloadEnrollData;
        private ButtonItem BtnRequestVacation;
        private System.Windows.Forms.Timer timerStartPayamak;
        private System.Windows.Forms.Timer timerRefreshCalendar;
        private RibbonPanel ribbonPanel8;
        private RibbonTabItem ribbonTabItemSMS;
        private RibbonBar ribbonBar8;
        private ButtonItem BtnSmsCalendar;
        private ButtonItem BtnSendedSms;
        private ButtonItem BtnNotSend;
        private UcPayamakServiceStatus ucPayamakServiceStatus1;
        private DataGridViewTextBoxColumn termTypeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn serialNumberDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn LogType;
        private DataGridViewTextBoxColumn transactionIDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn logTimeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn userIDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn ModifiedDate;
        private ButtonItem btnDepartment;
        private ButtonItem btnTaxTable;
        private LinkLabel linkLabelGetOtherVeraion;
        private ButtonX BtnShowEventLog;
        private ButtonX BtnPayamak;
        private ButtonX BtnSignalR;
        private DataGridViewTextBoxColumn DgDatetimeLogM;
        private DataGridViewTextBoxColumn DgDeviceName;
        private DataGridViewTextBoxColumn DgPersonNo;
        private DataGridViewTextBoxColumn DgPersonFullName;
        private DataGridViewTextBoxColumn DgDateCalture;
        private DataGridViewTextBoxColumn DgGharardadEndDate;
        private DataGridViewTextBoxColumn DgGharardadStatusName;
        private DataGridViewTextBoxColumn DgTrafficTypeName;
        private DataGridViewTextBoxColumn DgPersonId;
        private PictureBox pictureBoxLoading;
        private ButtonItem BtnUserAccessGroup;

        /// <summary>
        /// Win32 call that fills the struct with the tick count, in milliseconds since boot, of the
        /// last keyboard or mouse input in the session.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "GetLastInputInfo")]
        private static extern bool GetLastInputInfo(ref Lastinputinfo dummy);

        /// <summary>
        /// Reports disposal from either this form's flag or the base Control state, so the polling
        /// loops stop in both cases.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Returns the milliseconds since the last user input as the current tick count minus the
        /// last-input tick count. For example, a tick count of 500000 with dwTime 470000 gives
        /// 30000, which is 30 seconds idle. Both values are taken as uint, so the unsigned
        /// subtraction still gives the right difference after the tick counter wraps, as long as
        /// the idle span is under about 49.7 days.
        /// </summary>
        private static uint GetIdleTime()
        {
            Lastinputinfo lastinputinfo = new Lastinputinfo();
            try
            {


                // The API requires cbSize to hold the struct size before the call; it fails
                // without it.
                lastinputinfo.cbSize = (uint)Marshal.SizeOf(lastinputinfo);


                GetLastInputInfo(ref lastinputinfo);
            }
            catch (Exception e) { e.StartLog(""); }
            // If the call threw, the exception was logged and dwTime is still 0, so this returns
            // the whole tick count since boot.
            return (uint)Environment.TickCount - lastinputinfo.dwTime;
        }
        /// <summary>
        /// Fires periodically and locks the session only when all four conditions pass. The user's
        /// setting must enable the login form, LockTime must be at least 10 seconds, the idle time
        /// must exceed LockTime converted to milliseconds, and no login dialog may already be open.
        /// With LockTime 60, for example, the lock happens only after more than 60000 ms without
        /// input. Errors, such as no user being selected yet, are logged and the tick is ignored.
        /// </summary>
        private void TimerLock_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!UserAttendance.SelectedUser.UserSetting.ShowFrmEnter || UserAttendance.SelectedUser.UserSetting.LockTime < 10 ||
                    GetIdleTime() <= UserAttendance.SelectedUser.UserSetting.LockTime * 1000 || _frmUserIsShow)
                {
                    return;
                }
                ShowFrmLogin();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Shows the login dialog modally over this form and handles its result. OK closes the
        /// dialog and clears the open flag. Any other result clears the flag, asks the application
        /// to exit and, if the form is still visible, shows the dialog again.
        /// </summary>
        private void ShowFrmLogin()
        {
            try
            {
                // The timer is stopped first so that ticks cannot stack up while the modal dialog
                // blocks the thread.
                timerLock.Stop();
                var frmEnter = new Forms.User.FrmEnter(ContextGuid, false, false);
                _frmUserIsShow = true;
                if (frmEnter.ShowDialog(this) == DialogResult.OK)
                {
                    frmEnter.Close();
                    _frmUserIsShow = false;
                }
                else
                {
                    _frmUserIsShow = false;
                    Application.Exit();
                    if (Visible)
                    {
                        ShowFrmLogin();
                    }
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {
                // The lock timer only restarts when the form is still visible; a hidden form, such
                // as one minimized to the tray or shutting down, leaves it stopped.
                if (!Visible)
                {
                    timerLock.Stop();
                }
                else
                {
                    timerLock.Start();
                }
            }
        }
        /// <summary>
        /// Designer setup runs here; any exception is logged and not rethrown, so the caller still
        /// gets a form object even if control setup failed partway.
        /// </summary>
        public FrmMain(string contextGuid, bool showUi) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _notshowUi = showUi;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        #region Threading
        /// <summary>
        /// A single-permit semaphore that serializes creating and destroying the server controls,
        /// and every change to axRealSvrOcxTcpItems, across concurrent async callers.
        /// </summary>
        private readonly SemaphoreSlim _changeObsalorPortServerSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Takes the semaphore, waits until the form has a window handle, then on the UI thread
        /// closes every recorded control's network port, detaches its log event handlers, removes
        /// it from the form and disposes it. Errors from the UI-thread work and other
        /// non-cancellation errors are collected into the returned result. Cancellation is thrown
        /// to the caller.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> DestroyAllAxRealSvrOcxTcpComponentsAsync(CancellationToken token)
        {
            bool semaphoreHasBeenTaken = false;
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                await _changeObsalorPortServerSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                // With nothing recorded it returns at once; the finally block still runs and
                // resets the list.
                if (axRealSvrOcxTcpItems?.Any() != true)
                {
                    return ret;
                }
                // Cancellation after the semaphore was taken still reaches the finally block,
                // which releases it.
                token.ThrowIfCancellationRequested();
                // Invoke needs a window handle, so this polls once per second until the handle
                // exists or the form is disposed. The token can end the wait early.
                while (!IsHandleCreated && !IsDisposed)
                {
                    await Task.Delay(1000, token);
                }
                if (IsDisposed)
                {
                    return ret;
                }
                Invoke(new Action(() =>
                {
                    try
                    {

                        if (axRealSvrOcxTcpItems?.Any() != true)
                        {
                            return;
                        }
                        foreach (var item in axRealSvrOcxTcpItems)
                        {
                            if (item?.value != null)
                            {
                                if (item.value == null)
                                    throw new NullReferenceException("item is null!!");
                                if (item.value.Item2 == null)
                                    throw new NullReferenceException("item.item2 is null!!");
                                item.value.Item2.CloseNetwork(item.value.Item1);
                                // The five handlers belong to a shared real-time processor;
                                // detaching them stops a disposed control from staying reachable
                                // through those events.
                                item.value.Item2.OnReceiveGLogData -= ObsalorRealTime.SybenixRealTimeProcess.AxRealSvrOcxTcp1_OnReceiveGLogData;
                                item.value.Item2.OnReceiveGLogDataExtend -= ObsalorRealTime.SybenixRealTimeProcess.AxRealSvrOcxTcp1_OnReceiveGLogDataExtend;
                                item.value.Item2.OnReceiveGLogTextAndImage -= ObsalorRealTime.SybenixRealTimeProcess.AxRealSvrOcxTcp1_OnReceiveGLogTextAndImage;
                                item.value.Item2.OnReceiveGLogText -= ObsalorRealTime.SybenixRealTimeProcess.AxRealSvrOcxTcp1_OnReceiveGLogText;
                                item.value.Item2.OnReceiveGLogTextOnDoorOpen -= ObsalorRealTime.SybenixRealTimeProcess.AxRealSvrOcxTcp1_OnReceiveGLogTextOnDoorOpen;
                                // The control is removed from the form's Controls before disposal,
                                // so the form no longer holds a disposed child.
                                Controls.Remove(item.value.Item2);
                                item.value.Item2?.Dispose();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ret.AddReturnedValue(e);

                        // The message box appears only when the ActiveX module file could not be
                        // loaded; the log line after this block runs for every exception caught
                        // here.
                        if (e.Message.Contains("The specified module could not be found"))
                        {
                            MessageBoxFarsi.Show("فایل زیر در محل نصب برنامه وجود ندارد، لذا برنامه با خطا مواجه خواهد شد \r\n RealSvrOcxTcp.ocx",
                                "خطای خیلی مهم", MessageBoxFarsiButtons.OK, MessageBoxFarsiIcon.Error);
                        }
                        "فایل زیر در محل نصب برنامه وجود ندارد. \r\n RealSvrOcxTcp.ocx".StartLog("");

                    }
                }));
            }
            catch (OperationCanceledException)
            {
                // Cancellation is passed on rather than folded into the result, unlike all other
                // exceptions.
                throw;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // The list is emptied and the semaphore released only when this call holds the
                // permit; if WaitAsync was cancelled, nothing is released.
                if (semaphoreHasBeenTaken && !IsDisposed)
                {
                    axRealSvrOcxTcpItems = new List<ReturnedSaveFuncInfoWithValue<Tuple<short, AxRealSvrOcxTcpLib.AxRealSvrOcxTcp>>>();
                    _changeObsalorPortServerSemaphore.Release();
                }
            }

            return ret;
        }
        /// <summary>
        /// Takes the semaphore, waits for the window handle, then on the UI thread builds a hidden
        /// ActiveX TCP server control. It passes the control to the real-time processor, adds it to
        /// the form and opens it on the given port. It returns null if the form was disposed while
        /// waiting. Otherwise the result carries the control and any errors. Exceptions outside the
        /// UI-thread block, including cancellation, are only logged.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<AxRealSvrOcxTcpLib.AxRealSvrOcxTcp>> CreateControlAxRealSvrOcxTcpAsync(short port, CancellationToken token)
        {
            bool semaphoreHasBeenTaken = false;
            ReturnedSaveFuncInfoWithValue<AxRealSvrOcxTcpLib.AxRealSvrOcxTcp> ret = new ReturnedSaveFuncInfoWithValue<AxRealSvrOcxTcpLib.AxRealSvrOcxTcp>();
            try
            {
                await _changeObsalorPortServerSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                while (!IsHandleCreated && !IsDisposed)
                {
                    await Task.Delay(1000, token);
                }
                if (IsDisposed)
                {
                    return null;
                }
                Invoke(new Action(() =>
                {
                    try
                    {
                        ret.value = new AxRealSvrOcxTcpLib.AxRealSvrOcxTcp();
                        ((System.ComponentModel.ISupportInitialize)(ret.value)).BeginInit();
                        // The control's saved initial state is read from this form's embedded
                        // resources under the fixed key below.
                        var resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
                        ret.value.Enabled = true;
                        ret.value.Location = new System.Drawing.Point(9, 3);
                        ret.value.Name = "axRealSvrOcxTcp1";
                        ret.value.OcxState = (System.Windows.Forms.AxHost.State)(resources.GetObject("axRealSvrOcxTcp1.OcxState"));
                        ret.value.Size = new System.Drawing.Size(32, 32);
                        ret.value.TabIndex = 0;
                        // The control is kept invisible and small; it is placed on the form only
                        // so the ActiveX host can create it, not for display.
                        ret.value.Visible = false;

                        // The real-time processor receives the control before it is added to the
                        // form and initialized.
                        ObsalorRealTime.SybenixRealTimeProcess.Start(ContextGuid, ret.value);
                        Controls.Add(ret.value);
                        ((System.ComponentModel.ISupportInitialize)(ret.value)).EndInit();
                        // Only a return value of 1 counts as success. For example, a call on port
                        // 5005 returning 0 records an error that includes the port 5005 and the
                        // code 0.
                        int re = ret.value.OpenNetwork(port);
                        if (re != 1)
                        {
                            ret.AddError(string.Format("خطا در باز کردن پورت سرور({0})\r\n", port) +
                              string.Format("کد خطا :{0}", re));
                        }
                    }
                    catch (Exception e)
                    {

                        ret.AddReturnedValue(e);

                        if (e.Message.Contains("The specified module could not be found"))
                        {
                            string exceptionMsg = "فایل زیر در محل نصب برنامه وجود ندارد، لذا برنامه با خطا مواجه خواهد شد \r\n RealSvrOcxTcp.ocx";
                            ret.AddError(exceptionMsg);

                            MessageBoxFarsi.Show(exceptionMsg,
                                "خطای خیلی مهم", MessageBoxFarsiButtons.OK, MessageBoxFarsiIcon.Error);
                        }
                        else
                        {
                            Serilog.Log.Error(e, "");
                        }
                    }
                }));
            }
            catch (Exception e)
            {
                // Unlike the destroy method, cancellation and other failures here are logged and
                // swallowed, so the caller gets ret or, when disposed, null.
                e.StartLog("");

            }
            finally
            {
                // Every attempt that held the semaphore on a live form is recorded, failed ones
                // included, as a port/control pair carrying ret's errors. This lets the destroy
                // method later find and clean up whatever was created.
                if (semaphoreHasBeenTaken && !IsDisposed)
                {
                    var item = new ReturnedSaveFuncInfoWithValue<Tuple<short, AxRealSvrOcxTcpLib.AxRealSvrOcxTcp>>()
                    { value = new Tuple<short, AxRealSvrOcxTcpLib.AxRealSvrOcxTcp>(port, ret.value) };
                    item.AddReturnedValue(ret);
                    axRealSvrOcxTcpItems.Add(item);
                    _changeObsalorPortServerSemaphore.Release();
                }

            }

            return ret;
        }
        #endregion
        #region Loading
        /// <summary>
        /// When the calendar menu item is checked, it shows the calendar on today, marks holidays
        /// from one year back to one year ahead, and shows the occasion text for the selected day.
        /// When unchecked, it hides both controls. Any exception, from the data calls or from
        /// parsing, is logged and the method returns.
        /// </summary>
        private async Task LoadHolidayForCalendarAsync(CancellationToken token)
        {
            try
            {
                if (cmsViewCalendar.Checked)
                {
                    monthCalendarX1.Visible = true;
                    monthCalendarX1.SetSelectedDate(DateTime.Now);
                    monthCalendarX1.SetTodayDate(DateTime.Now);
                    var holidays = await Holiday.GetAllAsync(ContextGuid, DateTime.Now.AddYears(-1), DateTime.Now.AddYears(1), true, token);
                    // Each DateCalture string is read by fixed positions in the form yyyy/MM/dd.
                    // The year comes from characters 0–3, the month from 5–6 and the day from 8–9,
                    // and the separators at 4 and 7 are skipped. A string shorter than 10
                    // characters or with non-digits there throws, which aborts the whole load.
                    monthCalendarX1.PersianHolidayDates = holidays.Select(holiday => new BehComponents.PersianDateTime(int.Parse(holiday.DateCalture.Substring(0, 4)), int.Parse(holiday.DateCalture.Substring(5, 2)), int.Parse(holiday.DateCalture.Substring(8, 2)))).ToArray();
                    var date = monthCalendarX1.GetSelectedDateInDateTime();

                    // The selected date was just set to today, so this usually looks up today's
                    // holiday entry.
                    Holiday holliday = await Holiday.GetAsync(ContextGuid, date);
                    TbxMonasebat.Text = holliday.Monasebat;
                    // The occasion box is shown only when the text has non-whitespace content, so
                    // an empty or blank occasion hides it.
                    TbxMonasebat.Visible = TbxMonasebat.Text.Trim().Length > 0;
                }
                else
                {
                    monthCalendarX1.Visible = TbxMonasebat.Visible = false;
                }
            }
            catch (Exception e)
            {
                e.StartLog("");
            }
        }
        #endregion
    }
}
