/*
 * Drives four Windows Forms windows on the test's own thread and checks what a user's actions do
 * to their controls and to the objects behind them. Each test builds a window with the context
 * name "user-settings-tests" and shows it. It then runs pending messages with Application.DoEvents
 * so loading and data binding have finished. Private controls are reached through Windows.Field.
 * Clicks go through the controls' protected On* methods, invoked by reflection, so the window's
 * own handlers run as they would for a real click.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceUI.Forms.Other;
using TimeAttendanceUI.Forms.Person;
using TimeAttendanceUI.Forms.Person.Import;
using TimeAttendanceUI.Forms.User;
using Xunit;
using static TimeAttendanceUI.Tests.Windows;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The users' access-level window: a click on a group's tick or on one of its switches changes the user's own
    /// access level, and the group's tick shows whether all, none or some of its switches are on. The settings window:
    /// its SMS templates' placeholder buttons. The persons' Excel import: a sheet's row read into a person. The person
    /// window: its date switches.
    /// </summary>
    public class UserSettingsTests
    {
        /// <summary>
        /// Makes the clicked cell the grid's current cell, as a real click would, and then raises
        /// CellClick through the protected OnCellClick, passing the column's index for the given
        /// name.
        /// </summary>
        private static void Click(DataGridView grid, string column, int row)
        {
            grid.CurrentCell = grid[column, row];
            // OnCellClick is protected, so it is found with NonPublic | Instance flags and invoked
            // on this grid with a single event-args argument.
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns[column].Index, row) });
        }

        [Fact]
        public void AGroupsTickSetsAllItsSwitchesAndOneSwitchMakesItMixed()
        {
            // Only UsersDelete is switched off before the window opens, and the test expects that
            // alone to leave the Users group reading as mixed.
            var user = new UserAttendance("user-settings-tests") { Code = 7, Name = "مدیر" };
            user.AccessLevelSelf.Users.UsersDelete = false;
            using (var frm = new FrmUseAccLevelNew("user-settings-tests", user))
            {
                frm.Show();
                // Lets the grids fill from their bindings before the test reads their rows.
                Application.DoEvents();
                var groups = Field<DataGridView>(frm, "DGrid");
                var switches = Field<DataGridView>(frm, "DGridDet");
                // Finds the group's row by its name cell, not by its position. Single throws
                // unless exactly one row is named "Users".
                var row = groups.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["nameDataGridViewTextBoxColumn"].Value == "Users").Index;
                Assert.Equal(CheckBoxGridviewEnumType.Indeterminate, groups["checkedMasterDG", row].Value);

                // A click on a mixed tick turns every switch of the group on, so both UsersDelete
                // and UsersReportLogs now read true.
                Click(groups, "checkedMasterDG", row);
                Assert.Equal(CheckBoxGridviewEnumType.Checked, groups["checkedMasterDG", row].Value);
                Assert.True(user.AccessLevelSelf.Users.UsersDelete && user.AccessLevelSelf.Users.UsersReportLogs);

                // A second click on the now-checked tick turns every switch of the group off.
                Click(groups, "checkedMasterDG", row);
                Assert.False(user.AccessLevelSelf.Users.UsersMain || user.AccessLevelSelf.Users.UsersInsert);

                // The switches grid is read after the Users row was clicked and made current, so
                // it holds that group's switches.
                var insert = switches.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["nameDataGridViewTextBoxColumn1"].Value == "UsersInsert").Index;
                // Turning one switch on while all are off changes that switch alone, and the
                // group's tick goes back to mixed.
                Click(switches, "checkedSlaveDG", insert);
                Assert.True(user.AccessLevelSelf.Users.UsersInsert);
                Assert.False(user.AccessLevelSelf.Users.UsersMain);
                Assert.Equal(CheckBoxGridviewEnumType.Indeterminate, groups["checkedMasterDG", row].Value);
            }
        }

        /// <summary>A placeholder button types its placeholder into the SMS template box clicked last, at the caret.</summary>
        [Fact]
        public void SettingsPlaceholderButtonsTypeIntoTheTemplateClickedLast()
        {
            using (var frm = new FrmSetting("user-settings-tests", SystemFonts.DefaultFont))
            {
                frm.Show();
                Application.DoEvents();
                var entry = Field<TextBox>(frm, "TxtSmsValedV");
                var exit = Field<TextBox>(frm, "TxtSmsValedKh");
                var family = Field<Control>(frm, "BtnPerFamily");
                entry.Text = "سلام ";
                // Puts the caret at the end of the text, so the placeholder is expected to land
                // after the greeting.
                entry.SelectionStart = entry.Text.Length;
                exit.Text = "";
                // Clicking the entry box makes it the template clicked last. The exit box staying
                // empty shows that only that box receives the placeholder.
                Raise(entry, "OnClick");
                Raise(family, "OnClick");
                // The placeholder is the button's own text in angle brackets, inserted at the
                // caret.
                Assert.Equal("سلام <" + family.Text + ">", entry.Text);
                Assert.Equal("", exit.Text);
            }
        }

        /// <summary>
        /// Invokes a protected Control method that takes a single EventArgs, such as OnClick, so
        /// the control raises its event as if the user had acted.
        /// </summary>
        private static void Raise(Control control, string method) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
    
        /// <summary>Each box names the sheet's column (from 1) of one detail; an empty box leaves the detail empty.</summary>
        [Fact]
        public void ExcelImportReadsARowByTheColumnNumbersItsBoxesHold()
        {
            using (var frm = new FrmAddExcelToPerson("user-settings-tests", SystemFonts.DefaultFont))
            {
                frm.Show();
                var sheet = new DataTable();
                foreach (var column in new[] { "نام", "فامیل", "کد ملی", "شروع کار" })
                    sheet.Columns.Add(column);
                sheet.Rows.Add("علی", "رضایی", "0012345678", "1402/01/15");
                var grid = Field<DataGridView>(frm, "DGrid");
                // The designer's columns are cleared and columns are generated from the sheet, so
                // grid column n matches sheet column n in order.
                grid.Columns.Clear();
                grid.AutoGenerateColumns = true;
                grid.DataSource = sheet;
                Application.DoEvents();
                // The boxes hold 1-based numbers. "1" picks the sheet's first column, "نام", and
                // so on up to "4" for the start date.
                Field<Control>(frm, "txtName").Text = "1";
                Field<Control>(frm, "txtFamily").Text = "2";
                Field<Control>(frm, "txtMeliCode").Text = "3";
                Field<Control>(frm, "txtStartWork").Text = "4";

                // GetItem is private and is invoked with row index 0 to build a Person from the
                // grid's first row.
                var person = (TimeAttendanceDAL.Dal.DALNENORPerson.Person)typeof(FrmAddExcelToPerson)
                    .GetMethod("GetItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, new object[] { 0 });

                Assert.Equal("علی", person.Name);
                Assert.Equal("رضایی", person.Family);
                Assert.Equal("0012345678", person.CodeMeli);
                // No box names a column for Tel1, so the assertion accepts either null or an empty
                // string.
                Assert.Equal("", person.Tel1 ?? "");
                // The expected date goes through the same CalendarToMiladi conversion, so the test
                // does not fix the calendar arithmetic itself.
                Assert.Equal(PacketParser.Utilities.CalendarToMiladi("1402/01/15"), person.DateMStartWork);
                // No box sets the group, so the import gives the person group 1.
                Assert.Equal(1, person.GroupId);
            }
        }
    
        /// <summary>A new person starts work today; switching the start date off disables it and sets the empty date.</summary>
        [Fact]
        public void PersonWindowsStartWorkSwitchClearsAndLocksTheDate()
        {
            var person = new TimeAttendanceDAL.Dal.DALNENORPerson.Person("user-settings-tests");
            using (var frm = new FrmPersonel("user-settings-tests", person, SystemFonts.DefaultFont, false))
            {
                frm.Show();
                Application.DoEvents();
                var startWork = Field<DevComponents.DotNetBar.Controls.CheckBoxX>(frm, "ChbSWork");
                var date = Field<Control>(frm, "farsiDateSWork");
                Assert.True(startWork.Checked);
                // Today is rendered through MiladiToCalture, the same conversion the window's date
                // control is compared against.
                Assert.Equal(PacketParser.Calendar.MiladiToCalture(DateTime.Now), date.Text);

                // Setting Checked from code raises the switch's change handler at once, with no
                // message pump needed.
                startWork.Checked = false;

                Assert.False(date.Enabled);
                // The cleared date is ConstantValues.MinDateM shown through the same conversion.
                Assert.Equal(PacketParser.Calendar.MiladiToCalture(TimeAttendanceDAL.ConstantValues.MinDateM), date.Text);
            }
        }
    }
}
