/*
 * Lists the stored report-generator reports in a read-only grid, sorted by title, and opens the
 * chosen report's parameter window. The base form's OnLoad calls LoadReportAsync, which binds one
 * Row per report. ShowReport is bound to Enter and to a double click on a row; it reads the Row
 * behind the current grid row and passes its report to FRMRPTGenFilter.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting;

namespace AccountingUi.Report.ReportGenarator.Forms
{
    /// <summary>
    /// The report generator's reports (گزارش ساز): every stored report with its description, version and last
    /// update. Show (Enter, or a double click) opens the chosen report's parameter window (FRMRPTGenFilter).
    /// </summary>
    public class FRMRPTGENMain : ReportGridForm
    {
        /// <summary>
        /// Item names the column that holds the whole report object, and the base constructor hides
        /// it once binding completes. With no number format, no decimal columns are reformatted,
        /// and no totals label is made.
        /// </summary>
        public FRMRPTGENMain(string contextGuid, IMenuAccess access)
            : base(contextGuid, access, "گزارش ساز", 760, 480, null, withSum: false, centerParent: false, hiddenColumn: nameof(Row.Item))
        {
            AddAction("نمایش (Enter)", Keys.Enter, ShowReport, onDoubleClick: true);
        }

        protected override async Task LoadReportAsync()
        {
            var list = await ReportGeneratorBusiness.GetAllAsync(ContextGuid, true);
            // The read can finish after the window has closed, and binding to the disposed grid at
            // that point would fail.
            if (IsDisposed)
                return;
            // A null list binds as an empty grid. LastUpdate is turned into calendar text here, so
            // that column sorts and shows as a string.
            DGrid.DataSource = (list ?? Enumerable.Empty<ReportGeneratorBusiness>())
                .OrderBy(q => q.Title)
                .Select(q => new Row { Item = q, Title = q.Title, Description = q.Description, Version = q.Version, LastUpdate = PacketParser.Utilities.MiladiToCalendar(q.LastUpdate) })
                .ToList();
        }

        private Task ShowReport()
        {
            // An empty grid has no current row, so nothing opens.
            if (DGrid.CurrentRow?.DataBoundItem is Row row)
            {
                // Passing false keeps the window out of the taskbar, and Show(this) makes it owned
                // by this list.
                var frm = new FRMRPTGenFilter(ContextGuid, row.Item, false, Access);
                frm.Show(this);
            }
            return Task.CompletedTask;
        }

        private sealed class Row
        {
            public ReportGeneratorBusiness Item { get; set; }
            [DisplayName("عنوان")] public string Title { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("نسخه")] public int Version { get; set; }
            [DisplayName("آخرین بروزرسانی")] public string LastUpdate { get; set; }
        }
    }
}
