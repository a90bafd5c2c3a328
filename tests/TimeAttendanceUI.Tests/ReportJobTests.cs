/*
 * Drives the report windows and dialogs on the test thread, finding controls by name with the
 * statically imported Windows helpers and waiting on conditions through Pump. Where no public path
 * exists, protected handlers such as OnKeyDown, OnCellMouseDown and OnOpened are raised by
 * reflection. Tests that depend on a user's rights swap the static UserAttendance.SelectedUser for
 * a fresh user, set the needed access flags, and restore the previous user in a finally block,
 * since that property is shared across tests. Modal windows that would block a click are caught by
 * a 50 ms WinForms timer that scans Application.OpenForms, records what appeared and closes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FormCustom.CurrencyTextBox;
using TimeAttendanceDAL.Dal.Reports;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceUI.Forms.Reports;
using TimeAttendanceUI.ReportProducer.UC;
using Xunit;
using static TimeAttendanceUI.Tests.Windows;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The report jobs that run without SQL Server: the report producer's filter and its date input, the main window's
    /// report filter opening the report of its kind, the reports' right to open, the person's report's right-click, the
    /// day's report's menu, the hand-typed time's minutes, the daily leave's check before its save and the print window's paper. What the
    /// reports then read, and what the windows save, goes through SQL Server.
    /// </summary>
    public class ReportJobTests
    {
        /// <summary>
        /// A fresh GUID for the class, passed as the context to every window and entity these tests
        /// make.
        /// </summary>
        private static readonly string Ctx = Guid.NewGuid().ToString();

        [Fact]
        public void TheReportProducersFilterJumpsToTheMonthOfAnFKeyAndHandsTheMonthAndAllPersonsToTheReport()
        {
            // personID 5 and ListID holding 9 are set beforehand so the asserts can show that the
            // filter overwrote them.
            var rpt = new RPTGen(Ctx) { ID = 4, Title = "گزارش", personID = 5, ListID = new List<int> { 9 } };
            // The detail rows name a date input and a person input, and the test later finds the
            // person input by that same name.
            rpt.SetLstRPTGenDet(new List<RPTGenDet> { new() { ParameterName = "ucDate1" }, new() { ParameterName = "ucPerson1" } });
            using var frm = new TimeAttendanceUI.ReportProducer.FrmFilter(Ctx, rpt, SystemFonts.DefaultFont);
            frm.Show();
            // Waiting for the person input to become visible ensures the filter has finished
            // building its inputs before the key is sent.
            Pump(() => frm.Controls.Find("ucPerson1", true).Single().Visible);
            var persian = new PersianCalendar();
            // Not the current month, whose range ends today.
            var month = persian.GetMonth(DateTime.Now) == 3 ? 4 : 3;

            // OnKeyDown is protected, so it is invoked by reflection; the F keys have consecutive
            // values, so Keys.F1 + month - 1 gives F3 for month 3 and F4 for month 4.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(frm, new object[] { new KeyEventArgs(Keys.F1 + month - 1) });
            // BtnDesign copies the filter's values into rpt, so the asserts read rpt only after
            // this click.
            Find<DevComponents.DotNetBar.ButtonX>(frm, "BtnDesign").PerformClick();

            // Example: if today falls in Persian month 3, month is 4, and start is midnight on day
            // 1 of month 4 of the current Persian year.
            var start = persian.ToDateTime(persian.GetYear(DateTime.Now), month, 1, 0, 0, 0, 0);
            Assert.Equal(start, rpt.DateM1);
            // The first six Persian months have 31 days.
            Assert.Equal(start.AddDays(31).AddSeconds(-1), rpt.DateM2);
            // With the person input left empty, personID 5 becomes 0 and the 9 is cleared from
            // ListID, which hands the report all persons.
            Assert.Equal(0, rpt.personID);
            Assert.Empty(rpt.ListID);
        }

        [Fact]
        public void TheDateInputGivesTheRangeOfItsChoiceAndEnablesOnlyThatChoicesBox()
        {
            using var form = new Form();
            var input = new UCDate();
            form.Controls.Add(input);
            form.Show();
            var today = DateTime.Today;
            // TXTInDate is the single-day box, and only the InDate choice enables it.
            var day = Find<DateBoxFa>(input, "TXTInDate");

            Find<RadioButton>(input, "RBToday").Checked = true;
            // The Today choice runs from midnight to one second before the next midnight, which is
            // 23:59:59 of the same day.
            Assert.Equal((UCDate.FilterType.Today, today, today.AddDays(1).AddSeconds(-1)), (input.SelectionType, input.DateM1, input.DateM2));
            // Under Today, neither the day box nor the between-dates panel is enabled.
            Assert.False(day.Enabled || Find<Panel>(input, "PanelDateBetween").Enabled);

            Find<RadioButton>(input, "RBInDate").Checked = true;
            // Setting 9:30 on the box still yields a whole day: DateM1 drops the time, and DateM2
            // is 23:59:59 on 10 May 2024.
            day.MiladiDate = new DateTime(2024, 5, 10, 9, 30, 0);
            Assert.Equal((UCDate.FilterType.InDate, new DateTime(2024, 5, 10), new DateTime(2024, 5, 10, 23, 59, 59)),
                (input.SelectionType, input.DateM1, input.DateM2));
            Assert.True(day.Enabled);

            // The All choice gives a range wide enough to reach more than nine years before and
            // after today.
            Find<RadioButton>(input, "RBAllGardesh").Checked = true;
            Assert.Equal(UCDate.FilterType.All, input.SelectionType);
            Assert.True(input.DateM1 < today.AddYears(-9) && input.DateM2 > today.AddYears(9));
        }

        /// <summary>Shows the window and tells whether it stayed open once its Load ran.</summary>
        private static bool Opens(Form window)
        {
            try
            {
                window.Show();
                // DoEvents lets Load run and close the window when the right is missing, before
                // Visible is read.
                Application.DoEvents();
                return window.Visible;
            }
            catch (ObjectDisposedException)
            {
                // Mono's Show goes on to show a window that its Load closed, and finds it disposed.
                return false;
            }
            finally
            {
                // The window is disposed whether it opened, closed itself or threw, so each call
                // leaves no window of its own behind.
                window.Dispose();
            }
        }

        [Fact]
        public void AReportWindowOpensOnlyForAUserWithItsRight()
        {
            var user = UserAttendance.SelectedUser;
            UserAttendance.SelectedUser = new UserAttendance(Ctx);
            var taradod = UserAttendance.SelectedUser.AccessLevelMerg.Taradod;
            try
            {
                foreach (var right in new[] { false, true })
                {
                    // All three report rights are set together, first false and then true, so each
                    // window is checked both refusing to open and opening under the same user.
                    taradod.TaradodReportAmarPersonnel = taradod.TaradodReportTaradodPersonnelOnADay = taradod.TaradodReportTaradodPersonnel = right;
                    // Each report gets an empty person list and a 30-day or one-day range; only
                    // whether it stays open is read.
                    Assert.Equal(right, Opens(new FrmRptManage(Ctx, SystemFonts.DefaultFont, new List<int>(), DateTime.Today.AddDays(-30), DateTime.Today)));
                    Assert.Equal(right, Opens(new FrmRptTaradodFullAll(Ctx, SystemFonts.DefaultFont, new List<int>(), DateTime.Today)));
                    Assert.Equal(right, Opens(new FrmRptTaradodFull(Ctx, SystemFonts.DefaultFont, DateTime.Today.AddDays(-30), DateTime.Today, 0)));
                }
            }
            finally { UserAttendance.SelectedUser = user; }
        }

        [Fact]
        public void ManualTimesMinutesFollowTheTimesPickedAndAnEndBeforeTheStartKeepsThem()
        {
            // The window opens on an EzaferKar entry from 17:00 to 18:00 on 2 March 2024, with a
            // description, for an empty person.
            using var frm = new FrmATT_TaradodDet(Ctx, EN_TypeAtt.EzaferKar, new TimeAttendanceDAL.Dal.DALNENORPerson.Person(Ctx),
                new DateTime(2024, 3, 2, 17, 0, 0), new DateTime(2024, 3, 2, 18, 0, 0), "پروژه");
            frm.Show();
            // Waiting for the description confirms that the load has copied the constructor's
            // values into the controls before the end time is changed.
            Pump(() => Find<TextBox>(frm, "TxtDesc").Text == "پروژه");
            var minutes = Find<NumericUpDown>(frm, "NumMinutes");

            Find<DateTimePicker>(frm, "DtpEnd").Value = new DateTime(2024, 3, 2, 19, 45, 0);
            // 17:00 to 19:45 is 2 h 45 min, so the minutes box reads 165.
            Assert.Equal(165, minutes.Value);
            Find<DateTimePicker>(frm, "DtpEnd").Value = new DateTime(2024, 3, 2, 16, 0, 0);
            // An end of 16:00 falls before the 17:00 start, and the minutes keep the last valid
            // 165 rather than turning negative or zero.
            Assert.Equal(165, minutes.Value);
        }
    
        [Fact]
        public void ThePrintWindowLaysTheReportOutOnThePaperPicked()
        {
            var folder = TimeAttendancePrint.ReportPath.ReportPath_Renamed + @"\" + new TimeAttendancePrint.SetSTI.ClsGeneral().FolderName + @"\";
            // Both layout files are deleted first, so the A5 file existing afterwards can only
            // have come from this preview.
            System.IO.File.Delete(folder + "Vacations_A4.mrt");
            System.IO.File.Delete(folder + "Vacations_A5.mrt");
            // An empty row list is passed, since only the layout is under test here.
            using var frm = new TimeAttendancePrint.UI.FrmPrint(Ctx, PacketParser.Entities.Attendance.EnumPrintShow.Vacations, new List<object>());
            frm.Show();

            Find<RadioButton>(frm, "RBtnA5").Checked = true;
            Find<DevComponents.DotNetBar.ButtonX>(frm, "BtnPrintPreview").PerformClick();

            // Picking A5 writes only the A5 layout, and the A4 file stays absent.
            Assert.True(System.IO.File.Exists(folder + "Vacations_A5.mrt"));
            Assert.False(System.IO.File.Exists(folder + "Vacations_A4.mrt"));
        }
    
        [Fact]
        public void TheDailyLeaveWindowRefusesALeaveWithNoPersonNoKindOrAnEndBeforeItsStart()
        {
            // Opened as the leave list's Add opens it; with no SQL Server its person and kind lists stay empty.
            using var frm = new TimeAttendanceUI.Forms.Taradod.FrmMorakhasiDaily(Ctx, new DateTime(2024, 5, 10), 7);
            frm.Show();
            // 1403/02/21 is the Persian date of 10 May 2024, the date passed in, so waiting on it
            // confirms the load has filled the dates.
            Pump(() => frm.TbxDateFrom.Text == "1403/02/21");
            // An end date one day before the start makes the date check fail alongside the empty
            // person and kind.
            frm.TbxDateTo.Text = "1403/02/20";
            string shown = null;
            // The save's message box is modal and would block PerformClick, so this timer, ticking
            // inside the box's message loop, reads its text and closes it.
            using var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The box is matched by its type name, and its text is read from the non-public
                // msgbox_text field by reflection.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                timer.Stop();
                shown = (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(box);
                box.Close();
            };
            timer.Start();

            Find<DevComponents.DotNetBar.ButtonX>(frm, "BtnAccept").PerformClick();

            // All three problems arrive in one message, one per line, in the order person, kind,
            // dates; splitting on CR and LF with empty entries removed accepts either line ending.
            Assert.Equal(new[] { "شخص مورد نظر را انتخاب نمائید", "نوع مرخصی را مشخص نمائید", "تاریخ های مرخصی نامعتبر است" },
                shown.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            // The window stays open with no result, so the leave was not accepted.
            Assert.True(frm.Visible);
            Assert.Equal(DialogResult.None, frm.DialogResult);
        }
    
        [Fact]
        public void ARightClickInThePersonsReportMovesToTheClickedCellWhoseDayItsMenuActsOn()
        {
            var user = UserAttendance.SelectedUser;
            UserAttendance.SelectedUser = new UserAttendance(Ctx);
            UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodReportTaradodPersonnel = true;
            try
            {
                // Two days, 10 and 11 May 2024, for person 7.
                var days = new TimeAttendanceDAL.Dal.Taradod.TaradodFull
                {
                    ClsPerson = new TimeAttendanceDAL.Dal.DALNENORPerson.Person(Ctx) { Id = 7 },
                    ListTaradodDets =
                    {
                        new TimeAttendanceDAL.Dal.Taradod.TaradodFullDetView { DateM = new DateTime(2024, 5, 10) },
                        new TimeAttendanceDAL.Dal.Taradod.TaradodFullDetView { DateM = new DateTime(2024, 5, 11) }
                    }
                };
                // The report opened on days already gathered (its second constructor), here two days with no punches.
                using var frm = new FrmRptTaradodFull(Ctx, SystemFonts.DefaultFont, days);
                frm.Show();
                var grid = Find<DataGridView>(frm, "DGrid");
                // The report binds its days after a short delay, as on the program's UI thread.
                Pump(() => grid.RowCount == 2);
                // The current cell starts at column 0, row 0, so that a move to column 2, row 1
                // can be seen.
                grid.CurrentCell = grid[0, 0];

                // A right button-down at column 2, row 1 is raised through the protected
                // OnCellMouseDown.
                typeof(DataGridView).GetMethod("OnCellMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(2, 1, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)) });

                Assert.Equal((2, 1), (grid.CurrentCell.ColumnIndex, grid.CurrentCell.RowIndex));
                // SelectedRow follows the new current row, so it is the second day, 11 May.
                Assert.Same(days.ListTaradodDets[1], frm.SelectedRow);
            }
            finally { UserAttendance.SelectedUser = user; }
        }
    
        [Fact]
        public void TheDaysReportsMenuLeavesLeaveInsertionOffOnAnAbsentDayForAUserWithoutTheLeaveRight()
        {
            var user = UserAttendance.SelectedUser;
            UserAttendance.SelectedUser = new UserAttendance(Ctx);
            UserAttendance.SelectedUser.AccessLevelMerg.Taradod.TaradodReportTaradodPersonnelOnADay = true;
            // The day's report is allowed, but VacationMain, the leave right, is turned off.
            UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain = false;
            try
            {
                using var frm = new FrmRptTaradodFullAll(Ctx, SystemFonts.DefaultFont, new List<int>(), DateTime.Today);
                frm.Show();
                // With no SQL Server the report gathers no persons; one absent day is bound as its load binds its days.
                var absent = new TimeAttendanceDAL.Dal.Taradod.TaradodFullDetView
                    { DateM = DateTime.Today, TaradodStatus = PacketParser.Attendance.StatuseTaradodEnumType.Gheybat };
                // The binding source is a private field reached by reflection, and its single item
                // becomes the current row that SelectedRow returns.
                Field<BindingSource>(frm, "taradodFullDetViewBindingSource").DataSource = new List<TimeAttendanceDAL.Dal.Taradod.TaradodFullDetView> { absent };
                Assert.Same(absent, frm.SelectedRow);

                // OnOpened is protected on ToolStripDropDown, so the menu's opening is raised by
                // reflection, without a real right-click.
                typeof(ToolStripDropDown).GetMethod("OnOpened", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(Field<ContextMenuStrip>(frm, "CMS"), new object[] { EventArgs.Empty });
                // The menu's handler relabels the group edit last.
                Pump(() => Field<ToolStripMenuItem>(frm, "CmsGroupEdit").Text == "افزودن تردد گروهی");

                // Without VacationMain, the insert-leave item stays disabled even though the day
                // is Gheybat.
                Assert.False(Field<ToolStripMenuItem>(frm, "CMS_InsertMorakhasi").Enabled);
            }
            finally { UserAttendance.SelectedUser = user; }
        }
    
        [Fact]
        public void TheReportFilterOpensTheReportOfItsKindOnOk()
        {
            var user = UserAttendance.SelectedUser;
            UserAttendance.SelectedUser = new UserAttendance(Ctx);
            var taradod = UserAttendance.SelectedUser.AccessLevelMerg.Taradod;
            taradod.TaradodReportAmarPersonnel = taradod.TaradodReportTaradodPersonnelOnADay = taradod.TaradodReportTaradodPersonnel = true;
            try
            {
                // Each filter kind is paired with the report window type that its OK should open.
                foreach (var (kind, report) in new[]
                {
                    (ReportFilterEnumType.Attendance_OneDay, typeof(FrmRptTaradodFullAll)),
                    (ReportFilterEnumType.Attendance_OneMounth, typeof(FrmRptManage)),
                    (ReportFilterEnumType.AttendancReviewReport, typeof(FrmRptTaradodFull)),
                    (ReportFilterEnumType.AbsenceRoozane, typeof(TimeAttendanceUI.Forms.Taradod.FrmMorakhasiDailyMain))
                })
                {
                    using var filter = new FrmFilter(Ctx, new TimeAttendanceDAL.Settings.TimeAttendanceSettings(), 0, DateTime.Today, true,
                        true, 0, false, -1, false, -2, false, -3, false, -4, false, -5, kind);
                    filter.Show();
                    Type opened = null;
                    // The forms already open are recorded, so the timer picks only the window that
                    // OK opens.
                    var before = Application.OpenForms.Cast<Form>().ToList();
                    using var timer = new System.Windows.Forms.Timer { Interval = 50 };
                    timer.Tick += (s, e) =>
                    {
                        // The report may be shown modally, so its type is recorded and the window
                        // is closed to let PerformClick return; opened stays null if nothing
                        // appears.
                        var window = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !before.Contains(f));
                        if (window == null) return;
                        timer.Stop();
                        opened = window.GetType();
                        window.Close();
                    };
                    timer.Start();

                    filter.AcceptButton.PerformClick();

                    Assert.Equal(report, opened);
                }
            }
            finally { UserAttendance.SelectedUser = user; }
        }
    }
}
