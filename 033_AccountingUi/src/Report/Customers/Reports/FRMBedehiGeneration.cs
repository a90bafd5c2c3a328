using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Customers;
using EntityCache.Business.Report;

namespace AccountingUi.Report.Customers.Reports
{
    /// <summary>
    /// The customers' debt by its due date (رأس بدهی) between two dates at a rate: each customer with its balance,
    /// the average due date of its debt and the days since, and the interest of that debt at the rate; the
    /// oldest debts first.
    /// </summary>
    public class FRMBedehiGeneration : ReportGridForm
    {
        private readonly DateTime _date1;
        private readonly DateTime _date2;
        private readonly short _percent;

        public FRMBedehiGeneration(string contextGuid, DateTime date1, DateTime date2, double percent, IMenuAccess access)
            : base(contextGuid, access, "رأس بدهی اشخاص", 900, 520, "N0", withSum: false)
        {
            _date1 = date1;
            _date2 = date2;
            _percent = (short)Math.Round(percent);
        }

        protected override async Task LoadReportAsync()
        {
            var list = await CustomerReportBusiness.GetAllRasBedahi(ContextGuid, _date1, _date2, _percent, CancellationToken.None);
            if (IsDisposed)
                return;
            DGrid.DataSource = (list ?? Enumerable.Empty<RasBedahiBusiness>())
                .OrderByDescending(q => q.RasDays)
                .Select(q => new Row { Code = q.TafsilCode, Name = q.Fullname, Account = q.TafsilAccount, DateRas = q.DateRas, RasDays = q.RasDays, Sood = q.TotalSood })
                .ToList();
        }

        private sealed class Row
        {
            [DisplayName("کد")] public long Code { get; set; }
            [DisplayName("نام")] public string Name { get; set; }
            [DisplayName("مانده حساب")] public decimal Account { get; set; }
            [DisplayName("تاریخ رأس")] public string DateRas { get; set; }
            [DisplayName("روز")] public decimal RasDays { get; set; }
            [DisplayName("سود")] public double Sood { get; set; }
        }
    }
}
