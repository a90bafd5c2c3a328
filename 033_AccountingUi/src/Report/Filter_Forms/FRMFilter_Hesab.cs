using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.CurrencyTextBox;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Report.Filter_Forms
{
    /// <summary>
    /// The turnover of the accounts of one level (کل، معین یا تفصیلی) between two codes (0: all) and two dates:
    /// each voucher line with its date, number, account, description, debit and credit, or, as a summary, one row
    /// an account with its debit and credit totals and its balance. Under a parent kol (not Guid.Empty) only its
    /// moeins are read.
    /// </summary>
    public class FRMFilter_Hesab : AccountingBaseForm
    {
        private readonly ENHesabLevel _level;
        private readonly Guid _parentGuid;
        private readonly bool _summary;
        private readonly NumericUpDown TXTCode1;
        private readonly NumericUpDown TXTCode2;
        private readonly DateBoxFa TXTDate1;
        private readonly DateBoxFa TXTDate2;
        private readonly DataGridView DGrid;
        private readonly Label LBLSum;
        private CancellationTokenSource _loadToken = new CancellationTokenSource();

        public IMenuAccess Access { get; }

        public FRMFilter_Hesab(string contextGuid, ENHesabLevel level, Guid parentGuid, IMenuAccess access, bool summary = false) : base(contextGuid)
        {
            _level = level;
            _parentGuid = parentGuid;
            _summary = summary;
            Access = access;

            TXTCode1 = new NumericUpDown { Width = 110, Maximum = long.MaxValue };
            TXTCode2 = new NumericUpDown { Width = 110, Maximum = long.MaxValue };
            TXTDate1 = new DateBoxFa { Width = 100, Text = PacketParser.Calendar.MiladiToShamsi(new DateTime(DateTime.Today.Year, 1, 1)) };
            TXTDate2 = new DateBoxFa { Width = 100, Text = PacketParser.Calendar.MiladiToShamsi(DateTime.Today) };
            var btnShow = ListFormParts.NewButton("نمایش (F5)");
            btnShow.Click += async (s, e) => await LoadDataAsync();
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            top.Controls.AddRange(new Control[]
            {
                new Label { Text = PacketParser.Utilities.GetTranslate("از کد"), AutoSize = true }, TXTCode1,
                new Label { Text = PacketParser.Utilities.GetTranslate("تا کد"), AutoSize = true }, TXTCode2,
                new Label { Text = PacketParser.Utilities.GetTranslate("از تاریخ"), AutoSize = true }, TXTDate1,
                new Label { Text = PacketParser.Utilities.GetTranslate("تا تاریخ"), AutoSize = true }, TXTDate2, btnShow
            });
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in DGrid.Columns)
                    if (column.ValueType == typeof(decimal))
                        column.DefaultCellStyle.Format = "N0";
            };
            LBLSum = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            Controls.Add(DGrid);
            Controls.Add(top);
            Controls.Add(LBLSum);

            var levelName = level switch { ENHesabLevel.Kol => "کل", ENHesabLevel.Moein => "معین", _ => "تفصیلی" };
            ListFormParts.SetLook(this, (summary ? "جمع حساب های " : "گردش حساب های ") + levelName, 980, 560, centerParent: false);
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

        private async Task LoadDataAsync()
        {
            try
            {
                _loadToken.Cancel();
                _loadToken = new CancellationTokenSource();
                var token = _loadToken.Token;
                long? code1 = TXTCode1.Value == 0 ? null : (long)TXTCode1.Value;
                long? code2 = TXTCode2.Value == 0 ? null : (long)TXTCode2.Value;
                var list = await SanadBusiness.GetAllGardeshSanadAsync(ContextGuid, _level, TXTDate1.MiladiDate.Date, TXTDate2.MiladiDate.Date.AddDays(1).AddTicks(-1),
                    code1, code2, null, _parentGuid == Guid.Empty ? null : _parentGuid, token: token) ?? new List<SanadDetReportBusiness>();
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var rows = list.Select(q => new Row
                {
                    DateSh = PacketParser.Calendar.MiladiToShamsi(q.DateM),
                    SanadNo = q.SanadNo,
                    Code = _level switch { ENHesabLevel.Kol => q.CodeKol, ENHesabLevel.Moein => q.CodeMoein, _ => q.CodeTafsil },
                    Name = _level switch { ENHesabLevel.Kol => q.KolName, ENHesabLevel.Moein => q.MoeinName, _ => q.TafsilName },
                    Description = q.Description,
                    Debit = q.Debit,
                    Credit = q.Credit
                }).ToList();
                if (_summary)
                    DGrid.DataSource = rows.GroupBy(q => q.Code).OrderBy(g => g.Key).Select(g => new SumRow
                    {
                        Code = g.Key,
                        Name = g.First().Name,
                        Debit = g.Sum(q => q.Debit),
                        Credit = g.Sum(q => q.Credit),
                        Remain = g.Sum(q => q.Debit) - g.Sum(q => q.Credit)
                    }).ToList();
                else
                    DGrid.DataSource = rows;
                decimal debit = rows.Sum(q => q.Debit), credit = rows.Sum(q => q.Credit);
                LBLSum.Text = PacketParser.Utilities.GetTranslate("جمع بدهکار") + ": " + debit.ToString("N0") + "    " +
                              PacketParser.Utilities.GetTranslate("جمع بستانکار") + ": " + credit.ToString("N0") + "    " +
                              PacketParser.Utilities.GetTranslate("مانده") + ": " + Math.Abs(debit - credit).ToString("N0") + " " +
                              PacketParser.Utilities.AccountTashkhis(debit - credit);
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

        private sealed class Row
        {
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("شماره سند")] public string SanadNo { get; set; }
            [DisplayName("کد حساب")] public long Code { get; set; }
            [DisplayName("نام حساب")] public string Name { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("بدهکار")] public decimal Debit { get; set; }
            [DisplayName("بستانکار")] public decimal Credit { get; set; }
        }

        private sealed class SumRow
        {
            [DisplayName("کد حساب")] public long Code { get; set; }
            [DisplayName("نام حساب")] public string Name { get; set; }
            [DisplayName("جمع بدهکار")] public decimal Debit { get; set; }
            [DisplayName("جمع بستانکار")] public decimal Credit { get; set; }
            [DisplayName("مانده")] public decimal Remain { get; set; }
        }
    }
}
