using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Serilog;
using Stimulsoft.Report;

namespace AccountingUi.FrmMainPartials
{
    /// <summary>
    /// The main window's stored reports: a report is found by its name among the report generator's reports
    /// (RptCodingNames, FormInvDataText) and loaded from its layout; the templates are refreshed from the server
    /// at start.
    /// </summary>
    public partial class FRMMain
    {
        /// <summary>The row of the report manager a stored report stands in: its menu uid and the report itself.</summary>
        public sealed class RptReportManagRow
        {
            public Guid RptReportManagMenuUid { get; set; }
            public ReportGeneratorBusiness Report { get; set; }
        }

        /// <summary>
        /// The stored report of that name (its title), loaded from its layout; both null where no active report
        /// has that name. Unless silent, a missing report is told to the user.
        /// </summary>
        private async Task<(StiReport report, RptReportManagRow rpmrow)> GetReport(string reportName, bool silent)
        {
            try
            {
                var found = (await ReportGeneratorBusiness.GetAllAsync(ContextGuid, true))?
                    .FirstOrDefault(q => string.Equals(q.Title, reportName, StringComparison.OrdinalIgnoreCase));
                if (found == null)
                {
                    if (!silent)
                        FormCustom.ExtendedControls.Notification.NotificationManager.MessageBoxShowByNotif(true, EnNotification.Exclamtion,
                            PacketParser.Utilities.GetTranslate("گزارش یافت نشد") + ": " + reportName, PacketParser.Utilities.GetTranslate("گزارش"), 3);
                    return (null, null);
                }
                var report = new StiReport { ReportName = found.Title };
                report.LoadFromString(found.Rpt);
                return (report, new RptReportManagRow { RptReportManagMenuUid = found.Guid, Report = found });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return (null, null);
            }
        }

        /// <summary>Shows a report that GetReport found; nothing where it found none.</summary>
        private void OpenReportVeiwer((StiReport report, RptReportManagRow rpmrow) ob)
        {
            ob.report?.Show();
        }

        /// <summary>Refreshes the report generator's templates from the server (GetAllReportGeneratorAsync).</summary>
        private Task UpdateReportGenerateFromServerAsync(ENSource source) => GetAllReportGeneratorAsync();
    }
}
