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
    /// The tafsil ledger (دفتر تفصیل), as the moein ledger DaftarMoein shows moeins: the voucher lines of the tafsils
    /// between two codes between two dates, each tafsil's lines in date order with its balance after each line, and
    /// the totals under the grid.
    /// </summary>
    public class DaftarTafsil : ReportGridForm
    {
        private readonly DateTime? _date1;
        private readonly DateTime? _date2;
        private readonly long? _code1;
        private readonly long? _code2;

        public DaftarTafsil(string contextGuid, DateTime? date1, DateTime? date2, long code1, long code2, IMenuAccess access)
            : base(contextGuid, access, "دفتر تفصیل", 1000, 560, "N0", withSum: true)
        {
            _date1 = date1;
            _date2 = date2;
            _code1 = code1 == 0 ? null : code1;
            _code2 = code2 == 0 ? null : code2;
        }

        protected override async Task LoadReportAsync()
        {
            var list = await SanadBusiness.GetAllGardeshSanadAsync(ContextGuid, ENHesabLevel.Tafsil, _date1, _date2, _code1, _code2, null)
                       ?? new List<SanadDetReportBusiness>();
            if (IsDisposed)
                return;
            var rows = new List<Row>();
            foreach (var tafsil in list.GroupBy(q => q.CodeTafsil).OrderBy(g => g.Key))
            {
                decimal remain = 0;
                foreach (var q in tafsil.OrderBy(q => q.DateM))
                {
                    remain += q.Debit - q.Credit;
                    rows.Add(new Row
                    {
                        CodeTafsil = q.CodeTafsil, TafsilName = q.TafsilName, DateSh = PacketParser.Calendar.MiladiToShamsi(q.DateM), SanadNo = q.SanadNo,
                        Description = q.Description, Debit = q.Debit, Credit = q.Credit, Remain = Math.Abs(remain),
                        Tashkhis = PacketParser.Utilities.AccountTashkhis(remain)
                    });
                }
            }
            DGrid.DataSource = rows;
            decimal debit = rows.Sum(q => q.Debit), credit = rows.Sum(q => q.Credit);
            ShowSums(("جمع بدهکار", debit.ToString("N0")), ("جمع بستانکار", credit.ToString("N0")),
                ("مانده", PacketParser.Utilities.AccountFormated(debit - credit)));
        }

        private sealed class Row
        {
            [DisplayName("کد تفصیل")] public long CodeTafsil { get; set; }
            [DisplayName("نام تفصیل")] public string TafsilName { get; set; }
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
