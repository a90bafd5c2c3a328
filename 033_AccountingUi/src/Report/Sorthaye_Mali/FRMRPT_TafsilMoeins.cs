/*
 * Lists one tafsil's voucher lines across moeins with a single running balance. The constructor
 * stores the dates, the tafsil and the moein code range. LoadReportAsync appends the tafsil's name
 * to the title, fetches the lines, then binds them in date order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;

namespace AccountingUi.Report.Sorthaye_Mali
{
    /// <summary>
    /// One tafsil's voucher lines on the moeins between two codes (a moein's code twice: that moein only) between
    /// two dates, in date order with the balance after each line; the drill-down of the gathered tafsils report.
    /// </summary>
    public class FRMRPT_TafsilMoeins : ReportGridForm
    {
        /// <summary>
        /// Query inputs fixed at construction; the moein codes are passed as strings.
        /// </summary>
        private readonly DateTime _date1;
        private readonly DateTime _date2;
        private readonly Guid _tafsilGuid;
        private readonly string _moeinCode1;
        private readonly string _moeinCode2;

        /// <summary>
        /// withSum false: this grid has no sum strip under it.
        /// </summary>
        public FRMRPT_TafsilMoeins(string contextGuid, DateTime date1, DateTime date2, Guid tafsilGuid, string moeinCode1, string moeinCode2,
            IMenuAccess access) : base(contextGuid, access, "گردش تفصیلی در معین ها", 950, 520, "N0", withSum: false)
        {
            _date1 = date1;
            _date2 = date2;
            _tafsilGuid = tafsilGuid;
            // Null codes become empty strings before reaching the query.
            _moeinCode1 = moeinCode1 ?? "";
            _moeinCode2 = moeinCode2 ?? "";
        }

        protected override async Task LoadReportAsync()
        {
            // The title gains " - name" only when the tafsil is found; otherwise it stays as the
            // base title.
            var tafsil = await TafsilBusiness.GetAsync(ContextGuid, _tafsilGuid);
            if (tafsil != null)
                Text += " - " + tafsil.Name;
            var list = await SanadBusiness.GetMoeinTafsilGardeshAsync(ContextGuid, _date1, _date2, _tafsilGuid, _moeinCode1, _moeinCode2)
                       ?? new List<SanadDetReportBusiness>();
            // Stops if the form closed during the awaits, before any control is touched.
            if (IsDisposed)
                return;
            // One balance runs across all moeins, unlike DaftarMoein, which restarts per code.
            decimal remain = 0;
            // The lambda mutates remain, so the date ordering must come first and ToList runs it
            // exactly once: debit 50 then credit 80 gives Remain 50, then 30, with the signed -30
            // passed to AccountTashkhis.
            DGrid.DataSource = list.OrderBy(q => q.DateM).Select(q =>
            {
                remain += q.Debit - q.Credit;
                return new Row
                {
                    DateSh = PacketParser.Calendar.MiladiToShamsi(q.DateM), SanadNo = q.SanadNo, CodeMoein = q.CodeMoein, MoeinName = q.MoeinName,
                    Description = q.Description, Debit = q.Debit, Credit = q.Credit, Remain = Math.Abs(remain),
                    Tashkhis = PacketParser.Utilities.AccountTashkhis(remain)
                };
            }).ToList();
        }

        /// <summary>
        /// Grid row; DisplayName gives each column its Persian header.
        /// </summary>
        private sealed class Row
        {
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("شماره سند")] public string SanadNo { get; set; }
            [DisplayName("کد معین")] public long CodeMoein { get; set; }
            [DisplayName("نام معین")] public string MoeinName { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("بدهکار")] public decimal Debit { get; set; }
            [DisplayName("بستانکار")] public decimal Credit { get; set; }
            [DisplayName("مانده")] public decimal Remain { get; set; }
            [DisplayName("تشخیص")] public string Tashkhis { get; set; }
        }
    }
}
