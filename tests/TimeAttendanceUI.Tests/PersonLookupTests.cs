using System;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceUI.Forms.Person.Work;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The person lookup tables' add and edit window (the job titles' FrmWorkT, which FrmWorkTMain opens). No SQL
    /// Server: the save takes its error path and the window stays open.
    /// </summary>
    public class PersonLookupTests
    {
        [Fact]
        public void JobTitleWindowShowsTheRowAndRegisterCopiesTheTypedValuesIntoIt()
        {
            var row = new Per_WorkTitle(Guid.NewGuid().ToString()) { Name = "حسابدار", Desc = "مالی", Code = "12" };
            using var frm = new FrmWorkT(row.ContextGuid, row);
            frm.Show();
            var boxes = frm.Controls.OfType<TextBoxX>().ToList();
            Assert.Equal(new[] { "حسابدار", "مالی", "12" }, boxes.Select(b => b.Text));

            boxes[0].Text = " انباردار ";
            boxes[2].Text = "13";
            frm.Controls.OfType<ButtonX>().Single(b => b.Text == "ثبت(F5)").PerformClick();
            Application.DoEvents();

            Assert.Equal("انباردار", row.Name);
            Assert.Equal("13", row.Code);
            Assert.Equal(0, row.ID);
            Assert.True(frm.Visible);
            Assert.NotEqual(DialogResult.OK, frm.DialogResult);
        }
    }
}
