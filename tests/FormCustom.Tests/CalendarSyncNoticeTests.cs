/*
 * Shows real forms and pumps their message queue so timers and posted work run on the test thread.
 * One test checks that a picked calendar day survives the control's own refreshing. Another checks
 * that sync messages handed over before the window shows all reach its grid. A third checks that
 * the notice pop-up returns without error when its owner lookup fails.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BehComponents;
using FormCustom.Forms;
using FormCustom.Notification;
using FormCustom.SignalRConnection;
using PacketParser.Entities;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>The desktop calendar's day, the sync window's message list and the notice pop-up's lock.</summary>
    public class CalendarSyncNoticeTests
    {
        private static void Pump(int ms, Func<bool> done = null)
        {
            // Pump calls Application.DoEvents until ms milliseconds pass or done reports true;
            // with no done it always waits the full time.
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms && !(done?.Invoke() ?? false))
                Application.DoEvents();
        }

        [Fact]
        public void Calendar_KeepsTheDayTheUserPicked()
        {
            using (var host = new Form())
            {
                var uc = new UcCalendarDesktop();
                host.Controls.Add(uc);
                host.Show();
                var calendar = (MonthCalendarX)uc.Controls.Find("monthCalender", true)[0];
                var picked = DateTime.Now.Date.AddDays(-3);
                // Three days back, so the pick differs from today and a reset to today would show
                // in the check.
                calendar.SetSelectedDate(picked);
                // Waits 2.5 s so that any timer in the control has a chance to move the selection
                // before the check.
                Pump(2500);
                Assert.Equal(picked, calendar.GetSelectedDateInDateTime().Date);
            }
        }

        [Fact]
        public void SyncStatus_ShowsEveryMessageSentBeforeTheWindowOpens()
        {
            using (var frm = new frmMasterConnectionSyncStatus("sync-test"))
            {
                // The tasks are discarded, not awaited: both messages are handed over before Show,
                // and the grid must still end up with both.
                _ = frm.AddErrorAsync("خطای اول");
                _ = frm.AddInformationAsync("پیام دوم");
                frm.Show();
                var grid = (DataGridView)frm.Controls.Find("dgridRet", true)[0];
                // Stops as soon as both rows appear, or after 4 s at most.
                Pump(4000, () => grid.Rows.Count == 2);
                Assert.Equal(2, grid.Rows.Count);
            }
        }

        [Fact]
        public async Task Notice_WhoseOwnerLookupFails_ReturnsWithoutError()
        {
            // Built with null, so the owner lookup has nothing to go on; Record.ExceptionAsync
            // gives null only if DisplayAsync neither throws nor faults.
            var notice = new SimpleNotificationFactory(null);
            Assert.Null(await Record.ExceptionAsync(() => notice.DisplayAsync("t", "m", default(ReturnedState), CancellationToken.None)));
        }
    }
}
