using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using FormCustom;
using FormCustom.CurrencyTextBox;
using PacketParser.BusinessLayer.Models;
using Serilog;

namespace AccountingUi.Report.Sorthaye_Mali
{
    /// <summary>
    /// What the two statements of one account against the other level share (FRMRPT_Moein2Tafsils,
    /// FRMRPT_Tafsil2Moeins): the account to report on, the two dates (from the year's start to today at first),
    /// Show (F5), and the grid of the rows with their opening, period and closing debit and credit.
    /// </summary>
    public abstract class MoeinTafsilReportForm : AccountingBaseForm
    {
        private readonly ComboBox CMBHesab;
        private readonly DateBoxFa TXTDate1;
        private readonly DateBoxFa TXTDate2;
        private readonly DataGridView DGrid;
        private CancellationTokenSource _loadToken = new CancellationTokenSource();

        public IMenuAccess Access { get; }

        protected MoeinTafsilReportForm(string contextGuid, IMenuAccess access, string title, string hesabTitle, bool showMoein) : base(contextGuid)
        {
            Access = access;
            CMBHesab = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
            TXTDate1 = new DateBoxFa { Width = 100, Text = PacketParser.Calendar.MiladiToShamsi(new DateTime(DateTime.Today.Year, 1, 1)) };
            TXTDate2 = new DateBoxFa { Width = 100, Text = PacketParser.Calendar.MiladiToShamsi(DateTime.Today) };
            var btnShow = ListFormParts.NewButton("نمایش (F5)");
            btnShow.Click += async (s, e) => await LoadDataAsync();
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            top.Controls.AddRange(new Control[]
            {
                new Label { Text = PacketParser.Utilities.GetTranslate(hesabTitle), AutoSize = true }, CMBHesab,
                new Label { Text = PacketParser.Utilities.GetTranslate("از تاریخ"), AutoSize = true }, TXTDate1,
                new Label { Text = PacketParser.Utilities.GetTranslate("تا تاریخ"), AutoSize = true }, TXTDate2, btnShow
            });

            DGrid = ListFormParts.NewGrid(false);
            if (showMoein)
            {
                DGrid.AddBoundColumn(nameof(MoeinTafsilReportModel.MoeinCode), "کد معین");
                DGrid.AddBoundColumn(nameof(MoeinTafsilReportModel.MoeinName), "نام معین");
            }
            else
            {
                DGrid.AddBoundColumn(nameof(MoeinTafsilReportModel.TafsilCode), "کد تفصیلی");
                DGrid.AddBoundColumn(nameof(MoeinTafsilReportModel.TafsilName), "نام تفصیلی");
            }
            DGrid.AddBoundColumn(nameof(MoeinTafsilReportModel.Debit_FD), "بدهکار ابتدای دوره");
            DGrid.AddBoundColumn(nameof(MoeinTafsilReportModel.Credit_FD), "بستانکار ابتدای دوره");
            DGrid.AddBoundColumn(nameof(MoeinTafsilReportModel.Debit_TD), "بدهکار طی دوره");
            DGrid.AddBoundColumn(nameof(MoeinTafsilReportModel.Credit_TD), "بستانکار طی دوره");
            DGrid.AddBoundColumn(nameof(MoeinTafsilReportModel.Debit_ED), "بدهکار پایان دوره");
            DGrid.AddBoundColumn(nameof(MoeinTafsilReportModel.Credit_ED), "بستانکار پایان دوره");
            foreach (DataGridViewColumn column in DGrid.Columns)
                if (column.Name.Contains("_"))
                    column.DefaultCellStyle.Format = "N0";

            Controls.Add(DGrid);
            Controls.Add(top);
            ListFormParts.SetLook(this, title, 900, 520, centerParent: false);
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                {
                    e.Handled = true;
                    await LoadDataAsync();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        /// <summary>The accounts to choose from, shown by their code and name.</summary>
        protected abstract Task<IEnumerable<KeyValuePair<Guid, string>>> GetHesabsAsync(CancellationToken token);

        /// <summary>The rows of the chosen account between the two dates.</summary>
        protected abstract Task<List<MoeinTafsilReportModel>> GetRowsAsync(Guid hesabGuid, DateTime date1, DateTime date2, CancellationToken token);

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var hesabs = (await GetHesabsAsync(_loadToken.Token))?.ToList() ?? new List<KeyValuePair<Guid, string>>();
                if (IsDisposed)
                    return;
                CMBHesab.DisplayMember = "Value";
                CMBHesab.ValueMember = "Key";
                CMBHesab.DataSource = hesabs;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task LoadDataAsync()
        {
            try
            {
                if (CMBHesab.SelectedValue is not Guid hesabGuid)
                    return;
                _loadToken.Cancel();
                _loadToken = new CancellationTokenSource();
                var token = _loadToken.Token;
                var rows = await GetRowsAsync(hesabGuid, TXTDate1.MiladiDate.Date, TXTDate2.MiladiDate.Date.AddDays(1).AddTicks(-1), token);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                DGrid.DataSource = rows ?? new List<MoeinTafsilReportModel>();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _loadToken?.Cancel();
            base.Dispose(disposing);
        }
    }
}
