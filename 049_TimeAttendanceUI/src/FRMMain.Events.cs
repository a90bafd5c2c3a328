/*
 * Event handlers and one helper for the main window. The helper rebuilds the ribbon's report
 * buttons from stored report definitions. The handlers set and clear the tray notification state,
 * open management and report forms, and close and reopen the realtime device listeners. Most
 * handlers are async void: they create a form, await ShowAsync with this window as owner, dispose
 * the form and send any exception to WebErrorLog or Serilog instead of rethrowing. The shared
 * fields are _listReports, _stopNotify, _dicDynamicSybenix and three CancellationTokenSource
 * fields. Each token source is cancelled before it is replaced, so a new run never shares a token
 * with an earlier one.
 */
using TimeAttendanceUI.SportClub;
using DevComponents.DotNetBar;

using FormCustom;
using FormCustom.Froms.LkManage;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Data;
using System.Windows.Forms;

using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;

using System.Drawing;
using System.Resources;

using System.Collections.Concurrent;

using TimeAttendanceUI.Forms.Device;
using TimeAttendanceUI.Forms.Person;
using TimeAttendanceUI.Forms.Bimeh;
using TimeAttendanceUI.Forms.User;
using TimeAttendanceUI.Forms.Other;
using TimeAttendanceUI.Forms.Taradod;
using TimeAttendanceUI.Forms.Reports;
using TimeAttendanceUI.Salary.Shift;
using TimeAttendanceUI.Salary.Forms.Codeing;
using TimeAttendanceUI.Forms.Gharardads;

using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Dal.Reports;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Dal.DALNENORCheckout;
using TimeAttendanceDAL.Utility;

using TimeAttendanceUI.EbioRealTime;

using Serilog;

using Utilities = TimeAttendanceDAL.Utility.Utility;


using System.Xml.Linq;
using static TimeAttendanceUI.EbioRealTime.EbioRealTimeProcess;
using Microsoft.AspNetCore.SignalR.Client;
using FormCustom.Cache;
using System.Security.Policy;


namespace TimeAttendanceUI
{
    public partial class FrmMain : LkUiFactory
    {
        #region METHODS


        /// <summary>
        /// Loads every report definition for the current context and puts one ribbon button per
        /// definition into ribbonBar6. If the load returns null or an empty list, the method
        /// returns before touching the ribbon, so buttons from an earlier call stay in place.
        /// </summary>
        private async Task AddDynamicReportsBtnsAsync()
        {
 
            try
            {
                var all_rpt = await RPTGen.GetAllAsync(ContextGuid);
                if (all_rpt == null || all_rpt.Count <= 0)
                    return;

                // Removing and disposing the buttons from the previous call keeps repeated calls
                // from piling up duplicate buttons in the ribbon.
                if (_listReports != null && _listReports.Count > 0)
                {
                    foreach (var rpt in _listReports)
                    {
                        ribbonBar6.Items.Remove(rpt);
                        rpt.Dispose();
                    }
                }
                    

                // The new list tracks only this call's buttons, so the next call removes exactly
                // these.
                _listReports = new();

                foreach (var t in all_rpt)
                {
                    // The name carries the report ID, so a report with ID 7 gets the button named
                    // "BtnRPTsaz_7".
                    var item = new ButtonItem
                    {
                        Image = Properties.Resources.rptsaz,
                        ImagePaddingHorizontal = 55,
                        ImagePosition = eImagePosition.Top,
                        Name = "BtnRPTsaz_" + t.ID.ToString(),
                        SubItemsExpandWidth = 14,
                        Text = t.Title,
                    };

                    // The button is added to the ribbon and to _listReports together, which keeps
                    // the removal loop above in step with what the ribbon shows.
                    ribbonBar6.Items.Add(item);
                    _listReports.Add(item);

                    // Every dynamic button shares one click handler, which receives the clicked
                    // ButtonItem as sender.
                    item.Click += new EventHandler(BtnRPTsaz_X_Click);
                }
            }
            catch (Exception ex)
            {
                // If an exception occurs partway through the loop, the buttons added so far stay
                // in the ribbon and in _listReports.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
 

        #endregion

        #region EVENTS

        /// <summary>
        /// Polled by a timer, this resets the tray icon and its translated tooltip once the time in
        /// _stopNotify has passed. Setting _stopNotify to null makes the reset happen once per
        /// notification.
        /// </summary>
        private void TimerStopNotification_Tick(object sender, EventArgs e)
        {
            if (_stopNotify.HasValue && _stopNotify < DateTime.Now)
            {
                notifyIcon1.Text = PacketParser.Utilities.GetTranslate("[نرم افزار حضور غیاب و حقوق دستمزد]");
                notifyIcon1.Icon = Properties.Resources.TimeAttendanceIcon;

                _stopNotify = null;
            }
        }

        /// <summary>
        /// Shows a warning notification for an incoming event and keeps the tray in its notified
        /// state for e.Secounts seconds. For example, a message at 12:00:00 with Secounts 10 sets
        /// _stopNotify to 12:00:10, and the first timer tick after that restores the default icon.
        /// </summary>
        private async void ShowEventMessage(object source, EventArgsNotify e)
        {
            try
            {
                // The event can be raised off the UI thread, so the call is sent to the UI thread,
                // where InvokeRequired is false and the nested call takes the normal path.
                if (InvokeRequired)
                {
                    // Invoke waits until the nested async void call returns, which happens at its
                    // first await or when it finishes. The outer call then returns without running
                    // the rest of the body.
                    Invoke(new MethodInvoker(delegate
                    {
                        ShowEventMessage(source, e);
                    }));
                    return;
                }
                Utilities.MessageBoxShowByNotif(true, NotificationEnum.Warning, e.Message);
                _stopNotify = DateTime.Now.AddSeconds(e.Secounts);
                // Any notify-button check still running is cancelled before a fresh token source
                // replaces it, so only the latest check holds a live token.
                _tokenNotifyMe?.Cancel();

                _tokenNotifyMe = new CancellationTokenSource();
                var token = _tokenNotifyMe.Token;
                await CheckShowNotifyButtonAsync(token);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// The tray menu's About entry reuses the ribbon button's handler.
        /// </summary>
        private void CMSAboutUS_Click(object sender, EventArgs e)
        {
            BtnAboutUs_Click(sender, e);
        }
        /// <summary>
        /// Brings the hidden main window back from the tray. When the user setting requires the
        /// entry form, nothing happens unless that form returns OK. After OK the lock timer
        /// restarts, the window shows, both grids reload and the device ports are opened again.
        /// </summary>
        private async void CMSOpenProgram_Click(object sender, EventArgs e)
        {
           
            try
            {
                if (UserAttendance.SelectedUser.UserSetting.ShowFrmEnter)
                {
                    var frmUser = new FrmEnter(ContextGuid);
                    var result = await frmUser.ShowAsync(this);
                    // The entry form is closed once its result has been read, whatever that result
                    // is.
                    frmUser.Close();
                    if (result != System.Windows.Forms.DialogResult.OK)
                        return;

                    this.timerLock.Start();
                    this.Show();

                    ReloadDgridLastTaradods();
                    ReloadDgridReportDevices();

                    // The ports are opened only on the entry-form path. The else branch only
                    // restarts the timer and shows the window.
                    await OpenPortsForDevicesAsync();
                }else
                {
                    this.timerLock.Start();
                    this.Show();
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Starts a reload of the last-attendance grid. Any earlier reload's token is cancelled
        /// first, and the new one gets a fresh token.
        /// </summary>
        private void ReloadDgridLastTaradods()
        {
            try
            {
                _tokenGetLastTaradods?.Cancel();
                // Visibility comes from the user setting, and the reload below starts whether or
                // not the grid is visible.
                DgridLastTaradods.Visible = UserAttendance.SelectedUser.UserSetting.viewGridLastTaradods;

                _tokenGetLastTaradods = new CancellationTokenSource();
                var token = _tokenGetLastTaradods.Token;

                // The call is not awaited, so exceptions raised after its first await do not reach
                // this catch.
                Utilities.ReloadDgridLastTaradodsAsync(ContextGuid, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same cancel-then-restart pattern as the last-attendance grid. This reload is passed only
        /// a token and no context.
        /// </summary>
        private void ReloadDgridReportDevices()
        {
            try
            {
                _tokenReportDevices?.Cancel();
                DgridReportDevices.Visible = UserAttendance.SelectedUser.UserSetting.viewGridReportDevices;

                _tokenReportDevices = new CancellationTokenSource();
                Utilities.ReloadDgridReportDevicesAsync(_tokenReportDevices.Token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Shuts the application down from the tray menu. It closes device ports first, removes the
        /// tray icon, records the logout and an information log entry, then kills its own process.
        /// </summary>
        private async void CMSExitProgram_Click(object sender, EventArgs e)
        {
            try
            {
                await ClosePortsOfDevices();
                // Disposing the tray icon before the kill removes it from the notification area,
                // where it could otherwise stay behind after the process ends.
                notifyIcon1.Dispose();
                LogUserLogout(UserAttendance.SelectedUser.Name);

                Log.Information("نرم افزار حضور بسته شد \r\n user: " + UserAttendance.SelectedUser.Name + "\r\n DB: " + TimeAttendanceDAL.ClsConnection.GetDbName(ContextGuid.GetSqlConnectionString()) + "\r\n by kill Hozor process");
                // Kill ends the process at once, so form closing events and any code after this
                // line do not run.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Hides the notify button, shows the event list modally, then cancels any running notify
        /// check and starts a new one with a fresh token.
        /// </summary>
        private async void BtnNotifyMe_Click(object sender, EventArgs e)
        {
            try
            {
                btnNotifyMe.Visible = false;

                FrmEventNotifyList frm = new FrmEventNotifyList(ContextGuid, true, _font);
                // Unlike most handlers here, this one uses ShowDialog, which blocks the handler
                // until the list is closed.
                frm.ShowDialog(this);
                frm.Dispose();

                _tokenNotifyMe?.Cancel();
                _tokenNotifyMe = new CancellationTokenSource();
                var token = _tokenNotifyMe.Token;
                await CheckShowNotifyButtonAsync(token);

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Opens user management maximized, owned by this window, and disposes it after it closes.
        /// </summary>
        private async void BTNUsers_Click(object sender, EventArgs e)
        {
            try
            {
                FrmUserMain frm = new FrmUserMain(ContextGuid, false, _font);
                frm.WindowState = FormWindowState.Maximized;
                
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Opens device management. After it closes, all realtime listeners are closed and then
        /// reopened so they follow the device settings as saved.
        /// </summary>
        private async void BtnDevice_Click(object sender, EventArgs e)
        {
            try
            {
                FrmDeviceMain frm = new FrmDeviceMain(ContextGuid);

                await frm.ShowAsync(this);
                frm.Dispose();


                // Close must finish before open, so that a port held by an old listener is
                // released before a new listener takes it.
                await ClosePortsOfDevices();
                await OpenPortsForDevicesAsync();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Loads all devices and collects the distinct realtime ports of LKTeco devices that use
        /// TCP and realtime with a port above 100. For example, two such devices on 5005 and one on
        /// 80 give [5005]. Those listeners are stopped, then every dynamic Sybenix server is
        /// disconnected and removed.
        /// </summary>
        private async Task ClosePortsOfDevices(CancellationToken token = default)
        {
            try
            {
                var devices = await DeviceInfo.GetAllAsync(ContextGuid, token);

                var useTcpLkTeco = devices.Where(p => p.TypeDeviceManufacture == DeviceManufacture.LKTeco && p.TransferMode == TypeConnection.Tcp && p.UseRealTime && p.PortRealtime > 100).Select(p => p.PortRealtime).Distinct().ToList();

                EbioRealTimeProcess.Stop(useTcpLkTeco);

                // Removing entries while enumerating is allowed here because TryRemove comes from
                // ConcurrentDictionary, whose enumerator does not throw when the dictionary
                // changes.
                foreach (KeyValuePair<int, HttpServerDynamicSybenix> kp in _dicDynamicSybenix)
                {
                    kp.Value.Disconnect();
                    HttpServerDynamicSybenix http = null;
                    _dicDynamicSybenix.TryRemove(kp.Key, out http);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Opens company management maximized and disposes it when it closes.
        /// </summary>
        private async void BtnCompany_Click(object sender, EventArgs e)
        {
            try
            {
                FrmCompanyMain frm = new FrmCompanyMain(ContextGuid, _font);
                frm.WindowState = FormWindowState.Maximized;
                
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Opens holiday management and disposes it when it closes.
        /// </summary>
        private async void BtnHoliday_Click(object sender, EventArgs e)
        {
            try
            {
                FRMHolidayMain frm = new FRMHolidayMain(ContextGuid, _font);
            
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// The shift form opens only when the user's merged access level allows ShiftMain.
        /// Otherwise the user gets a translated access-denied error.
        /// </summary>
        private async void BtnShift_Click(object sender, EventArgs e)
        {
            try
            {
                if (UserAttendance.SelectedUser.AccessLevelMerg.Shift.ShiftMain)
                {
                    FrmShiftMain frm = new FrmShiftMain(ContextGuid, _font);
                    await frm.ShowAsync(this);
                    frm.Dispose();
                }
                else
                {
                    Utilities.MessageBoxShowError("[با توجه به سطح دسترسی نرم افزار، شما اجازه ندارید شیفت کاری ایجاد نمائید]", ContextGuid);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Opens the shared FrmFilter for the programmable-shift report type. The report-filter
        /// handlers below use the same constructor and differ only in the positional arguments and
        /// the report type passed.
        /// </summary>
        private async void BtnProgrammableShift_Click(object sender, EventArgs e)
        {
            try
            {
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, DateTime.Now, true, true, 0, false, -1, false, -2, false, -3, false, -4, false, -5, ReportFilterEnumType.ProgrammableShift, null);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
       
        /// <summary>
        /// Opens leave-type definitions and disposes the form when it closes.
        /// </summary>
        private async void BtnDefMorakhsi_Click(object sender, EventArgs e)
        {
            try
            {
                DefMorakhasiTypeMain frm = new DefMorakhasiTypeMain(ContextGuid, _font);
            
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Opens personnel selection and disposes the form when it closes.
        /// </summary>
        private async void BtnPersonel_Click(object sender, EventArgs e)
        {
            try
            {
                FrmSelectPersonel frmU = new FrmSelectPersonel(ContextGuid, _font);
                
                await frmU.ShowAsync(this);
                frmU.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
      

        /// <summary>
        /// Opens the account list, passing -1 as its third argument, and disposes it when it
        /// closes.
        /// </summary>
        private async void BtnListM_Click_1(object sender, EventArgs e)
        {
            try
            {
                FrmHesabList frm = new FrmHesabList(ContextGuid, _font, -1);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

       
        /// <summary>
        /// Opens FrmFilter for the contract type.
        /// </summary>
        private async void BtnGharardad_Click(object sender, EventArgs e)
        {
            try
            {
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, DateTime.Now, true, true, 0, true, (short)1, false, -2, false, -3, false, -4, false, -5, ReportFilterEnumType.Gharardad, null);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Opens the base-year salary list and disposes it when it closes.
        /// </summary>
        private async void BtnBaseYearsSalary_Click(object sender, EventArgs e)
        {
            try
            {
                FrmBaseYearsSalaryList frm = new FrmBaseYearsSalaryList(ContextGuid, _font);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Opens the package list. Unlike its neighbours, this handler writes failures to Serilog
        /// rather than WebErrorLog.
        /// </summary>
        private async void BtnDefinePackage_Click(object sender, EventArgs e)
        {
            try
            {
                FrmPackageList frm = new FrmPackageList(ContextGuid, _font);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens FrmFilter for the sport-club attendance type.
        /// </summary>
        private async void BtnAttendanceSport_Click(object sender, EventArgs e)
        {
            try
            {
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, DateTime.Now, true, true, 0, false, -1, true, 1, false, -1, false, -4, false, -5, ReportFilterEnumType.Attendance_Sport, null);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Opens FrmFilter for the attendance review report type.
        /// </summary>
        private async void RptTaradodFull_Click(object sender, EventArgs e)
        {
            try
            {
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, DateTime.Now, true, false, -2, false, -1, true, 1, true, 0, false, -4, false, -5, ReportFilterEnumType.AttendancReviewReport, null);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Opens FrmFilter for the one-day attendance report type.
        /// </summary>
        private async void BtnRptPersonsOneDay_Click(object sender, EventArgs e)
        {
            try
            {
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, DateTime.Now, true, false, -2, true, 1, false, 1, false, 0, true, 0, false, -5, ReportFilterEnumType.Attendance_OneDay, null);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Opens FrmFilter for the one-month attendance report type.
        /// </summary>
        private async void BtnRptPersonsOneMounth_Click(object sender, EventArgs e)
        {
            try
            {
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, DateTime.Now, true, true, 0, true, 1, false, -1, false, -3, false, -4, false, -5, ReportFilterEnumType.Attendance_OneMounth, null);
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

     


        /// <summary>
        /// Opens FrmFilter for the daily absence type. The arguments match the hourly handler
        /// below, and only the report type differs.
        /// </summary>
        private async void BtnMorakhasi_Click(object sender, EventArgs e)
        {
            try
            {
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, DateTime.Now, true, true, 0, true, 1, false, -1, false, -3, false, -4, true, 2, ReportFilterEnumType.AbsenceRoozane, null);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Opens FrmFilter for the hourly absence type.
        /// </summary>
        private async void BtnMorakhasiSaati_Click(object sender, EventArgs e)
        {
            try
            {
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, DateTime.Now, true, true, 0, true, 1, false, -1, false, -3, false, -4, true, 2, ReportFilterEnumType.AbsenceSaati, null);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        /// <summary>
        /// Opens the attendance-type list and disposes it when it closes.
        /// </summary>
        private async void BtnTypeTaradod_Click(object sender, EventArgs e)
        {
            try
            {
                FrmTypeTaradodList frm = new FrmTypeTaradodList(ContextGuid);
                
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }



        /// <summary>
        /// Opens FrmFilter for the general absence report type.
        /// </summary>
        private async void BtnRptMorakhasi_Click(object sender, EventArgs e)
        {
            try
            {
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, DateTime.Now, true, false, -1, false, -2, false, -3, false, -4, false, -5, false, -6, ReportFilterEnumType.Absence, null);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Opens FrmFilter for the insurance list type.
        /// </summary>
        private async void BtnListBimeh_Click(object sender, EventArgs e)
        {
            try
            {
                FrmFilter frm = new FrmFilter(ContextGuid, _setting, 0, DateTime.Now, true, false, -1, true, 2, false, -2, true, 1, false, -3, false, -5, ReportFilterEnumType.Bime, null);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

    }
}
