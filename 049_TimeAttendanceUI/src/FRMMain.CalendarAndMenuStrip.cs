/*
 * Event handlers and helpers for the main attendance form: the calendar and its holiday text,
 * context-menu switches that save the current user's view settings, the menu strip and ribbon
 * buttons that open report, SMS, department and club windows, the language switch, and disposal.
 * Holiday loading goes through one shared cancellation source, _tokenHoliday. The calendar switch
 * and the refresh timer each cancel the previous load before starting a new one, and Dispose
 * cancels whatever load is still running. The file also writes login and logout rows to the
 * UserLoginStatus table and can turn Windows error-log notifications on or off.
 */
#region

using TimeAttendanceUI.AttPersonLeave;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using EntityCache;
using EntityCache.Business.Attendance;
using FormCustom.Cache;
using FormCustom.Froms.LkManage;
using JALLEDEX;
using Microsoft.AspNetCore.SignalR.Client;
using WeltaTix;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Department;
using PayamakUi;
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.Versioning;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendance.ValidatorAttribute;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;
using TimeAttendancePrint;
using TimeAttendanceUI.EbioRealTime;
using TimeAttendanceUI.Forms.Reports;
using TimeAttendanceUI.ObsalorRealTime;
using TimeAttendanceUI.Sms;
using Serilog;
using Serilog.Events;
using System.Xml.Linq;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using System.Data.Common;
using System.Web;
using JallaLio;
using Microsoft.AspNetCore.Http;
using TimeAttendanceDAL.Dal.Other;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Taradod;
using FormCustom.Cache;
using FormCustom.Froms.LkManage;
using System.Threading.Tasks.Dataflow;
using DevComponents.Editors;
using PacketParser.Assistance.MultiLingual;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL;
using VersionManagment = TimeAttendanceDAL.Utility.VersionManagment;

#endregion

namespace TimeAttendanceUI
{
    public partial class FrmMain : LkUiFactory
    {
        /// <summary>
        ///  آمار خروج های تجمعی تاخیر و تعجیل
        /// </summary>
        private async void BtnTajmiVacations_Click(object sender, EventArgs e)
        {
            try
            {

                // Opens the shared filter form set up for the TajmiiReport type. The arguments are
                // positional, so their order must match the FrmFilter constructor exactly. The
                // form is disposed only after ShowAsync completes, which means it is not released
                // while the window is still open.
                var frm = new Forms.Reports.FrmFilter(ContextGuid, _setting, 0
                    , DateTime.Now
                    , true
                    , true
                    , 0
                    , true
                    , 1
                    , false
                    , -2
                    , false
                    , -3
                    , false
                    , -4
                    , false
                    , -5
                    , ReportFilterEnumType.TajmiiReport);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }


        }

        /// <summary>
        /// Flips the interface language between English and Farsi, then throws this form away and
        /// builds a new FrmMain so every control is created again with the new texts.
        /// </summary>
        private async void LanguageLable_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                changedLanguage = true;
                // After setting the language, each branch reads it back with GetLanguage and
                // chooses the text resource from that value, not from the value it just set.
                switch (Utility.GetLanguage())
                {
                    case LanguageTypes.English:
                        Utility.SetLanguage(LanguageTypes.Farsi);
                        var currentLanguage = Utility.GetLanguage();
                        if (currentLanguage == LanguageTypes.Farsi)
                            LanguageAndCalendar.Instance.ChangeLanguage(currentLanguage,
                                WeltaTix.TextResourceManagement.TextLanguageFarsiTimeAttendance);
                        else
                            LanguageAndCalendar.Instance.ChangeLanguage(currentLanguage,
                                WeltaTix.TextResourceManagement.TextLanguageArabicTimeAttendance);
                        break;
                    case LanguageTypes.Farsi:
                        Utility.SetLanguage(LanguageTypes.English);

                        var selectedLanguage = Utility.GetLanguage();
                        if (selectedLanguage != LanguageTypes.Farsi)
                            LanguageAndCalendar.Instance.ChangeLanguage(selectedLanguage,
                                WeltaTix.TextResourceManagement.TextLanguageFarsiTimeAttendance);
                        else
                            LanguageAndCalendar.Instance.ChangeLanguage(selectedLanguage,
                                WeltaTix.TextResourceManagement.TextLanguageArabicTimeAttendance);

                        break;
                    // For these languages the switch changes nothing, yet the method still goes on
                    // to rebuild the form below.
                    case LanguageTypes.Arbic:
                    case LanguageTypes.Turkish:
                    case LanguageTypes.Kurdish:
                    case LanguageTypes.Russian:
                        break;
                    default:
                        // An unknown enum value throws here, but the catch only logs it, so the
                        // form is still rebuilt.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            // This flag is set before Dispose, presumably so that closing the old form does not
            // ask the backup question again. The new FrmMain is created with false as its second
            // argument.
            _questionBackupAsked = true;
            Dispose();
            var f = new FrmMain(ContextGuid, false);
            f.Show();
        }

        /// <summary>
        /// The event arguments are not used. The date is read again from the calendar control and
        /// turned into a DateTime before the holiday lookup.
        /// </summary>
        private async void MonthCalendarX1_SelectedDateChanged(DateTime selectedDateTime, BehComponents.PersianDateTime selectedPersianDateTime)
        {
            try
            {
                DateTime date = monthCalendarX1.GetSelectedDateInDateTime();
                var todayHoliday = await Holiday.GetAsync(ContextGuid, date);
                TbxMonasebat.Text = todayHoliday.Monasebat;
                // The occasion box shows only when the holiday text has something other than
                // whitespace, so days with no occasion hide it.
                TbxMonasebat.Visible = TbxMonasebat.Text.Trim().Length > 0;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// On load the holiday for today is fetched. Unlike a date change, the box is also hidden
        /// whenever the calendar itself is hidden.
        /// </summary>
        private async void MonthCalendarX1_Load(object sender, EventArgs e)
        {
            try
            {
                var todayHoliday = await Holiday.GetAsync(ContextGuid, DateTime.Today);
                TbxMonasebat.Text = todayHoliday.Monasebat;
                TbxMonasebat.Visible = monthCalendarX1.Visible && TbxMonasebat.Text.Trim().Length > 0;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Saves the grid-visibility choice into the selected user's settings before reloading the
        /// grid. If saving throws, the reload is skipped and the error is only logged.
        /// </summary>
        private async void cmsShowLastTaradod_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var setting = UserAttendance.SelectedUser.UserSetting;

                setting.viewGridLastTaradods = cmsShowLastTaradod.Checked;
                await UserAttendance.SelectedUser.SaveAsync();

                this.ReloadDgridLastTaradods();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Works the same way as the last-records switch, but for the device report grid.
        /// </summary>
        private async void cmsShowReportDevice_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var setting = UserAttendance.SelectedUser.UserSetting;

                setting.viewGridReportDevices = cmsShowReportDevice.Checked;
                await UserAttendance.SelectedUser.SaveAsync();

                this.ReloadDgridReportDevices();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Saves the calendar-visibility setting and then reloads the holidays under a new token.
        /// </summary>
        private async void cmsViewCalendar_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var setting = UserAttendance.SelectedUser.UserSetting;
                setting.ViewCalendar = cmsViewCalendar.Checked;
                await UserAttendance.SelectedUser.SaveAsync();
                
                // Cancels any holiday load still running, so an older load cannot finish after
                // this one. The old source is replaced here without being disposed.
                _tokenHoliday?.Cancel();
                _tokenHoliday = new CancellationTokenSource();
                var token = _tokenHoliday.Token;
                await LoadHolidayForCalendarAsync(token);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }




        #region ارتباط با نرم افزار کلاب

        /// <summary>
        /// Opens the club window centered over this form and disposes it once ShowAsync returns.
        /// </summary>
        private async void BtnClub_Click(object sender, EventArgs e)
        {
            try
            {
                var form = new Forms.Club.FrmClubMain(ContextGuid, _font)
                { StartPosition = FormStartPosition.CenterParent };
                await form.ShowAsync(this);
                form.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }



        /// <summary>
        /// Passes the click straight to StartSportClub with the same sender and arguments.
        /// </summary>
        private void BtnReloadEnrollData_Click(object sender, EventArgs e)
        {
            try
            {

                StartSportClub(sender, e);

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void ribbonControl1_Click(object sender, EventArgs e)
        {

        }

        private void ribbonTabItemSportClub_Click(object sender, EventArgs e)
        {

        }

        private void ribbonTabItemSportClub_DoubleClick(object sender, EventArgs e)
        {

        }

        private void ribbonTabItemSportClub_ExpandChange(object sender, EventArgs e)
        {


        }
        #endregion
        #region UI Events

        /// <summary>
        /// Makes disposal idempotent. _isDisposed is set first, so a second or re-entrant call
        /// returns at once. Each token source is cancelled, disposed and then set to null, which
        /// stops background loops that still hold its token.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;

                _sendPersonToApiTokenSource?.Cancel();
                _sendPersonToApiTokenSource?.Dispose();
                _sendPersonToApiTokenSource = null;

                _checkPersonChangesToken?.Cancel();
                _checkPersonChangesToken?.Dispose();
                _checkPersonChangesToken = null;


                _tokenSource?.Cancel();
                _tokenSource?.Dispose();
                _tokenSource = null;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                _tokenReceiveTaradod?.Cancel();
                _tokenReceiveTaradod?.Dispose();
                _tokenReceiveTaradod = null;

                _tokenPersonLeave?.Cancel();
                _tokenPersonLeave?.Dispose();
                _tokenPersonLeave = null;

                _tokenOpenPort?.Cancel();
                _tokenOpenPort?.Dispose();
                _tokenOpenPort = null;

                _tokenGetLastTaradods?.Cancel();
                _tokenGetLastTaradods?.Dispose();
                _tokenGetLastTaradods = null;

                _tokenReportDevices?.Cancel();
                _tokenReportDevices?.Dispose();
                _tokenReportDevices = null;

                // Releases the realtime and record-processing objects tied to this form.
                AttendanceRecord.Dispose();
                SybenixRealTimeProcess.Dispose();
                EbioRealTimeProcess.Dispose();

                _tokenBazsazi?.Cancel();
                _tokenBazsazi?.Dispose();
                _tokenBazsazi = null;

                _tokenNotifyMe?.Cancel();
                _tokenNotifyMe?.Dispose();
                _tokenNotifyMe = null;

                _tokenHoliday?.Cancel();
                _tokenHoliday?.Dispose();
                _tokenHoliday = null;

                // Removes this form from the static event publisher and the cached web-service
                // event. Without this, those long-lived objects would keep the disposed form alive
                // and keep calling it.
                TimeAttendanceDAL.Dal.Taradod.LogOnPersonel.InstanceForEvents.OnStatusErorTaradod -= ShowEventMessage;
                EntityCache.ClsCache.GetCache(ContextGuid).WebService.PersonLeave.OnLeaveAccepted -= PersonLeave_OnLeaveAcceptedAsync;
                Components?.Dispose();

                // Any exception above is logged and not rethrown. If an earlier step throws,
                // base.Dispose is skipped.
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        #endregion

        #region cms events

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            // Reuses the click handler of the Open Program menu item, so double-clicking the tray
            // icon and choosing that menu item take the same path.
            CMSOpenProgram.PerformClick();
        }
        #endregion

        #region Menu Strip

        private async void BtnRequestVacation_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmRequestedVacation(ContextGuid);
                await frm.ShowAsync(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        /// <summary>
        /// Retries the cache setup while the buffered login result is not Success. It waits 60000
        /// ms (one minute) and then initializes again with the remote connection type. When login
        /// has succeeded, each tick does nothing.
        /// </summary>
        private async void TimerStartPayamak_Tick(object sender, EventArgs e)
        {
            try
            {

                if (EntityCache.ClsCache.GetCache(ContextGuid).BufferLoginState.Status != EnLoginResult.Success)
                {
                    await Task.Delay(60000);
                    await EntityCacheConfig.InitAsync(ContextGuid, PacketParser.Extensions.GetSqlConnectionString(ContextGuid), SystemInfoClass.SystemInfo(), VersionManagment.Version, EnConnectionType.Remote, false);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        #endregion
        private async void btnDepartment_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new TimeAttendanceUI.Departments.frmDepartmentList(ContextGuid, false);
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Stops the timer while the load is awaited so ticks cannot overlap. It then sets the
        /// interval to 30000 ms, so every tick after the first comes 30 seconds after the previous
        /// load ends.
        /// </summary>
        private async void timerRefreshCalendar_Tick(object sender, EventArgs e)
        {
            try
            {
                timerRefreshCalendar.Stop();
                timerRefreshCalendar.Interval = 30000;
                _tokenHoliday?.Cancel();
                _tokenHoliday = new CancellationTokenSource();
                var token = _tokenHoliday.Token;
                await LoadHolidayForCalendarAsync(token);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Restarting in finally keeps the refresh cycle alive even when the load throws or
                // is cancelled.
                timerRefreshCalendar.Start();
            }
        }

        private void DgridLastTaradods_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A RowIndex of -1 means the header row was double-clicked, so nothing opens.
            if (e == null || e.RowIndex < 0) return;
            try
            {
                if (DgridLastTaradods.RowCount <= 0 || DgridLastTaradods.Columns.Count <= 0)
                {
                    return;
                }

                // int.Parse throws if the person cell is empty or not a number. The catch below
                // then logs the error and no report opens.
                int personId = int.Parse(DgridLastTaradods.Rows[e.RowIndex].Cells[DgPersonId.Index].Value.ToString());
                if (personId <= 0)
                {
                    return;
                }

                var dateCalture = DgridLastTaradods.Rows[e.RowIndex].Cells[DgDateCalture.Index].Value?.ToString();
                // The report covers the whole Persian month of the clicked record. The first 8
                // characters keep the year and month, and "01" is added. For example, "1402/05/17"
                // becomes "1402/05/01", which is converted to a Gregorian start date, while
                // EndDayOfPersianMonth gives the last day.
                DateTime dtEnd = Calendar.EndDayOfPersianMonth(dateCalture).Date;
                DateTime dt = Calendar.ShamsiToMiladi(dateCalture.Substring(0, 8) + "01").Date;

                // The report is modal, so the grid is reloaded only after the user closes it.
                var f = new FrmRptTaradodFull(ContextGuid, _font, dt, dtEnd, personId);
                f.ShowDialog(this);
                f.Dispose();

                ReloadDgridLastTaradods();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnSmsCalendar_Click(object sender, EventArgs e)
        {
            try
            {
                // A new instance is created only so its Name can be compared. If a form with that
                // name is already open, it is brought forward and the new instance is never shown.
                var frmCalendar = new FrmSmsCalendarList(ContextGuid, Font);
                if (BringToFront(frmCalendar)) return;
                await frmCalendar.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Searches the application's open forms for one whose Name equals the given form's Name.
        /// If found, it restores that form from minimized, brings it to the front and returns true.
        /// It returns false when there is no match or the search throws.
        /// </summary>
        private bool BringToFront(Form openedForm)
        {
            try
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Name == openedForm.Name)
                    {
                        if (f.WindowState == FormWindowState.Minimized)
                        {
                            f.WindowState = FormWindowState.Normal;
                        }
                        f.BringToFront();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return false;
        }

        private async void BtnSendedSms_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmSmsSentList(ContextGuid, Font);
                if (BringToFront(frm)) return;
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnNotSend_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new FrmSmsNotSentList(ContextGuid, Font);
                if (BringToFront(frm)) return;
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Adds one login row with the local time and the status "Active". The values go in as SQL
        /// parameters. Any database error is logged and swallowed, so callers never see it.
        /// </summary>
        public void LogUserLogin(string username)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(ContextGuid)))
                {
                    conn.Open();
                    string query = "INSERT INTO UserLoginStatus (Username, LoginTime, Status) VALUES (@username, @loginTime, @status)";

                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        cmd.Parameters.AddWithValue("@username", username);
                        cmd.Parameters.AddWithValue("@loginTime", DateTime.Now);
                        cmd.Parameters.AddWithValue("@status", "Active");

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

        }
        public void LogUserLogout(string userName)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(ContextGuid)))
                {

                    conn.Open();
                    // Closes the newest login row for this user, meaning the one with the highest
                    // UserID, by setting its logout time and the status "Inactive". If no row
                    // exists for that user, nothing changes.
                    string query = @"UPDATE UserLoginStatus SET LogoutTime = @logoutTime, Status = @status WHERE UserID in ( select top (1) userId from UserLoginStatus  where Username = @Username  order by userid desc)";


                    using (SqlCommand cmd = new SqlCommand(query, conn))
                    {
                        cmd.Parameters.AddWithValue("@logoutTime", DateTime.Now);
                        cmd.Parameters.AddWithValue("@status", "Inactive");
                        cmd.Parameters.AddWithValue("@Username", userName);
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // UseShellExecute must be true so the address opens in the default browser;
                // otherwise the address would be run as a program. Failures are only logged.
                Process.Start(new ProcessStartInfo(@"https://attendance-vendor.example/attendance-software/") { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs for every entry written to the watched system log. Only Error entries are used, and
        /// an entry whose trimmed message equals the previous one is skipped, so repeated errors
        /// raise one notification.
        /// </summary>
        private static void OnEntryWritten(object sender, EntryWrittenEventArgs e)
        {
            if (e.Entry.EntryType == EventLogEntryType.Error)
                if (LastEventLogMessage.Trim() != e.Entry.Message.Trim())
                {
                    LastEventLogMessage = e.Entry.Message.Trim();
                    // The notification is sent on a worker task so the event-log callback returns
                    // without waiting for it.
                    Task.Run(() =>
                    {
                        Utility.MessageBoxShowByNotif(showPopUp: true, notificationEnum: NotificationEnum.Error, e.Entry.Message, $"{e.Entry.Source}  {e.Entry.TimeGenerated}", 10);
                    });
                }
        }

        /// <summary>
        /// EnableRaisingEvents is the switch state, and the button image follows it. The handler is
        /// removed when turning off and added when turning on, so it is never attached twice.
        /// </summary>
        private void BtnShowEventLog_Click(object sender, EventArgs e)
        {
            if (systemLog.EnableRaisingEvents)
            {
                systemLog.EnableRaisingEvents = false;
                BtnShowEventLog.Image = Properties.Resources.AuditIconDisable;
                systemLog.EntryWritten -= OnEntryWritten;
                Utility.MessageBoxShowByNotif(showPopUp: true, notificationEnum: NotificationEnum.Information, "نمایش رخدادهای خطای ویندوز غیر فعال شد", "Windows eventLog", 3);
            }
            else
            {
                BtnShowEventLog.Image = Properties.Resources.AuditIcon2;
                systemLog.EnableRaisingEvents = true;
                systemLog.EntryWritten += OnEntryWritten;
                Utility.MessageBoxShowByNotif(showPopUp: true, notificationEnum: NotificationEnum.Information, "نمایش رخدادهای خطای ویندوز فعال شد", "Windows eventLog", 3);
            }
        }

        private void BtnUserAccessGroup_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the user access group list as a modal dialog and disposes it after the
                // dialog closes.
                var frm = new Forms.User.FrmUserAccessGroupList(ContextGuid);
                frm.ShowDialog(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }
    }
}
