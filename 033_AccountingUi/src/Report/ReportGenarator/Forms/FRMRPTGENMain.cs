using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom;
using Serilog;

namespace AccountingUi.Report.ReportGenarator.Forms
{
    /// <summary>
    /// The report generator's reports (گزارش ساز): every stored report with its description, version and last
    /// update. Show (Enter, or a double click) opens the chosen report's parameter window (FRMRPTGenFilter).
    /// </summary>
    public class FRMRPTGENMain : AccountingBaseForm
    {
        private readonly IMenuAccess _access;
        private readonly DataGridView DGrid;

        public FRMRPTGENMain(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            _access = access;
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) ShowReport(); };
            var buttons = ListFormParts.NewButtonBar();
            var btnShow = ListFormParts.NewButton("نمایش (Enter)");
            btnShow.Click += (s, e) => ShowReport();
            buttons.Controls.Add(btnShow);
            Controls.Add(DGrid);
            Controls.Add(buttons);

            ListFormParts.SetLook(this, "گزارش ساز", 760, 480, centerParent: false);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    ShowReport();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await ReportGeneratorBusiness.GetAllAsync(ContextGuid, true);
                if (IsDisposed)
                    return;
                DGrid.DataSource = (list ?? Enumerable.Empty<ReportGeneratorBusiness>())
                    .OrderBy(q => q.Title)
                    .Select(q => new Row { Item = q, Title = q.Title, Description = q.Description, Version = q.Version, LastUpdate = PacketParser.Utilities.MiladiToCalendar(q.LastUpdate) })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void ShowReport()
        {
            try
            {
                if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                    return;
                var frm = new FRMRPTGenFilter(ContextGuid, row.Item, false, _access);
                frm.Show(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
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
