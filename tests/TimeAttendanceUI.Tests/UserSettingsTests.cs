using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceUI.Forms.User;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The users' access-level window: a click on a group's tick or on one of its switches changes the user's own
    /// access level, and the group's tick shows whether all, none or some of its switches are on.
    /// </summary>
    public class UserSettingsTests
    {
        private static void Click(DataGridView grid, string column, int row)
        {
            grid.CurrentCell = grid[column, row];
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns[column].Index, row) });
        }

        private static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        [Fact]
        public void AGroupsTickSetsAllItsSwitchesAndOneSwitchMakesItMixed()
        {
            var user = new UserAttendance("user-settings-tests") { Code = 7, Name = "مدیر" };
            user.AccessLevelSelf.Users.UsersDelete = false;
            using (var frm = new FrmUseAccLevelNew("user-settings-tests", user))
            {
                frm.Show();
                Application.DoEvents();
                var groups = Field<DataGridView>(frm, "DGrid");
                var switches = Field<DataGridView>(frm, "DGridDet");
                var row = groups.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["nameDataGridViewTextBoxColumn"].Value == "Users").Index;
                Assert.Equal(CheckBoxGridviewEnumType.Indeterminate, groups["checkedMasterDG", row].Value);

                Click(groups, "checkedMasterDG", row);
                Assert.Equal(CheckBoxGridviewEnumType.Checked, groups["checkedMasterDG", row].Value);
                Assert.True(user.AccessLevelSelf.Users.UsersDelete && user.AccessLevelSelf.Users.UsersReportLogs);

                Click(groups, "checkedMasterDG", row);
                Assert.False(user.AccessLevelSelf.Users.UsersMain || user.AccessLevelSelf.Users.UsersInsert);

                var insert = switches.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["nameDataGridViewTextBoxColumn1"].Value == "UsersInsert").Index;
                Click(switches, "checkedSlaveDG", insert);
                Assert.True(user.AccessLevelSelf.Users.UsersInsert);
                Assert.False(user.AccessLevelSelf.Users.UsersMain);
                Assert.Equal(CheckBoxGridviewEnumType.Indeterminate, groups["checkedMasterDG", row].Value);
            }
        }
    }
}
