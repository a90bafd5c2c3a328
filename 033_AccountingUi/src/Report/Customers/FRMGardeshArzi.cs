/*
 * Lists an account's currency turnover. It loads the currency names and the account's voucher
 * lines between the two dates, and keeps only the lines that carry a currency. It then walks each
 * currency's lines in date and voucher order, keeping a running balance that starts at zero for
 * every currency.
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

namespace AccountingUi.Report.Customers
{
    /// <summary>
    /// An account's turnover in currencies (گردش ارزی): its voucher lines in a currency between two dates, by
    /// currency and date, each with the currency, description, debit and credit and the balance in that currency
    /// after it.
    /// </summary>
    public class FRMGardeshArzi : ReportGridForm
    {
        /// <summary>
        /// The detail account and the date range are fixed when the form is built and read on every
        /// load.
        /// </summary>
        private readonly Guid _tafsilGuid;
        private readonly DateTime _date1;
        private readonly DateTime _date2;

        public FRMGardeshArzi(string contextGuid, Guid tafsilGuid, DateTime date1, DateTime date2, IMenuAccess access)
            : base(contextGuid, access, "گردش ارزی حساب", 950, 520, "N2", withSum: false)
        {
            _tafsilGuid = tafsilGuid;
            _date1 = date1;
            _date2 = date2;
        }

        protected override async Task LoadReportAsync()
        {
            // A null result gives an empty map, so every name lookup below simply misses.
            var currencies = (await DecimalBusiness.GetAllAsync(ContextGuid, null))?.ToDictionary(q => q.Guid, q => q.Name) ?? new Dictionary<Guid, string>();
            // Lines with no currency, or an empty currency guid, are dropped. That is why
            // DecimalGuid.Value below always has a value.
            var lines = (await GardeshTafsilBusiness.GetAllFromVSanadDetAsync(ContextGuid, new List<Guid> { _tafsilGuid }, EnSystem.Accounting, int.MaxValue, _date1, _date2))?
                .Where(q => q.DecimalGuid.HasValue && q.DecimalGuid.Value != Guid.Empty).ToList() ?? new List<GardeshTafsilBusiness>();
            // The form may have closed during the two awaits. In that case the grid is left alone.
            if (IsDisposed)
                return;
            var rows = new List<Row>();
            foreach (var currency in lines.GroupBy(q => q.DecimalGuid.Value))
            {
                // The balance restarts for each currency, so amounts in different currencies never
                // add up together.
                decimal remain = 0;
                // A currency missing from the map leaves its name null, so its cell shows blank.
                currencies.TryGetValue(currency.Key, out var name);
                foreach (var q in currency.OrderBy(q => q.Date).ThenBy(q => q.SanadNO))
                {
                    // For example, debit 100 and then credit 150 gives a remain of 100, then -50.
                    // The row shows 50, with the side taken from the sign of -50.
                    remain += q.Debit - q.Credit;
                    rows.Add(new Row
                    {
                        Currency = name, DateSh = PacketParser.Calendar.MiladiToShamsi(q.Date), SanadNo = q.SanadNO,
                        Description = string.IsNullOrEmpty(q.Description) ? q.SanadDesc : q.Description, Debit = q.Debit, Credit = q.Credit,
                        Remain = Math.Abs(remain), Tashkhis = PacketParser.Utilities.AccountTashkhis(remain)
                    });
                }
            }
            DGrid.DataSource = rows;
        }

        private sealed class Row
        {
            [DisplayName("ارز")] public string Currency { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("شماره سند")] public int SanadNo { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("بدهکار")] public decimal Debit { get; set; }
            [DisplayName("بستانکار")] public decimal Credit { get; set; }
            [DisplayName("مانده")] public decimal Remain { get; set; }
            [DisplayName("تشخیص")] public string Tashkhis { get; set; }
        }
    }
}
