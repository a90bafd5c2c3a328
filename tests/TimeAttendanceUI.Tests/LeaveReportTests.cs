using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceUI.Forms.Taradod;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>The leave windows' jobs that run without SQL Server.</summary>
    public class LeaveReportTests
    {
        [Fact]
        public void HourlyLeaveListShowsEachLeaveAndTheirTotal()
        {
            var leaves = new List<MorakhasiSaati>
            {
                new() { PersonID = 7, DateFrom = new DateTime(2024, 3, 2, 9, 0, 0), Duration = 90 },
                new() { PersonID = 7, DateFrom = new DateTime(2024, 3, 5, 14, 0, 0), Duration = 45 }
            };
            using var frm = new FrmMor_SaatiList("leave-tests", leaves);
            frm.Show();
            var grid = frm.Controls.OfType<DataGridView>().Single();
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("01:30", grid.Rows[0].Cells["Time"].Value);
            Assert.EndsWith("02:15", frm.Controls.OfType<Label>().Single(l => l.Name == "LblSum").Text);
            frm.Controls.OfType<Button>().Single(b => b.Name == "BtnClose").PerformClick();
            Assert.False(frm.Visible);
        }
    }
}
