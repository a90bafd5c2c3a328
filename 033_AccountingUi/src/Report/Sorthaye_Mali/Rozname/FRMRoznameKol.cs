/*
 * Shows the journal summed per general account. The two dates kept at construction go to
 * SanadDetRoznameKolBusiness.GetAllRoznameKolSanadDetAsync, with an empty string and default as
 * its last two arguments. The rows are sorted by date, voucher number and kol code, given Shamsi
 * dates, bound to DGrid and totalled underneath.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;

namespace AccountingUi.Report.Sorthaye_Mali.Rozname
{
    /// <summary>
    /// The journal by kol (دفتر روزنامه کل) between two dates: each voucher's debit and credit on each kol, by date
    /// and voucher number, and the totals under them.
    /// </summary>
    public class FRMRoznameKol : ReportGridForm
    {
        private readonly DateTime _date1;
        private readonly DateTime _date2;

        public FRMRoznameKol(string contextGuid, DateTime date1, DateTime date2, IMenuAccess access)
            : base(contextGuid, access, "دفتر روزنامه کل", 900, 540, "N0", withSum: true)
        {
            _date1 = date1;
            _date2 = date2;
        }

        protected override async Task LoadReportAsync()
        {
            // A null result becomes an empty list, which leaves an empty grid and zero totals.
            var list = await SanadDetRoznameKolBusiness.GetAllRoznameKolSanadDetAsync(ContextGuid, _date1, _date2, "", default) ?? new List<SanadDetRoznameKolBusiness>();
            // The form may have been closed while the query ran, so nothing is bound to a disposed
            // grid.
            if (IsDisposed)
                return;
            // Kol code is the third key, so the kols inside one voucher appear in numeric code
            // order, with 11 before 21. The date is sorted before it is converted to Shamsi text.
            var rows = list.OrderBy(q => q.DateM).ThenBy(q => q.SanadNo).ThenBy(q => q.CodeKol).Select(q => new Row
            {
                DateSh = PacketParser.Calendar.MiladiToShamsi(q.DateM), SanadNo = q.SanadNo, CodeKol = q.CodeKol, KolName = q.KolName,
                Debit = q.Debit, Credit = q.Credit
            }).ToList();
            DGrid.DataSource = rows;
            // Both sums come from the same rows the grid shows, formatted N0 like the amount
            // columns.
            ShowSums(("جمع بدهکار", rows.Sum(q => q.Debit).ToString("N0")), ("جمع بستانکار", rows.Sum(q => q.Credit).ToString("N0")));
        }

        private sealed class Row
        {
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("شماره سند")] public int SanadNo { get; set; }
            [DisplayName("کد کل")] public long CodeKol { get; set; }
            [DisplayName("نام کل")] public string KolName { get; set; }
            [DisplayName("بدهکار")] public decimal Debit { get; set; }
            [DisplayName("بستانکار")] public decimal Credit { get; set; }
        }
    }
}
