/*
 * Rebuilds and restores the attendance database from two main-form buttons, and holds static state
 * shared by the form. Both handlers serialize through _semaphoreRestoreOrBazsazi, taking it with a
 * 1 ms wait so a second click is refused with a warning instead of queuing. Rebuilding runs
 * BazsaziDb under a fresh cancellation token, reports errors or success, then lists persons with
 * duplicate hardware codes. Restoring runs the database restore, stamps a new DbGuid on success,
 * logs the outcome, frees the semaphore and may chain straight into the rebuild handler. Both
 * reload the last-records grid when they finish.
 */
using static TimeAttendanceDAL.Database.Bazsazi;
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using FormCustom.BackUp;
using FormCustom.Cache;
using FormCustom.Froms.LkManage;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using TimeAttendanceDAL.Database;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendancePrint;
using static System.Boolean;
using static TimeAttendanceDAL.Utility.FarsiMessageBox.FMessageBox;
using PacketParser.Attendance.Entities;
using EntityCache.Business.Attendance;
using FormCustom;
using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI
{
    public partial class FrmMain : LkUiFactory
    {
        #region Windows Style Code

        /// <summary>
        /// Exposes the designer's component container so it can be read or replaced outside the
        /// designer code.
        /// </summary>
        public IContainer Components { get => components; set => components = value; }

        #endregion

        #region  Variables

        /// <summary>
        /// Initial and maximum count of 1 make this a single-slot lock: at most one holder at a
        /// time.
        /// </summary>
        static readonly SemaphoreSlim _semaphoreReceiveData = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Writes go to the Windows event log named TimeAttendance, and one instance is shared by
        /// every form instance because the field is static.
        /// </summary>
        static readonly EventLog systemLog = new EventLog("TimeAttendance");
        static readonly object _lock = new object();

        /// <summary>
        /// Keyed by an int id; concurrent dictionaries let several threads add or look up servers
        /// without an outer lock.
        /// </summary>
        static ConcurrentDictionary<int, SybenixServer> _dicSybenixServers = new ConcurrentDictionary<int, SybenixServer>();
        static ConcurrentDictionary<int, HttpServerDynamicSybenix> _dicDynamicSybenix = new ConcurrentDictionary<int, HttpServerDynamicSybenix>();

        static string LastEventLogMessage = "";
        #endregion

        #region Struct

        /// <summary>
        /// The two uint fields mirror the Win32 LASTINPUTINFO layout, where cbSize must hold the
        /// struct size before a call and dwTime receives the tick count of the last input.
        /// </summary>
        private struct Lastinputinfo
        {
            public uint cbSize;
            public uint dwTime;
        }

        #endregion

        #region Event

        private async void BtnBazsazi_Click(object sender, EventArgs e)
        {
            try
            {
                if (_semaphoreRestoreOrBazsazi == null)
                    _semaphoreRestoreOrBazsazi = new SemaphoreSlim(1, 1);

                // WaitAsync(1) waits at most one millisecond, so while a restore or another
                // rebuild holds the semaphore the result is false and the user gets a busy warning
                // rather than a blocked click.
                if (await _semaphoreRestoreOrBazsazi?.WaitAsync(1) == false)
                {
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Warning,
                        $"پردازشی دیگر روی دیتابیس در حال اجرا است . لطفا چند دقیقه دیگر اقدام به بازسازی اطلاعات نمائید");
                    return;
                }

                // Cancels the token from any earlier run before replacing it, so work still tied
                // to the old source stops and the panel and BazsaziDb share the new token.
                _tokenBazsazi?.Cancel();
                _tokenBazsazi = new CancellationTokenSource();
                var cancellToken = _tokenBazsazi.Token;
                EnablePanelBazsazi(cancellToken);
                var returnedInfo =
                    await BazsaziDb(ContextGuid, true,
                        cancellToken);
                if (returnedInfo.HasError)
                {
                    var show = new FrmShowErrorMessage(ContextGuid, returnedInfo);
                    await show.ShowAsync(this);
                }
                else
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Information,
                        $"[بازسازی اطلاعات با موفقیت انجام شد]");

                // Runs after the rebuild whether or not it reported errors. Each duplicate row
                // adds one error entry naming the code and the person's full name, which is blank
                // when the person lookup returns null. All entries are shown together in one
                // dialog.
                var dublicateHardwareCode = await HardwareCodeCus.GetDuplicateAsync(ContextGuid, cancellToken);
                if (dublicateHardwareCode != null && dublicateHardwareCode.Any())
                {
                    var returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
                    foreach (var hardwareCodeCusEntity in dublicateHardwareCode)
                    {
                        var personEntity = await Person.GetByPersonIdAsync(ContextGuid, hardwareCodeCusEntity.PersonId, cancellToken);
                        returnedSaveFuncInfo.AddError($"کد سخت افزاری تکراری:\r\n کد سخت افزاری: {hardwareCodeCusEntity.HardwareCode} \r\n نام شخص: {personEntity?.FullName} \r\n  نسبت به اصلاح آن اقدام نمائید ");
                    }

                    Utility.Show(returnedSaveFuncInfo, ContextGuid);
                    returnedSaveFuncInfo = null;
                }
                
                // Released only on the normal path; when an exception skips this line, the catch
                // block releases instead.
                _semaphoreRestoreOrBazsazi?.Release();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                // A CurrentCount of 0 means the slot is taken, so releasing here keeps the
                // semaphore from staying locked after a failure. With a count of 1, Release would
                // throw SemaphoreFullException, which the check avoids.
                if (_semaphoreRestoreOrBazsazi?.CurrentCount == 0) _semaphoreRestoreOrBazsazi?.Release();
            }
            finally
            {
                // Cancelling at the end signals anything still observing this run's token, such as
                // what EnablePanelBazsazi received, that the rebuild is over.
                _tokenBazsazi?.Cancel();
                ReloadDgridLastTaradods();
            }
        }

        private async void BtnRestore_Click(object sender, EventArgs e)
        {
            _tokenRestore?.Cancel();
            _tokenRestore = new CancellationTokenSource();
            var cancellToken = _tokenRestore.Token;
            try
            {
                // Without a SQL connection string, nothing runs except the grid reload in finally.
                if (ContextGuid.GetSqlConnectionString() != null)
                {
                    if (_semaphoreRestoreOrBazsazi == null)
                        _semaphoreRestoreOrBazsazi = new SemaphoreSlim(1, 1);

                    if (await _semaphoreRestoreOrBazsazi?.WaitAsync(1) == false)
                    {
                        Utility.MessageBoxShowByNotif(true, NotificationEnum.Warning,
                            $"پردازشی دیگر روی دیتابیس در حال اجرا است . لطفا چند دقیقه دیگر اقدام به بازگردانی اطلاعات نمائید");
                        return;
                    }

                    var waitRestoreMsg = "در حال بازگردانی اطلاعات";
                    var waitrpt = new Waiter(waitRestoreMsg, this);

                    {
                        var returnedInfo = await DataBase.ReStoreStartAsync(ContextGuid, this,
                            ContextGuid.GetSqlConnectionString(), ENSource.TimeAttendance);

                        waitrpt?.Dispose();
                        string message;
                        if (returnedInfo.HasError)
                        {
                            message = returnedInfo.ErrorMessage;
                            var show = new FrmShowErrorMessage(ContextGuid, returnedInfo, "[خطا در بازگردانی اطلاعات]");
                            await show.ShowAsync(this);
                        }
                        else
                        {
                            message =
                                $"[بازگردانی اطلاعات انجام شد، در تاریخ]  : {Calendar.MiladiToCalture(DateTime.Now)}";
                            Utility.MessageBoxShowByNotif(true, NotificationEnum.Information,
                                $"[بازگردانی اطلاعات با موفقیت انجام شد.]");

                            // A fresh DbGuid is written only after a successful restore, giving
                            // the restored database a new identity value.
                            await SettingAttendance.SetValueAsync(ContextGuid, "DbGuid", Guid.NewGuid().ToString(), 0);
                        }

                        // The logged message is the error text on failure, or on success the line
                        // carrying the current date converted by Calendar.MiladiToCalture.
                        var result = await LogUsers.RegisterNewLogAsync(ContextGuid, message,
                            "SoftwareSetting.Backup");
                        // Released before the rebuild prompt because BtnBazsazi_Click takes the
                        // same semaphore with a 1 ms wait and would otherwise refuse to start.
                        _semaphoreRestoreOrBazsazi?.Release();
                        // The rebuild question is asked only when the log entry was registered,
                        // and answering Yes calls the rebuild handler directly with the same
                        // sender and event arguments.
                        if (result) if (FMessageBox.Show(Utilities.GetTranslate("[قبل از هر اقدامی بازسازی اطلاعات الزامی است. آیا اکنون بازسازی شود؟]"), Utilities.GetTranslate("[هشدار]"), FMessageBoxButtons.YesNo, FMessageBoxIcon.Question, FMessageBoxDefaultButton.Button1) == DialogResult.Yes) BtnBazsazi_Click(sender, e);
                    }
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                if (_semaphoreRestoreOrBazsazi?.CurrentCount == 0) _semaphoreRestoreOrBazsazi?.Release();
            }
            finally
            {
                ReloadDgridLastTaradods();
            }
        }

        #endregion

    }
}
