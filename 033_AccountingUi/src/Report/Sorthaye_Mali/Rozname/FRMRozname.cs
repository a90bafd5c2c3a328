/*
 * Shows the journal as a grid. A filter fixed at construction goes to
 * SanadBusiness.GetAllRoznameSanadDetAsync whenever the base form runs LoadReportAsync. The lines
 * are ordered by date and then voucher number, turned into display rows with Shamsi dates, and
 * bound to DGrid, with their debit and credit totals shown beneath.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Filters;

namespace AccountingUi.Report.Sorthaye_Mali.Rozname
{
    /// <summary>
    /// The journal (دفتر روزنامه) between two dates: every voucher line by date and voucher number, with its kol,
    /// moein and tafsil, description, debit and credit, and the totals under them.
    /// </summary>
    public class FRMRozname : ReportGridForm
    {
        private readonly RoznameFilter _filter;

        /// <summary>
        /// The date-only overload builds a RoznameFilter holding just the two dates and chains to
        /// the filter constructor, so both paths load through the same _filter.
        /// </summary>
        public FRMRozname(string contextGuid, DateTime date1, DateTime date2, IMenuAccess access)
            : this(contextGuid, new RoznameFilter { DateFrom = date1, DateTo = date2 }, access)
        {
        }

        // The journal filter (frmRoznameFilter) hands its whole filter: dates, account codes, one moein or tafsil.
        public FRMRozname(string contextGuid, RoznameFilter filter, IMenuAccess access)
            : base(contextGuid, access, "دفتر روزنامه", 1000, 560, "N0", withSum: true)
        {
            _filter = filter;
        }

        protected override async Task LoadReportAsync()
        {
            // A null result is treated as an empty list, so the grid empties and both totals show
            // 0.
            var list = await SanadBusiness.GetAllRoznameSanadDetAsync(ContextGuid, _filter) ?? new List<SanadDetReportBusiness>();
            // The await can finish after the form has closed, and returning here keeps the code
            // from touching a disposed grid.
            if (IsDisposed)
                return;
            // The sort uses the raw Miladi date before it becomes Shamsi text, so rows follow true
            // chronological order rather than string order.
            var rows = list.OrderBy(q => q.DateM).ThenBy(q => q.SanadNo).Select(q => new Row
            {
                DateSh = PacketParser.Calendar.MiladiToShamsi(q.DateM), SanadNo = q.SanadNo, Kol = q.KolName, Moein = q.MoeinName, Tafsil = q.TafsilName,
                Description = q.Description, Debit = q.Debit, Credit = q.Credit
            }).ToList();
            DGrid.DataSource = rows;
            // The totals are summed from the bound rows, so they match what the grid shows. N0
            // rounds to whole numbers with group separators, so 1234567.6 shows as 1,234,568.
            ShowSums(("جمع بدهکار", rows.Sum(q => q.Debit).ToString("N0")), ("جمع بستانکار", rows.Sum(q => q.Credit).ToString("N0")));
        }

        private sealed class Row
        {
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("شماره سند")] public string SanadNo { get; set; }
            [DisplayName("کل")] public string Kol { get; set; }
            [DisplayName("معین")] public string Moein { get; set; }
            [DisplayName("تفصیلی")] public string Tafsil { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("بدهکار")] public decimal Debit { get; set; }
            [DisplayName("بستانکار")] public decimal Credit { get; set; }
        }
    }
}
