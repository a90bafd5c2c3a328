/*
 * Builds a ledger grid with a running balance for one account level. The constructors fix the
 * level, title and filters once, turning "all" markers into null. LoadReportAsync then fetches the
 * voucher lines from SanadBusiness and groups them by moein code, or by tafsil code when the level
 * is Tafsil. It walks each group in date order, accumulating debit minus credit, and ends with the
 * sum strip under the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;

namespace AccountingUi.Report.Sorthaye_Mali
{
    /// <summary>
    /// The moein ledger (دفتر معین): the voucher lines of the moeins between two codes (null: all; under one kol
    /// where given) between two dates, or of the last days where given, each moein's lines in date order with the
    /// moein's balance after each line, and the totals under the grid.
    /// </summary>
    public class DaftarMoein : ReportGridForm
    {
        /// <summary>
        /// Filters fixed at construction; a null date, code or kol is passed to the query as no
        /// bound.
        /// </summary>
        private readonly DateTime? _date1;
        private readonly DateTime? _date2;
        private readonly long? _code1;
        private readonly long? _code2;
        private readonly Guid? _kolGuid;
        private readonly ENHesabLevel _level;

        /// <summary>
        /// Fixes the level to Moein and the moein title; DaftarTafsil goes through the protected
        /// constructor with ENHesabLevel.Tafsil instead.
        /// </summary>
        public DaftarMoein(string contextGuid, DateTime? date1, DateTime? date2, long? code1, long? code2, Guid? kolGuid, int? lastDays,
            IMenuAccess access) : this(contextGuid, ENHesabLevel.Moein, "دفتر معین", date1, date2, code1, code2, kolGuid, lastDays, access)
        {
        }

        /// <summary>The ledger of another level (the tafsil ledger DaftarTafsil): its accounts' lines grouped by their code.</summary>
        protected DaftarMoein(string contextGuid, ENHesabLevel level, string title, DateTime? date1, DateTime? date2, long? code1, long? code2,
            Guid? kolGuid, int? lastDays, IMenuAccess access) : base(contextGuid, access, title, 1000, 560, "N0", withSum: true)
        {
            _level = level;
            // When lastDays is given it overrides both dates: lastDays 7 runs from midnight seven
            // days back up to the current moment, so today's lines so far are included.
            _date1 = lastDays.HasValue ? DateTime.Today.AddDays(-lastDays.Value) : date1;
            _date2 = lastDays.HasValue ? DateTime.Now : date2;
            // Zero codes and Guid.Empty become null, because DaftarTafsil passes non-nullable
            // codes where 0 means every account.
            _code1 = code1 == 0 ? null : code1;
            _code2 = code2 == 0 ? null : code2;
            _kolGuid = kolGuid == Guid.Empty ? null : kolGuid;
        }

        protected override async Task LoadReportAsync()
        {
            // A null result becomes an empty list, so the grid is cleared and the sums show zero
            // rather than failing.
            var list = await SanadBusiness.GetAllGardeshSanadAsync(ContextGuid, _level, _date1, _date2, _code1, _code2, null, _kolGuid)
                       ?? new List<SanadDetReportBusiness>();
            // The form may have been closed during the await, and binding the grid then would
            // touch a disposed control.
            if (IsDisposed)
                return;
            var rows = new List<Row>();
            var isTafsil = _level == ENHesabLevel.Tafsil;
            // Codes are listed in ascending order, and each code's lines stay together.
            foreach (var moein in list.GroupBy(q => isTafsil ? q.CodeTafsil : q.CodeMoein).OrderBy(g => g.Key))
            {
                // The balance restarts at zero for each code: debit 100, credit 30, credit 120
                // give remain 100, 70, -50, shown as 100, 70, 50. The signed value goes to
                // AccountTashkhis, so the sign lives only in the Tashkhis column.
                decimal remain = 0;
                foreach (var q in moein.OrderBy(q => q.DateM))
                {
                    remain += q.Debit - q.Credit;
                    rows.Add(new Row
                    {
                        Code = moein.Key, Name = isTafsil ? q.TafsilName : q.MoeinName, DateSh = PacketParser.Calendar.MiladiToShamsi(q.DateM), SanadNo = q.SanadNo,
                        Description = q.Description, Debit = q.Debit, Credit = q.Credit, Remain = Math.Abs(remain),
                        Tashkhis = PacketParser.Utilities.AccountTashkhis(remain)
                    });
                }
            }
            DGrid.DataSource = rows;
            // Row's headers name moein columns, so the tafsil ledger relabels them; the Contains
            // check avoids indexing a column the grid did not generate.
            if (isTafsil && DGrid.Columns.Contains(nameof(Row.Code)))
            {
                DGrid.Columns[nameof(Row.Code)].HeaderText = "کد تفصیل";
                DGrid.Columns[nameof(Row.Name)].HeaderText = "نام تفصیل";
            }
            // Totals cover every row across all codes, and the balance is their signed difference
            // formatted by AccountFormated.
            decimal debit = rows.Sum(q => q.Debit), credit = rows.Sum(q => q.Credit);
            ShowSums(("جمع بدهکار", debit.ToString("N0")), ("جمع بستانکار", credit.ToString("N0")),
                ("مانده", PacketParser.Utilities.AccountFormated(debit - credit)));
        }

        /// <summary>
        /// Grid row; its DisplayName attributes supply the Persian column headers.
        /// </summary>
        private sealed class Row
        {
            [DisplayName("کد معین")] public long Code { get; set; }
            [DisplayName("نام معین")] public string Name { get; set; }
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
