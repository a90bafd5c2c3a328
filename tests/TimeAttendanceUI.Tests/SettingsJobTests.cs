using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PacketParser.Attendance.SDK.LAN_VisibleLight;
using PacketParser.Entities.Attendance;
using TimeAttendance.MaliYear.MaliYear;
using TimeAttendanceDAL.Database;
using TimeAttendanceUI.Forms.Device;
using TimeAttendanceUI.Forms.Other;
using Xunit;
using static TimeAttendanceUI.Tests.Windows;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The jobs that run without SQL Server of the start's fiscal-year window (046) and of the password, calendar,
    /// holiday, sport-club package, user, department, device, enrolment and special-management windows, each opened as
    /// its caller opens it. A message window a job opens is answered by a timer that ticks inside its modal loop, as a
    /// user would answer it; a terminal is the device file (ATTENDANCE_DEVICE_FILE).
    /// </summary>
    [Collection("device file")]
    public class SettingsJobTests
    {
        private static readonly string Ctx = Guid.NewGuid().ToString();

        /// <summary>
        /// Does the act while each message window it opens is answered and each other window it opens is played; gives
        /// the texts of the messages shown.
        /// </summary>
        private static List<string> Answering(Action act, DialogResult answer = DialogResult.OK, Action<Form> play = null)
        {
            var shown = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    if (!(box is FormCustom.FrmShowErrorMessage) && box.GetType().Name != "MessageBoxForm")
                    {
                        if (box.Modal) play?.Invoke(box);
                        continue;
                    }
                    shown.Add(box.Text + ": " + string.Join(" ", box.Controls.OfType<TextBox>().Select(t => t.Text)));
                    box.DialogResult = answer;
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                act();
                Pump(() => false, 1000);
            }
            finally
            {
                timer.Dispose();
            }
            return shown;
        }

        /// <summary>
        /// The fiscal-year window lists the saved years the licence allows (with no licence answered, one) and shows the
        /// chosen year's server and database.
        /// </summary>
        [Fact]
        public void TheYearWindowListsTheYearsTheLicenceAllowsAndShowsTheChosenYearsDatabase()
        {
            File.Delete(ClsMaliYear.FilePath);
            try
            {
                new ClsMaliYear { Title = "1405", DbName = "Attendance1405" }.Save();
                new ClsMaliYear { Title = "1406", DbName = "Attendance1406" }.Save();
                using var frm = new FrmMaliYearsMain(Ctx);
                frm.Show();
                var grid = Find<DataGridView>(frm, "DGrid");
                Pump(() => frm.Visible && grid.RowCount > 0);

                Assert.Equal(1, grid.RowCount);
                Assert.Equal("1405", grid["NameColumn", 0].Value);
                typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["NameColumn"].Index, 0) });
                Assert.Contains("Attendance1405", Find<TextBox>(frm, "TextBox1").Text);
            }
            finally
            {
                File.Delete(ClsMaliYear.FilePath);
            }
        }

        /// <summary>
        /// The fiscal-year window adds no year past the licence's (one with no licence answered), and renames a year
        /// only after the global password.
        /// </summary>
        [Fact]
        public void TheYearWindowAddsNoYearPastTheLicenceAndRenamesAYearAfterTheGlobalPassword()
        {
            File.Delete(ClsMaliYear.FilePath);
            try
            {
                var year = new ClsMaliYear { Title = "1405", DbName = "Attendance1405" };
                year.Save();
                TimeAttendanceDAL.Utility.Settings.ClsSystem.GetClsSystem(Ctx).GlobalPass = "pw";
                using var frm = new FrmMaliYearsMain(Ctx);
                frm.Show();
                var grid = Find<DataGridView>(frm, "DGrid");
                Pump(() => frm.Visible && grid.RowCount > 0);
                var opened = new List<Form>();
                void Play(Form form)
                {
                    if (opened.Contains(form)) return;
                    opened.Add(form);
                    if (form is FrmGetPass pass)
                    {
                        pass.TXTPas.Text = "pw";
                        pass.OK_Button.PerformClick();
                    }
                    else if (form is FrmMaliYear)
                    {
                        Find<Control>(form, "TxtTitle").Text = "1405 اول";
                        Find<Button>(form, "BtnOk").PerformClick();
                    }
                }

                Assert.Single(Answering(() => Find<Button>(frm, "BtnAdd").PerformClick(), play: Play));
                Assert.Empty(opened);
                Assert.Equal(1, ClsMaliYear.DS.MaliYear.Rows.Count);

                Assert.Empty(Answering(() => Find<Button>(frm, "BtnUpdate").PerformClick(), play: Play));
                Assert.Equal(new[] { typeof(FrmGetPass), typeof(FrmMaliYear) }, opened.Select(f => f.GetType()));
                Pump(() => grid.RowCount == 1 && "1405 اول".Equals(grid["NameColumn", 0].Value));
                Assert.Equal(("1405 اول", "1405 اول"), (new ClsMaliYear(year.Id).Title, grid["NameColumn", 0].Value));
            }
            finally
            {
                File.Delete(ClsMaliYear.FilePath);
            }
        }

        /// <summary>
        /// The fiscal-year window counts down to opening the chosen year by itself; a key stops the count, and Escape
        /// leaves with Cancel (the start then ends the program).
        /// </summary>
        [Fact]
        public void AKeyStopsTheYearWindowsCountdownAndEscapeLeavesIt()
        {
            File.Delete(ClsMaliYear.FilePath);
            try
            {
                new ClsMaliYear { Title = "1405", DbName = "Attendance1405" }.Save();
                using var frm = new FrmMaliYearsMain(Ctx);
                frm.Show();
                var ok = Find<Button>(frm, "BtnOk");
                Pump(() => frm.Visible && ok.Text.EndsWith("\n24"), 8000);
                Assert.EndsWith("\n24", ok.Text);

                var press = typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                press.Invoke(frm, new object[] { new KeyEventArgs(Keys.Down) });
                Pump(() => false, 1500);
                Assert.EndsWith("(Enter)", ok.Text);
                Assert.True(frm.Visible);

                press.Invoke(frm, new object[] { new KeyEventArgs(Keys.Escape) });
                Assert.Equal(DialogResult.Cancel, frm.DialogResult);
                Assert.False(frm.Visible);
            }
            finally
            {
                File.Delete(ClsMaliYear.FilePath);
            }
        }

        /// <summary>
        /// The global password is changed only after the current one, to one of three letters at least, typed the same
        /// twice: each refusal says why and keeps the old password.
        /// </summary>
        [Fact]
        public void TheGlobalPasswordIsNotChangedWithoutTheCurrentOneOrWithAShortOrUnrepeatedNewOne()
        {
            var system = TimeAttendanceDAL.Utility.Settings.ClsSystem.GetClsSystem(Ctx);
            system.GlobalPass = "old1";
            foreach (var (current, new1, new2, why) in new[]
                     {
                         ("bad", "abcd", "abcd", "صحیح نیست"), ("old1", "ab", "ab", "حداقل 3"), ("old1", "abcd", "abce", "مطابقت ندارد")
                     })
            {
                using var frm = new FRMSetPass(Ctx);
                frm.Show();
                frm.TXTPas.Text = current;
                frm.New1.Text = new1;
                frm.New2.Text = new2;
                var shown = Answering(() => frm.OK_Button.PerformClick());

                Assert.Contains(why, Assert.Single(shown));
                Assert.NotEqual(DialogResult.OK, frm.DialogResult);
                Assert.Equal("old1", system.GlobalPass);
            }
        }

        /// <summary>
        /// F1 to F12 in the calendar window set its range to that month of this year; a user without the holidays' right
        /// does not get the window.
        /// </summary>
        [Fact]
        public void TheCalendarWindowsFunctionKeysShowThatMonthOfThisYear()
        {
            var user = TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser;
            var denied = new TimeAttendanceDAL.Dal.User.UserAttendance(Ctx);
            denied.AccessLevelMerg.Vacation.VacationHolidays = false;
            TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser = denied;
            try
            {
                using (var closed = new FRMHolidayMain(Ctx, SystemFonts.DefaultFont))
                {
                    var forced = false;
                    using var guard = new System.Windows.Forms.Timer { Interval = 3000 };
                    guard.Tick += (s, e) => { guard.Stop(); forced = true; closed.Close(); };
                    guard.Start();
                    closed.ShowDialog(); // as the main window's calendar button opens it
                    Assert.False(forced);
                }

                TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser = new TimeAttendanceDAL.Dal.User.UserAttendance(Ctx);
                using var frm = new FRMHolidayMain(Ctx, SystemFonts.DefaultFont);
                frm.Show();
                Application.DoEvents();
                Assert.True(frm.Visible);
                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(frm, new object[] { new KeyEventArgs(Keys.F3) });

                var year = PacketParser.Calendar.MiladiToCalture(DateTime.Now).Substring(0, 4);
                Assert.Equal(year + "/03/01", Find<Control>(frm, "TxtDate1").Text);
                Assert.Equal(year + "/03/31", Find<Control>(frm, "TxtDate2").Text);
            }
            finally
            {
                TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser = user;
            }
        }

        /// <summary>
        /// A holiday opens with its details; made official without an occasion, it is refused before any save, the
        /// typed details already copied into it.
        /// </summary>
        [Fact]
        public void AnOfficialHolidayWithoutAnOccasionIsRefusedBeforeItsSave()
        {
            var user = TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser;
            TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser = new TimeAttendanceDAL.Dal.User.UserAttendance(Ctx);
            try
            {
                var holiday = new TimeAttendanceDAL.Dal.Other.Holiday(Ctx)
                {
                    DateM = new DateTime(2026, 3, 21), Description = "نوروز", Monasebat = "عید", StRasmi = false
                };
                using var frm = new FrmHoliday(Ctx, holiday, holiday.DateM);
                frm.Show();
                Application.DoEvents();
                Assert.Equal("نوروز", Find<Control>(frm, "TxtDesc").Text);
                Assert.False(Find<DevComponents.DotNetBar.Controls.CheckBoxX>(frm, "ChbTatili").Checked);

                Find<DevComponents.DotNetBar.Controls.CheckBoxX>(frm, "ChbTatili").Checked = true;
                Find<Control>(frm, "TxtMonasebat").Text = "";
                Find<Control>(frm, "TxtDesc").Text = " تعطیل ";
                var shown = Answering(() => Find<Button>(frm, "BtnAccept").PerformClick());

                Assert.Contains("مناسبت", Assert.Single(shown));
                Assert.True(frm.Visible);
                Assert.NotEqual(DialogResult.OK, frm.DialogResult);
                Assert.True(holiday.StRasmi);
                Assert.Equal("تعطیل", holiday.Description);
            }
            finally
            {
                TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser = user;
            }
        }

        /// <summary>
        /// A new sport-club package is read from the window (a session package keeps its count, a monthly one none; it
        /// ends at its last day's last second) and one that ends before it starts is refused before any save.
        /// </summary>
        [Fact]
        public void APackageIsReadFromItsWindowAndOneEndingBeforeItStartsIsRefused()
        {
            using var frm = new TimeAttendanceUI.SportClub.FrmPackage(Ctx);
            frm.Show();
            Application.DoEvents();
            var package = (TimeAttendanceDAL.View.Shift.ShiftViewModel)typeof(TimeAttendanceUI.SportClub.FrmPackage)
                .GetField("_clsShifts", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frm);
            Find<Control>(frm, "txtName").Text = "بدنسازی";
            Find<RadioButton>(frm, "RbtnPeriodic").Checked = true;
            Find<Control>(frm, "numPeriodic").Text = "12";
            Find<Control>(frm, "txtStartDate").Text = "1405/02/10";
            Find<Control>(frm, "txtFinishDate").Text = "1405/01/10";
            var shown = Answering(() => Find<Button>(frm, "BtnAccept").PerformClick(), DialogResult.No);

            Assert.Contains("تاریخ شروع", Assert.Single(shown));
            Assert.True(frm.Visible);
            Assert.Equal(("بدنسازی", PackageEnumType.Periodic, (short)12), (package.Name, package.PackageType, package.Periodic));
            Assert.Equal(PacketParser.Utilities.CalendarToMiladi("1405/01/10").AddDays(1).AddSeconds(-1), package.DateFinishM);

            Find<RadioButton>(frm, "RbtnMonth").Checked = true;
            Answering(() => Find<Button>(frm, "BtnAccept").PerformClick(), DialogResult.No);
            Assert.Equal((PackageEnumType.OnMonth, (short)0), (package.PackageType, package.Periodic));
        }

        /// <summary>A user's password typed twice differently is refused, with its reason, before the user is saved.</summary>
        [Fact]
        public void AUsersPasswordMustBeTypedTheSameTwiceBeforeItsSave()
        {
            var user = new TimeAttendanceDAL.Dal.User.UserAttendance(Ctx) { Code = 4, Name = "انباردار" };
            typeof(TimeAttendanceDAL.Dal.User.UserAttendance).GetProperty("ID").SetValue(user, (short)4); // as read from the list
            using var frm = new TimeAttendanceUI.Forms.User.FRMUsers(Ctx, user, true);
            frm.Show();
            Application.DoEvents();
            Find<TextBox>(frm, "TxtPass").Text = "abc1";
            Find<TextBox>(frm, "TxtPass2").Text = "abc2";
            var shown = Answering(() => Find<Button>(frm, "BtnAccept").PerformClick());

            Assert.Contains("مطابقت ندارد", Assert.Single(shown));
            Assert.True(frm.Visible);
            Assert.NotEqual(DialogResult.OK, frm.DialogResult);
        }

        /// <summary>
        /// The device window takes one model at a time (the 761 with its callback address, the ZKT with its own port), and
        /// its connection test answers only when the terminal is there.
        /// </summary>
        [Fact]
        public void TheDeviceWindowTakesOneModelAndItsConnectionTestAnswersOnlyWhenTheTerminalIsThere()
        {
            var user = TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser;
            TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser = new TimeAttendanceDAL.Dal.User.UserAttendance(Ctx);
            var file = Path.GetTempFileName();
            try
            {
                using var frm = new FrmDevice(Ctx);
                frm.Show();
                Pump(() => Find<RadioButton>(frm, "RbtnUsb").Checked);
                var m761 = Find<TimeAttendanceUI.UC.Base.UCDeviceImg>(frm, "ucNP761P").GetRDBTN;
                var zkt = Find<TimeAttendanceUI.UC.Base.UCDeviceImg>(frm, "ucDIZKT").GetRDBTN;
                m761.Checked = true;
                Assert.True(Find<Control>(frm, "CmbCallBack").Visible);
                zkt.Checked = true;
                Assert.False(m761.Checked);
                Assert.False(Find<Control>(frm, "CmbCallBack").Visible);
                Assert.Contains("4370", Find<Control>(frm, "lblPortDesc").Text);

                // An NP2815 (Ebio) over USB, which this user is limited to (ZKT's LKTeco terminal is reached on the network).
                Find<TimeAttendanceUI.UC.Base.UCDeviceImg>(frm, "ucDINP2815").GetRDBTN.Checked = true;
                var test = Find<Button>(frm, "BtnTestConnection");
                Assert.Contains("خطا در برقراری ارتباط", Assert.Single(Answering(() => test.PerformClick())));
                Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", file);
                Assert.Empty(Answering(() => test.PerformClick()));
            }
            finally
            {
                Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", null);
                File.Delete(file);
                TimeAttendanceDAL.Dal.User.UserAttendance.SelectedUser = user;
            }
        }

        /// <summary>
        /// A department opens with its name, its automatic acceptance and its managers' SMS settings; the SMS panel is
        /// open only while SMS is on, a template box only while its switch is.
        /// </summary>
        [Fact]
        public void ADepartmentOpensWithItsSettingsAndItsSmsBoxesFollowTheirSwitches()
        {
            var department = new EntityCache.Business.Attendance.AttDepartmentBusiness(Ctx)
            {
                Name = "فروش",
                MetaData = new PacketParser.Entities.MetaData.Attendance.AttDepartmentMetaData
                {
                    AdminSetting = new PacketParser.BusinessLayer.Models.Attendance.AttDepartmentAdminSetting { AcceptAutomate = true, AcceptAutomateMinutes = 30 },
                    AdminSms = new PacketParser.BusinessLayer.Models.Attendance.AttDepartmentAdminSms
                    {
                        SendTaradodSmsMaxMinutes = 10, PayamakManageAdminMobs = "09120000001", SendKhorojManage = false,
                        PayamakManageKhoroj = "[PersonName] out"
                    }
                }
            };
            using var frm = new TimeAttendanceUI.Departments.frmDepartment(Ctx, department);
            frm.Show();
            Pump(() => Find<Control>(frm, "TxtName").Text == "فروش");

            Assert.Equal(30, Find<NumericUpDown>(frm, "NumForAutomateAccept").Value);
            Assert.Equal("[PersonName] out", Find<Control>(frm, "TxtsSmsManageKH").Text);
            Assert.False(Find<Control>(frm, "TxtsSmsManageKH").Enabled);
            Assert.False(Find<Control>(frm, "groupPanel2").Enabled);

            Find<CheckBox>(frm, "CBPayamakEnable").Checked = true;
            Find<DevComponents.DotNetBar.Controls.CheckBoxX>(frm, "ChbSmsKHManage").Checked = true;
            Assert.True(Find<Control>(frm, "groupPanel2").Enabled);
            Assert.True(Find<Control>(frm, "TxtsSmsManageKH").Enabled);
        }

        /// <summary>A department's automatic acceptance is shown and saved from its own box, apart from the entry SMS.</summary>
        [Fact]
        public void ADepartmentKeepsItsAutomaticAcceptanceApartFromItsEntrySms()
        {
            var department = new EntityCache.Business.Attendance.AttDepartmentBusiness(Ctx)
            {
                Name = "انبار",
                MetaData = new PacketParser.Entities.MetaData.Attendance.AttDepartmentMetaData
                {
                    AdminSetting = new PacketParser.BusinessLayer.Models.Attendance.AttDepartmentAdminSetting { AcceptAutomate = true },
                    AdminSms = new PacketParser.BusinessLayer.Models.Attendance.AttDepartmentAdminSms { SendTaradodSmsMaxMinutes = 10, SendVorodManage = false }
                }
            };
            using var frm = new TimeAttendanceUI.Departments.frmDepartment(Ctx, department);
            frm.Show();
            Pump(() => Find<Control>(frm, "TxtName").Text == "انبار");
            Assert.True(Find<DevComponents.DotNetBar.Controls.CheckBoxX>(frm, "ChbAutomateAccept").Checked);

            Answering(() => Find<Button>(frm, "BtnAccept").PerformClick());
            Assert.True(department.MetaData.AdminSetting.AcceptAutomate);
            Assert.False(department.MetaData.AdminSms.SendVorodManage);
        }

        /// <summary>The special management's Sybenix button opens the Sybenix terminals' check window.</summary>
        [Fact]
        public void TheSpecialManagementsSybenixButtonOpensTheTerminalCheckWindow()
        {
            using var frm = new FRMManagment(Ctx);
            frm.Show();
            Find<Button>(frm, "btnSybenixDevices").PerformClick();
            var check = Application.OpenForms.OfType<FKAttendDllCSSample.FrmCheckDeviceSybenix>().Single();
            Assert.True(check.Visible);
            check.Close();
        }

        /// <summary>
        /// The enrolment window of a 761 terminal reads its users (those numbered), marks who has a password and lists
        /// the terminal's serial in its filter; the ticked users alone are sent to a terminal and marked sent.
        /// </summary>
        [Fact]
        public void TheEnrolmentWindowReadsTheTerminalsUsersAndSendsOnlyTheTickedOnes()
        {
            var file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "terminal;NP761;1;SN-761", "user;5;Ali;0;1234;", "user;0;;0;;", "user;7;Sara;1;0;C7" });
            Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", file);
            try
            {
                using var frm = new FrmDeviceEnrollInfo(Ctx, new VisibleLightLanSDK("127.0.0.1", ""));
                frm.Show();
                var grid = Find<DataGridView>(frm, "dgvUsers");
                Answering(() => Find<Button>(frm, "btnGetFromDevice").PerformClick());

                Assert.Equal(new[] { 5, 7 }, grid.Rows.Cast<DataGridViewRow>().Select(r => (int)r.Cells["colAccNo"].Value));
                Assert.Equal(new object[] { "✓", "" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colHasPassword"].Value));
                Assert.Equal(new[] { "همه دستگاه‌ها", "SN-761" }, Find<ComboBox>(frm, "cmbDeviceSerialFilter").Items.Cast<string>());

                File.WriteAllLines(file, new[] { "terminal;NP761;2;SN-OTHER" });
                grid.Rows[1].Cells["colSelect"].Value = true;
                Answering(() => Find<Button>(frm, "btnSendToOtherDevice").PerformClick());

                Assert.Equal(new[] { "user;7;Sara;1;0;C7" }, File.ReadAllLines(file).Where(l => l.StartsWith("user;")));
                Assert.Equal(new object[] { null, "✓" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colSendStatus"].Value));
            }
            finally
            {
                Environment.SetEnvironmentVariable("ATTENDANCE_DEVICE_FILE", null);
                File.Delete(file);
            }
        }
    }
}
