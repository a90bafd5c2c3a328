/*
 * Checks the local clock against the server's time and, when they differ by more than five
 * minutes, sets the Windows system time from the server. CheckSync reads the stored sync status
 * from the registry, saves it together with the manual flag in static fields, and starts
 * UpdateTimeAsync without awaiting it. UpdateTimeAsync reads those fields to decide whether to
 * also show FrmUpdateDateTime on its own thread. Results are reported with message boxes, and
 * failures are logged rather than thrown.
 */
using PacketParser.Assistance;
using PacketParser.Entities;
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Internet_UpdateOrgin.Classes
{
    public class SyncDatetime
    {
        /// <summary>
        /// Win32 call that sets the clock from a UTC SYSTEMTIME; it returns false on failure, for
        /// example when the process lacks the right to change the time.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool SetSystemTime([In] ref SYSTEMTIME st);

        /// <summary>
        /// Set by CheckSync before UpdateTimeAsync starts; these fields are shared, so a second
        /// CheckSync overwrites them for any run still in progress.
        /// </summary>
        static bool isManualRun = false;
        static UpdateDateTimeStatus updateDateTimeStatus;
        public static void CheckSync(bool isManual)
        {
            isManualRun = isManual;
            updateDateTimeStatus = Utilities.GetValue("HKEY_CURRENT_USER\\Software\\Telvebex", "NextUdateStatus");
            // None, which GetValue also returns when the value is missing or unreadable, syncs
            // just like Always. JustThisTime syncs only after the stored NextUdateDateTime has
            // passed, and any other status does nothing.
            if (updateDateTimeStatus == UpdateDateTimeStatus.None || updateDateTimeStatus == UpdateDateTimeStatus.Always)
            {
                _ = UpdateTimeAsync();
                return;
            }

            if (updateDateTimeStatus == UpdateDateTimeStatus.JustThisTime)
            {
                var date = Utilities.GetDate("HKEY_CURRENT_USER\\Software\\Telvebex", "NextUdateDateTime");
                if (date < DateTime.Now)
                {
                    _ = UpdateTimeAsync();
                    return;
                }
            }

            return;
        }

        /// <summary>
        /// Shows the dialog on a new foreground thread, so the caller is not blocked and the
        /// process stays alive until the dialog closes.
        /// </summary>
        public static void ShowForm()
        {
            Thread thread = new Thread(() =>
            {
                new FrmUpdateDateTime().ShowDialog();
                return;
            });
            thread.IsBackground = false;
            thread.Start();
        }
        private static async Task UpdateTimeAsync()
        {
            int line = 0;
            try
            {
                line = 1;
                // No sync is attempted from March 15 to 20, or from September 16 to the end of
                // that month, by local date.
                if (
                    (DateTime.Now.Month == 3 && DateTime.Now.Day >= 15 && DateTime.Now.Day < 21) ||
                     ((DateTime.Now.Month == 9 && DateTime.Now.Day >= 16)))
                    return;

                line = 5;
                await Logger.LoggerInstance.SaveLog("SystemDateTime:" + DateTime.Now.ToLongDateString());
                await Logger.LoggerInstance.SaveLog($"SystemDateTimeUTC:{DateTime.Now.ToUniversalTime()}");
                line = 6;
                var ret = await PacketParser.Utilities.GetFromApi<DateTime>(PacketParser.HttpHelpers.ApiUrl + "Department/File/GetServerDateTime");
                // A failed server call ends the sync silently.
                if (ret.ResponseStatus != EnWebResult.OK) return;

                var serverDateTime = ret.Data;
                await Logger.LoggerInstance.SaveLog("ServerDateTime:" + serverDateTime.ToLongDateString());
                await Logger.LoggerInstance.SaveLog($"ServerDateTimeUTC:{serverDateTime.ToUniversalTime()}");
                var timeZone = TimeZoneInfo.Local.StandardName;
                await Logger.LoggerInstance.SaveLog("TimeZone:" + timeZone);
                line = 7;
                // Both sides are compared in UTC: a server time of 10:00 and a local time of 10:07
                // give 7 minutes, which exceeds the 5-minute limit.
                var diff = Math.Abs((serverDateTime.ToUniversalTime() - DateTime.UtcNow).TotalMinutes);
                await Logger.LoggerInstance.SaveLog($"Time Diff:{diff}");
                line = 8;
                if (diff > 5)
                {
                    line = 9;
                    // The dialog is shown for manual runs and for automatic runs whose status is
                    // not Always; the clock is set in either case.
                    if (isManualRun || updateDateTimeStatus != UpdateDateTimeStatus.Always)
                    {
                        ShowForm();
                    }
                    line = 12;
                    // SetSystemTime takes UTC, hence the conversion; milliseconds stay zero.
                    var date = serverDateTime.ToUniversalTime();
                    line = 13;
                    var systime = new SYSTEMTIME();
                    line = 14;
                    systime.wYear = (short)date.Year; // must be short
                    systime.wDayOfWeek = (short)date.DayOfWeek; // must be short
                    systime.wMonth = (short)date.Month; // must be short
                    systime.wDay = (short)date.Day; // must be short
                    systime.wHour = (short)date.Hour; // must be short
                    line = 20;
                    systime.wMinute = (short)date.Minute; // must be short
                    systime.wSecond = (short)date.Second; // must be short
                    line = 25;
                    // The outcome is shown in a right-aligned message box, which holds this method
                    // until the user dismisses it.
                    if (SetSystemTime(ref systime))
                    {
                        line = 26;
                        _ = MessageBox.Show("تاریخ سیستم شما با ساعت سرور آرمان داده تنظیم شد",
                            "پیام", MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        line = 27;
                    }
                    else
                    {
                        line = 28;
                        _ = MessageBox.Show("ساعت سیستم شما به درستی تنظیم نشده است.",
                            "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error, 
                                    MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                        line = 29;
                    }
                    line = 30;
                }
            }
            catch (WebException)
            {
            }
            catch (Exception ex)
            {
                // Network errors are swallowed by the catch above; everything else is logged with
                // the last step reached.
                _ = WebErrorLog.ErrorLogInstance.StartLog(ex, $"origin//Line:{line}");
            }
        }
    }
}
