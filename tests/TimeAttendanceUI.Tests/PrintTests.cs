using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EntityCache;
using EntityCache.Core;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using TimeAttendancePrint;
using TimeAttendancePrint.SetSTI;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The print job of 048 as ReportGenerator joins it: ClsGeneral writes and loads the report kind's layout for the
    /// paper, ClsPrint hands the report its database, variables and the caller's rows (here to the Stimulsoft
    /// stand-in). With no SQL Server the settings read that follows fails and the job ends on its own error path.
    /// </summary>
    public class PrintTests
    {
        [Fact]
        public void PaySlipOnA5GetsItsLayoutAndTheCallersRows()
        {
            var contextGuid = Guid.NewGuid().ToString();
            ClsCache.GetCacheAsync(new StringBuilder(), "", 0, ENSource.Test, null,
                new AggregateSqlRepository(WebContextHolder.GetWebContextHolder(contextGuid)), null, null, null).GetAwaiter().GetResult();
            var rows = new List<object> { new { FullName = "Ali Ahmadi", SumKhales = 125000000m } };

            var report = new ClsGeneral().GetSti(new StiReport(), Print.EnPrinterType.AllA5Printers, EnumPrintShow.Fish);
            new ClsPrint(contextGuid).Print2PrinterAsync(report, null, rows, 12, "1403/02", null).GetAwaiter().GetResult();

            Assert.EndsWith("Fish_A5", report.ReportName);
            Assert.Contains("<StiSerializer", report.SaveToString());
            Assert.Equal("Database", Assert.IsType<StiSqlDatabase>(report.Dictionary.Databases.Single()).Name);
            Assert.Equal(12, report.Dictionary.Variables.Single(v => v.Name == "SanadID").Value);
            Assert.Equal("1403/02", report.Dictionary.Variables.Single(v => v.Name == "ExtraVar").Value);
            Assert.Same(rows, report.Dictionary.DataStore["لیست داده ها"]);
            Assert.False(report.Dictionary.DataStore.ContainsKey("منبع داده ها"));
        }
    }
}
