using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using PacketParser.BusinessLayer.Models;

namespace AccountingUi.Report.Sorthaye_Mali
{
    /// <summary>
    /// What the two statements of one account against the other level share (FRMRPT_Moein2Tafsils,
    /// FRMRPT_Tafsil2Moeins): the account to report on, the two dates (from the year's start to today at first),
    /// Show (F5), and the grid of the rows with their opening, period and closing debit and credit.
    /// </summary>
    public abstract class MoeinTafsilReportForm : ReportGridForm
    {
        private readonly ComboBox CMBHesab;

        protected MoeinTafsilReportForm(string contextGuid, IMenuAccess access, string title, string hesabTitle, bool showMoein)
            : base(contextGuid, access, title, 900, 520, null, withSum: false, autoGenerateColumns: false, centerParent: false)
        {
            CMBHesab = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };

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

            AddFilterStrip(LoadDataAsync, (hesabTitle, CMBHesab));
        }

        /// <summary>The accounts to choose from, shown by their code and name.</summary>
        protected abstract Task<IEnumerable<KeyValuePair<Guid, string>>> GetHesabsAsync(CancellationToken token);

        /// <summary>The rows of the chosen account between the two dates.</summary>
        protected abstract Task<List<MoeinTafsilReportModel>> GetRowsAsync(Guid hesabGuid, DateTime date1, DateTime date2, CancellationToken token);

        protected override async Task LoadReportAsync()
        {
            var hesabs = (await GetHesabsAsync(LoadToken))?.ToList() ?? new List<KeyValuePair<Guid, string>>();
            if (IsDisposed)
                return;
            CMBHesab.DisplayMember = "Value";
            CMBHesab.ValueMember = "Key";
            CMBHesab.DataSource = hesabs;
        }

        private async Task LoadDataAsync(DateTime date1, DateTime date2, CancellationToken token)
        {
            if (CMBHesab.SelectedValue is not Guid hesabGuid)
                return;
            var rows = await GetRowsAsync(hesabGuid, date1, date2, token);
            if (IsDisposed || token.IsCancellationRequested)
                return;
            DGrid.DataSource = rows ?? new List<MoeinTafsilReportModel>();
        }
    }
}
