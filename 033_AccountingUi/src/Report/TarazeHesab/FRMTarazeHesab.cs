/*
 * Shows the trial balance with a column layout chosen at construction. The constructor adds bound
 * columns for the count asked. LoadReportAsync fetches TarazHesabBusiness rows for the filter,
 * drops heading rows, picks code and name by the filter's level, sorts by code and binds the
 * result. Every Row carries all amounts, so columns that were not added are simply not shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Report;
using PacketParser.Entities;
using PacketParser.Filters;

namespace AccountingUi.Report.TarazeHesab
{
    /// <summary>
    /// The trial balance (تراز آزمایشی) the filter asks for, at its level (kol, moein or tafsil): each account with
    /// its debit and credit in as many columns as asked: 2 the closing balance, 3 the period's turnover and the
    /// balance, 4 the turnover and the closing balance, 6 or 8 also the opening balance; the totals under them.
    /// </summary>
    public class FRMTarazeHesab : ReportGridForm
    {
        private readonly TarazHesabFilter _filter;
        private readonly short _columnCount;

        /// <summary>
        /// A missing or non-positive ColumnCount falls back to 8. A null filter also yields 8 here
        /// and is then rejected by the chained constructor's null check.
        /// </summary>
        public FRMTarazeHesab(string contextGuid, TarazHesabFilter filter, IMenuAccess access)
            : this(contextGuid, filter, filter?.ColumnCount > 0 ? filter.ColumnCount : (short)8, access)
        {
        }

        public FRMTarazeHesab(string contextGuid, TarazHesabFilter filter, short columnCount, IMenuAccess access)
            : base(contextGuid, access, "تراز آزمایشی", 1000, 560, null, withSum: true, autoGenerateColumns: false)
        {
            _filter = filter ?? throw new ArgumentNullException(nameof(filter));
            _columnCount = columnCount;
            DGrid.AddBoundColumn(nameof(Row.Code), "کد");
            DGrid.AddBoundColumn(nameof(Row.Name), "نام حساب");
            // The thresholds nest. A count of 2 (or 1) gives code, name and the closing pair. A
            // count of 3 adds turnover and a single Remain column in place of the closing pair.
            // Counts of 4 and 5 give turnover plus the closing pair. A count of 6 or more adds the
            // opening pair, so 6 and 8 produce the same eight columns.
            if (columnCount >= 6)
            {
                DGrid.AddBoundColumn(nameof(Row.SD_Debit), "بدهکار ابتدای دوره");
                DGrid.AddBoundColumn(nameof(Row.SD_Credit), "بستانکار ابتدای دوره");
            }
            if (columnCount >= 3)
            {
                DGrid.AddBoundColumn(nameof(Row.DD_Debit), "گردش بدهکار");
                DGrid.AddBoundColumn(nameof(Row.DD_Credit), "گردش بستانکار");
            }
            if (columnCount == 3)
                DGrid.AddBoundColumn(nameof(Row.Remain), "مانده");
            else
            {
                DGrid.AddBoundColumn(nameof(Row.ED_Debit), "مانده بدهکار");
                DGrid.AddBoundColumn(nameof(Row.ED_Credit), "مانده بستانکار");
            }
            // Every column past index 1 holds an amount, so only code and name escape N0. Remain
            // is a string, so the format leaves it unchanged.
            foreach (DataGridViewColumn column in DGrid.Columns)
                if (column.Index > 1)
                    column.DefaultCellStyle.Format = "N0";
        }

        protected override async Task LoadReportAsync()
        {
            // Rows flagged IsHead are removed before binding, so they neither appear in the grid
            // nor enter the totals.
            var list = (await TarazHesabBusiness.GetAllAsync(ContextGuid, _filter) ?? new List<TarazHesabBusiness>()).Where(q => !q.IsHead).ToList();
            if (IsDisposed)
                return;
            // Any level other than kol or moein, tafsil included, takes the tafsil code and name.
            // Rows are ordered by the numeric Code, so 99 comes before 101.
            var rows = list.Select(q => new Row
            {
                Code = _filter.Type switch { TarazType.TarazKol => q.KolCode, TarazType.TarazMoein => q.MoeinCode, _ => q.TafsilCode },
                Name = _filter.Type switch { TarazType.TarazKol => q.KolName, TarazType.TarazMoein => q.MoeinName, _ => q.TafsilName },
                SD_Debit = q.SD_Debit, SD_Credit = q.SD_Credit, DD_Debit = q.DD_Debit, DD_Credit = q.DD_Credtit,
                ED_Debit = q.ED_Debit, ED_Credit = q.ED_Credit, Remain = PacketParser.Utilities.AccountFormated(q.ED_Debit - q.ED_Credit)
            }).OrderBy(q => q.Code).ToList();
            DGrid.DataSource = rows;
            // Only turnover and closing sums are shown. Opening-balance sums are left out even
            // when those columns are visible.
            ShowSums(("جمع گردش بدهکار", rows.Sum(q => q.DD_Debit).ToString("N0")), ("جمع گردش بستانکار", rows.Sum(q => q.DD_Credit).ToString("N0")),
                ("جمع مانده بدهکار", rows.Sum(q => q.ED_Debit).ToString("N0")), ("جمع مانده بستانکار", rows.Sum(q => q.ED_Credit).ToString("N0")));
        }

        private sealed class Row
        {
            [DisplayName("کد")] public long Code { get; set; }
            [DisplayName("نام حساب")] public string Name { get; set; }
            public decimal SD_Debit { get; set; }
            public decimal SD_Credit { get; set; }
            public decimal DD_Debit { get; set; }
            public decimal DD_Credit { get; set; }
            public decimal ED_Debit { get; set; }
            public decimal ED_Credit { get; set; }
            public string Remain { get; set; }
        }
    }
}
