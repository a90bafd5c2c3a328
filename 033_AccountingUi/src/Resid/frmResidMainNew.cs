/*
 * Lists the receipts that match a filter in a grid, newest first, and opens the selected one for
 * editing. LoadReportAsync gets compact receipts from ResidBusiness, sorts them by DateM, and maps
 * each one to a Row whose DisplayName attributes set the column headers. EditAsync loads the full
 * receipt for the selected row, shows it in frmResidNew, and then reloads the grid.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report;
using EntityCache.Business.Accounting;
using PacketParser.Filters;

namespace AccountingUi.Resid
{
    /// <summary>
    /// The receipts of goods left for repair (رسیدها) the filter finds, newest first: number, date, customer,
    /// product, request, state, price and what is left to pay. Edit (Enter or a double click) opens the receipt
    /// (frmResidNew); the list reloads after.
    /// </summary>
    public class frmResidMainNew : ReportGridForm
    {
        private readonly ResidFilter _filter;

        public frmResidMainNew(string contextGuid, IMenuAccess access, ResidFilter filter)
            : base(contextGuid, access, "لیست رسیدها", 1000, 540, "N0", withSum: false, hiddenColumn: nameof(Row.Guid))
        {
            // A null filter is replaced by a default-constructed ResidFilter, so _filter is never
            // null.
            _filter = filter ?? new ResidFilter();
            AddAction(null, Keys.Enter, EditAsync, onDoubleClick: true);
        }

        protected override async Task LoadReportAsync()
        {
            var list = await ResidBusiness.GetAllAsync(ContextGuid, _filter, CancellationToken.None);
            // The form may have closed while the query ran, so the grid is not touched after
            // disposal.
            if (IsDisposed)
                return;
            // A null result gives an empty grid. Rows are sorted by the Gregorian DateM before it
            // is turned into the Shamsi text shown in DateSh.
            DGrid.DataSource = (list ?? Enumerable.Empty<ResidCompactBusiness>().ToList()).OrderByDescending(q => q.DateM)
                .Select(q => new Row
                {
                    Guid = q.Guid, ID2 = q.ID2, DateSh = PacketParser.Calendar.MiladiToShamsi(q.DateM), TafsilName = q.TafsilName, PrdName = q.PrdName,
                    Darkhast = q.Darkhast, State = q.StateDisplay, Price = q.Price, Mandeh = q.Mandeh
                }).ToList();
        }

        private async Task EditAsync()
        {
            // Does nothing when no row is current or the current row is not bound to a Row.
            if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                return;
            var resid = await ResidBusiness.GetAsync(ContextGuid, row.Guid);
            // If the receipt can no longer be loaded, the method returns without showing the form
            // or reloading the grid.
            if (resid == null)
                return;
            using (var frm = new frmResidNew(ContextGuid, resid, Access))
                await frm.ShowAsync(this);
            await ReloadAsync();
        }

        /// <summary>
        /// Guid has no DisplayName and is hidden through the hiddenColumn argument, but it is still
        /// needed to fetch the receipt.
        /// </summary>
        private sealed class Row
        {
            public Guid Guid { get; set; }
            [DisplayName("شماره")] public long ID2 { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("مشتری")] public string TafsilName { get; set; }
            [DisplayName("کالا")] public string PrdName { get; set; }
            [DisplayName("درخواست")] public string Darkhast { get; set; }
            [DisplayName("وضعیت")] public string State { get; set; }
            [DisplayName("مبلغ")] public decimal Price { get; set; }
            [DisplayName("مانده")] public decimal Mandeh { get; set; }
        }
    }
}
