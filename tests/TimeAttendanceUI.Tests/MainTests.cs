using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EntityCache.LockService;
using PacketParser.Entities;
using TimeAttendanceDAL.Database;
using TimeAttendanceDAL.Utility.Settings;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The start's jobs that need no SQL Server: the licence check's refusal, the fiscal-year list the year window shows
    /// and edits, and the Excel import's cell reading.
    /// </summary>
    public class MainTests
    {
        [Fact]
        public void TheStartsLicenceCheckAnswersItsRefusalAndGivesTheLevel()
        {
            // The licence service's connection is taken as made (FormCustom's tests join it); the level is JALLEDEX's
            // check, which refuses here: no lock, no network lock, no code. A timer plays the user, cancelling each
            // licence window the check opens.
            var context = "licence-" + Guid.NewGuid();
            ObdaDexInstances.SetInstance(context, new ObdaDexInstances());
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (var window in Application.OpenForms.OfType<Form>().Where(f => f.Visible && f.Modal).ToList())
                    window.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            var ret = LkOperations.GetLkOperations(context).CheckActivation_Hozor().Result;
            timer.Stop();

            Assert.Equal(Level_Hozor.NotActive, ret.value);
            Assert.True(ret.HasError);
            Assert.False(LkOperations._isTrialVersion);
        }

        [Fact]
        public void FiscalYearList_EmptyWithoutFile_SavedYearReadsBack_DeletedYearGoes()
        {
            File.Delete(ClsMaliYear.FilePath);
            try
            {
                Assert.Equal(0, ClsMaliYear.DS.MaliYear.Rows.Count);

                var year = new ClsMaliYear { Title = "1405", DbName = "Attendance1405" };
                year.Save();
                var second = new ClsMaliYear { Title = "1406", DbName = "Attendance1406" };
                second.Save();
                Assert.NotEqual(year.Id, second.Id);

                var read = new ClsMaliYear(second.Id);
                Assert.Equal("1406", read.Title);
                Assert.Contains("Initial Catalog=Attendance1406", read.Connection);
                Assert.Equal(true, ClsMaliYear.DS.MaliYear.Rows.Find(second.Id)["st"]);

                read.Title = "1406-2";
                read.Save();
                Assert.Equal(2, ClsMaliYear.DS.MaliYear.Rows.Count);
                Assert.Equal("1406-2", new ClsMaliYear(second.Id).Title);

                new ClsMaliYear(year.Id).Delete();
                Assert.Null(ClsMaliYear.DS.MaliYear.Rows.Find(year.Id));
                Assert.Equal("", new ClsMaliYear(year.Id).Title);
            }
            finally
            {
                File.Delete(ClsMaliYear.FilePath);
            }
        }

        [Fact]
        public void ExcelCells_ParseOrGiveTheDefault()
        {
            Assert.Equal(1234.5, ExcelDataConverter.ToDouble("1,234.5"));
            Assert.Equal(7.0, ExcelDataConverter.ToDouble("abc", 7));
            Assert.Equal(0, ExcelDataConverter.ToInt("1,000"));
            Assert.Equal(42L, ExcelDataConverter.ToLong("42"));
            Assert.True(ExcelDataConverter.ToBool(" TRUE "));
            Assert.False(ExcelDataConverter.ToBool("1"));
        }
    }
}
