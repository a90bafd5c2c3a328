using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Global.Tasks;
using EntityCache.Business.Global.Tasks.SarNakh;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.SarNakh
{
    /// <summary>
    /// The list of the SarNakh tasks that the filter (frmSarNakhFilter) gathered, read by SarNakhBusiness.GetAllAsync;
    /// a double click opens the task in frmSarNakh.
    /// </summary>
    public class frmSarNakhMain : CacheBaseForm
    {
        private readonly DataGridView DGrid;
        private readonly SarNakhFilter _filter;

        public frmSarNakhMain(string contextGuid, SarNakhFilter filter) : base(contextGuid)
        {
            _filter = filter ?? new SarNakhFilter();
            DGrid = ListFormParts.NewGrid(false);
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.CreationDateSh), "تاریخ");
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.Company), "شرکت");
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.FullName), "نام");
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.CashierName), "فرستنده");
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.IntroName), "ارجاع به");
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.StatusName), "وضعیت");
            DGrid.AddBoundColumn(nameof(SarNakhReportBusiness.Description), "توضیحات");
            DGrid.CellDoubleClick += async (s, e) => await OpenAsync();
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "سرنخ ها", 900, 500);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var list = await SarNakhBusiness.GetAllAsync(ContextGuid, _filter);
                if (IsDisposed) return;
                DGrid.DataSource = list?.OrderByDescending(q => q.CreationDate).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task OpenAsync()
        {
            try
            {
                if (!(DGrid.CurrentRow?.DataBoundItem is SarNakhReportBusiness row)) return;
                var cls = await SarNakhBusiness.GetAsync(ContextGuid, row.Guid);
                if (cls != null)
                    new frmSarNakh(ContextGuid, cls).ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
