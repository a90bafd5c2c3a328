using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Report.Sorthaye_Mali
{
    /// <summary>
    /// The moein ledger (دفتر معین): the voucher lines of the moeins between two codes (null: all; under one kol
    /// where given) between two dates, or of the last days where given, each moein's lines in date order with the
    /// moein's balance after each line, and the totals under the grid.
    /// </summary>
    public class DaftarMoein : AccountingBaseForm
    {
        private readonly DateTime? _date1;
        private readonly DateTime? _date2;
        private readonly long? _code1;
        private readonly long? _code2;
        private readonly Guid? _kolGuid;
        private readonly DataGridView DGrid;
        private readonly Label LBLSum;

        public IMenuAccess Access { get; }

        public DaftarMoein(string contextGuid, DateTime? date1, DateTime? date2, long? code1, long? code2, Guid? kolGuid, int? lastDays,
            IMenuAccess access) : base(contextGuid)
        {
            _date1 = lastDays.HasValue ? DateTime.Today.AddDays(-lastDays.Value) : date1;
            _date2 = lastDays.HasValue ? DateTime.Now : date2;
            _code1 = code1 == 0 ? null : code1;
            _code2 = code2 == 0 ? null : code2;
            _kolGuid = kolGuid == Guid.Empty ? null : kolGuid;
            Access = access;
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in DGrid.Columns)
                    if (column.ValueType == typeof(decimal))
                        column.DefaultCellStyle.Format = "N0";
            };
            LBLSum = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            Controls.Add(DGrid);
            Controls.Add(LBLSum);
            ListFormParts.SetLook(this, "دفتر معین", 1000, 560);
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
                var list = await SanadBusiness.GetAllGardeshSanadAsync(ContextGuid, ENHesabLevel.Moein, _date1, _date2, _code1, _code2, null, _kolGuid)
                           ?? new List<SanadDetReportBusiness>();
                if (IsDisposed)
                    return;
                var rows = new List<Row>();
                foreach (var moein in list.GroupBy(q => q.CodeMoein).OrderBy(g => g.Key))
                {
                    decimal remain = 0;
                    foreach (var q in moein.OrderBy(q => q.DateM))
                    {
                        remain += q.Debit - q.Credit;
                        rows.Add(new Row
                        {
                            CodeMoein = q.CodeMoein, MoeinName = q.MoeinName, DateSh = PacketParser.Calendar.MiladiToShamsi(q.DateM), SanadNo = q.SanadNo,
                            Description = q.Description, Debit = q.Debit, Credit = q.Credit, Remain = Math.Abs(remain),
                            Tashkhis = PacketParser.Utilities.AccountTashkhis(remain)
                        });
                    }
                }
                DGrid.DataSource = rows;
                decimal debit = rows.Sum(q => q.Debit), credit = rows.Sum(q => q.Credit);
                LBLSum.Text = PacketParser.Utilities.GetTranslate("جمع بدهکار") + ": " + debit.ToString("N0") + "    " +
                              PacketParser.Utilities.GetTranslate("جمع بستانکار") + ": " + credit.ToString("N0") + "    " +
                              PacketParser.Utilities.GetTranslate("مانده") + ": " + PacketParser.Utilities.AccountFormated(debit - credit);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            [DisplayName("کد معین")] public long CodeMoein { get; set; }
            [DisplayName("نام معین")] public string MoeinName { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("شماره سند")] public string SanadNo { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("بدهکار")] public decimal Debit { get; set; }
            [DisplayName("بستانکار")] public decimal Credit { get; set; }
            [DisplayName("مانده")] public decimal Remain { get; set; }
            [DisplayName("تشخیص")] public string Tashkhis { get; set; }
        }
    }
}
