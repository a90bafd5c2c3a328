using System;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom;
using Serilog;
using Stimulsoft.Report;

namespace AccountingUi
{
    /// <summary>
    /// One stored report of a report folder (the main window's report backup): its title, description and the
    /// user it is kept for, and Show, which shows the report. With read access (AccessType.R) the report is only
    /// shown; otherwise it may also be printed.
    /// </summary>
    public class UCRptFolderViewer : AccountingBaseForm
    {
        private readonly StiReport _report;

        public Guid MenuUid { get; }
        public Guid DirectoryUid { get; }

        public UCRptFolderViewer(string contextGuid, StiReport report, string userName, string userFullName, Guid menuUid,
            AccessType access, Guid directoryUid, bool showNow, ReportGeneratorBusiness rpt) : base(contextGuid)
        {
            _report = report ?? throw new ArgumentNullException(nameof(report));
            MenuUid = menuUid;
            DirectoryUid = directoryUid;

            var info = new Label
            {
                Dock = DockStyle.Fill,
                Text = (rpt?.Title ?? report.ReportName) + Environment.NewLine + (rpt?.Description ?? "") + Environment.NewLine +
                       PacketParser.Utilities.GetTranslate("کاربر") + ": " + (string.IsNullOrEmpty(userFullName) ? userName : userFullName)
            };
            var buttons = ListFormParts.NewButtonBar();
            var btnShow = ListFormParts.NewButton("نمایش");
            btnShow.Click += (s, e) => ShowReport();
            buttons.Controls.Add(btnShow);
            if (access != AccessType.R)
            {
                var btnPrint = ListFormParts.NewButton("چاپ");
                btnPrint.Click += (s, e) => _report.Print(true);
                buttons.Controls.Add(btnPrint);
            }
            Controls.Add(info);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, rpt?.Title ?? report.ReportName, 420, 220);
            if (showNow)
                Shown += (s, e) => ShowReport();
        }

        private void ShowReport()
        {
            try
            {
                _report.Show();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
