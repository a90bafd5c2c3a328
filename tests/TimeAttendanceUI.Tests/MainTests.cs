using System.IO;
using TimeAttendanceDAL.Database;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The start's jobs that need no SQL Server: the fiscal-year list the year window shows and edits, and the Excel
    /// import's cell reading.
    /// </summary>
    public class MainTests
    {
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
