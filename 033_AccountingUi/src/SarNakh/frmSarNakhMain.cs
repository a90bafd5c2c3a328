/*
 * Shows the SarNakh report rows that match one filter in a grid of seven bound columns. ReadAsync
 * loads them through SarNakhBusiness.GetAllAsync, and a double click reloads the full record by
 * Guid and opens it in frmSarNakh.
 */
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using AccountingUi.UC;
using EntityCache.Business.Global.Tasks;
using EntityCache.Business.Global.Tasks.SarNakh;

namespace AccountingUi.SarNakh
{
    /// <summary>
    /// The list of the SarNakh tasks that the filter (frmSarNakhFilter) gathered, read by SarNakhBusiness.GetAllAsync;
    /// a double click opens the task in frmSarNakh.
    /// </summary>
    public class frmSarNakhMain : ListWindowBase
    {
        private readonly SarNakhFilter _filter;

        public frmSarNakhMain(string contextGuid, SarNakhFilter filter) : base(contextGuid, "سرنخ ها", 900, 500)
        {
            // A null filter becomes a new SarNakhFilter, so ReadAsync always has one to pass.
            _filter = filter ?? new SarNakhFilter();
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.CreationDateSh), "تاریخ");
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.Company), "شرکت");
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.FullName), "نام");
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.CashierName), "فرستنده");
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.IntroName), "ارجاع به");
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.StatusName), "وضعیت");
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.Description), "توضیحات");
        }

        /// <summary>
        /// Rows are sorted newest first by CreationDate; a null result from GetAllAsync stays null
        /// rather than becoming an empty list.
        /// </summary>
        protected override async Task<IList> ReadAsync()
            => (await SarNakhBusiness.GetAllAsync(ContextGuid, _filter))?.OrderByDescending(q => q.CreationDate).ToList();

        protected override async Task OnRowDoubleClickAsync()
        {
            var row = Selected<SarNakhReportBusiness>();
            // Nothing opens when no row is selected or no stored record has the row's Guid.
            var cls = row == null ? null : await SarNakhBusiness.GetAsync(ContextGuid, row.Guid);
            if (cls != null)
                new frmSarNakh(ContextGuid, cls).ShowDialog(this);
        }
    }
}
