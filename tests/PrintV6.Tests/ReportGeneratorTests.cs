using System;
using System.Collections.Generic;
using System.IO;
using PacketParser.Entities;
using Stimulsoft.Report;
using Xunit;

namespace PrintV6.Tests
{
    /// <summary>
    /// PrintV6's report setup (ReportGenerator, as the accounting windows call it): the document, the caller's
    /// variables and rows reach the report, here through its export to the report folder.
    /// </summary>
    public class ReportGeneratorTests
    {
        [Fact]
        public void Export_HandsTheDocumentVariablesAndRowsToTheReport()
        {
            var contextGuid = Guid.NewGuid().ToString();
            var sanadGuid = Guid.NewGuid();
            var report = ReportGenerator.GetFactoryAsync(contextGuid, StiType.Note,
                new Dictionary<string, string> { { "Title", "یادداشت ها" } }).GetAwaiter().GetResult();
            report.SanadGuid = sanadGuid;
            report.RefrenceId = 7;
            report.ListData = new List<object> { new { Text = "call the bank", Price = 1500000m } };

            Assert.True(report.ExportReportAsync(null, "notes-test", false, StiExportFormat.Csv).GetAwaiter().GetResult());

            var text = File.ReadAllText(Path.Combine(ReportPath.Create(), "notes-test.csv"));
            Assert.Contains("Title\tیادداشت ها", text);
            Assert.Contains("SanadGuid\t" + sanadGuid, text);
            Assert.Contains("RefrenceId\t7", text);
            Assert.Contains("مشخصات_داده", text);
            Assert.Contains("call the bank\t1500000", text);
        }
    }
}
