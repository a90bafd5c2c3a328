using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;

namespace AccountingUi.Report.Sorthaye_Mali.TarazTest
{
    /// <summary>
    /// The test of the balance sheet up to a date (تست ترازنامه): each kol with its debit and credit up to that
    /// date, and under them the two totals and their difference, which is zero when the books balance.
    /// </summary>
    public class FRMTarazTest : ReportGridForm
    {
        private readonly DateTime _dateM;

        public FRMTarazTest(string contextGuid, DateTime dateM)
            : base(contextGuid, null, "تست ترازنامه" + " " + PacketParser.Calendar.MiladiToShamsi(dateM), 700, 500, null, withSum: true,
                autoGenerateColumns: false)
        {
            _dateM = dateM;
            DGrid.AddBoundColumn(nameof(SanadDetRoznameKolBusiness.CodeKol), "کد کل");
            DGrid.AddBoundColumn(nameof(SanadDetRoznameKolBusiness.KolName), "نام کل");
            DGrid.AddBoundColumn(nameof(SanadDetRoznameKolBusiness.Debit), "بدهکار");
            DGrid.AddBoundColumn(nameof(SanadDetRoznameKolBusiness.Credit), "بستانکار");
            DGrid.Columns[nameof(SanadDetRoznameKolBusiness.Debit)].DefaultCellStyle.Format = "N0";
            DGrid.Columns[nameof(SanadDetRoznameKolBusiness.Credit)].DefaultCellStyle.Format = "N0";
        }

        protected override async Task LoadReportAsync()
        {
            var list = await SanadBusiness.GetTestTarazNameAsync(ContextGuid, _dateM) ?? new List<SanadDetRoznameKolBusiness>();
            if (IsDisposed)
                return;
            DGrid.DataSource = list.OrderBy(q => q.CodeKol).ToList();
            decimal debit = list.Sum(q => q.Debit), credit = list.Sum(q => q.Credit);
            ShowSums(("جمع بدهکار", debit.ToString("N0")), ("جمع بستانکار", credit.ToString("N0")), ("اختلاف", (debit - credit).ToString("N0")));
        }
    }
}
