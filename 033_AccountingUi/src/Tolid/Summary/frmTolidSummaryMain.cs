/*
 * Shows the production summaries that match a filter in a read-only grid. The query runs once,
 * when the form loads, and its rows are sorted newest first and reduced to four columns. Escape
 * closes the form.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Tolid.Summary;
using FormCustom;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Tolid.Summary
{
    /// <summary>
    /// The production summaries (خلاصه تولید) the filter finds, newest first: number, date, description and user.
    /// </summary>
    public class frmTolidSummaryMain : AccountingBaseForm
    {
        private readonly TolidSummaryFilter _filter;
        private readonly DataGridView DGrid;

        public frmTolidSummaryMain(string contextGuid, TolidSummaryFilter filter) : base(contextGuid)
        {
            // A null filter is replaced by a default TolidSummaryFilter, so the load query always
            // receives one.
            _filter = filter ?? new TolidSummaryFilter();
            DGrid = ListFormParts.NewGrid();
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "خلاصه تولید", 760, 480);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var list = await TolidSummaryBusiness.GetAllAsync(ContextGuid, _filter);
                // Results that arrive after the form is closed are dropped.
                if (IsDisposed)
                    return;
                // A null result shows an empty grid. Rows are sorted by DateM rather than the
                // DateSh text, and CashierName fills the user column.
                DGrid.DataSource = (list ?? Enumerable.Empty<TolidSummaryReportBusiness>()).OrderByDescending(q => q.DateM)
                    .Select(q => new Row { Id2 = q.Id2, DateSh = q.DateSh, Description = q.Description, CashierName = q.CashierName })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            [DisplayName("شماره")] public int Id2 { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("کاربر")] public string CashierName { get; set; }
        }
    }
}
