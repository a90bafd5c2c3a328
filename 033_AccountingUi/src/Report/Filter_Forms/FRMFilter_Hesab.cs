/*
 * Shows a turnover report for accounts of one level, either one row per voucher line or, in
 * summary mode, one row per account. The constructor builds two code boxes and hands LoadDataAsync
 * to AddFilterStrip as the loader, which is called with the two dates and a cancellation token.
 * The loader queries SanadBusiness for voucher lines, projects each into a Row, and binds either
 * those rows or per-code SumRows to DGrid. The debit, credit and balance totals below the grid
 * always come from the line rows, so they are the same in both modes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;

namespace AccountingUi.Report.Filter_Forms
{
    /// <summary>
    /// The turnover of the accounts of one level (کل، معین یا تفصیلی) between two codes (0: all) and two dates:
    /// each voucher line with its date, number, account, description, debit and credit, or, as a summary, one row
    /// an account with its debit and credit totals and its balance. Under a parent kol (not Guid.Empty) only its
    /// moeins are read.
    /// </summary>
    public class FRMFilter_Hesab : ReportGridForm
    {
        private readonly ENHesabLevel _level;
        private readonly Guid _parentGuid;
        private readonly bool _summary;
        /// <summary>
        /// Both code boxes accept 0 to long.MaxValue. A value of 0 means that side of the code
        /// range is left open.
        /// </summary>
        private readonly NumericUpDown TXTCode1;
        private readonly NumericUpDown TXTCode2;

        /// <summary>
        /// The title is built before the base constructor runs, so it uses the static LevelName.
        /// "N0" is the grid's number format, and withSum asks the base form for the totals area
        /// that ShowSums fills.
        /// </summary>
        public FRMFilter_Hesab(string contextGuid, ENHesabLevel level, Guid parentGuid, IMenuAccess access, bool summary = false)
            : base(contextGuid, access, (summary ? "جمع حساب های " : "گردش حساب های ") + LevelName(level), 980, 560, "N0", withSum: true,
                centerParent: false)
        {
            _level = level;
            _parentGuid = parentGuid;
            _summary = summary;

            TXTCode1 = new NumericUpDown { Width = 110, Maximum = long.MaxValue };
            TXTCode2 = new NumericUpDown { Width = 110, Maximum = long.MaxValue };
            AddFilterStrip(LoadDataAsync, ("از کد", TXTCode1), ("تا کد", TXTCode2));
        }

        /// <summary>
        /// Any level other than Kol or Moein is named تفصیلی, matching how LoadDataAsync picks the
        /// code and name fields.
        /// </summary>
        private static string LevelName(ENHesabLevel level) => level switch { ENHesabLevel.Kol => "کل", ENHesabLevel.Moein => "معین", _ => "تفصیلی" };

        /// <summary>Nothing is read before Show.</summary>
        protected override Task LoadReportAsync() => Task.CompletedTask;

        private async Task LoadDataAsync(DateTime date1, DateTime date2, CancellationToken token)
        {
            // A box left at 0 becomes null, so no bound is set on that side. For example, 0 and
            // 500 read codes up to 500 with no lower limit.
            long? code1 = TXTCode1.Value == 0 ? null : (long)TXTCode1.Value;
            long? code2 = TXTCode2.Value == 0 ? null : (long)TXTCode2.Value;
            // Guid.Empty is passed on as null, so no parent filter is applied. A null result is
            // replaced by an empty list, so an empty grid and zero totals are shown instead of an
            // exception.
            var list = await SanadBusiness.GetAllGardeshSanadAsync(ContextGuid, _level, date1, date2,
                code1, code2, null, _parentGuid == Guid.Empty ? null : _parentGuid, token: token) ?? new List<SanadDetReportBusiness>();
            // The await may finish after the form is closed or after the token is cancelled.
            // Returning here keeps a stale result off the grid and keeps a disposed form from
            // being touched.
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
            // Summary rows are grouped by code and sorted by it. Each takes its name from the
            // group's first line. Remain is signed debit minus credit, so lines of 300 debit and
            // 500 credit give -200.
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
            // The balance is shown as an absolute value followed by the label AccountTashkhis
            // gives for the signed difference. For example, debit 500 and credit 800 show 300 with
            // the label for -300.
            ShowSums(("جمع بدهکار", debit.ToString("N0")), ("جمع بستانکار", credit.ToString("N0")),
                ("مانده", Math.Abs(debit - credit).ToString("N0") + " " + PacketParser.Utilities.AccountTashkhis(debit - credit)));
        }

        /// <summary>
        /// The DisplayName attributes supply the grid's column headers when the list is bound.
        /// </summary>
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
