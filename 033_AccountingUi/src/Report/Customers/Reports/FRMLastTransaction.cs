/*
 * Lists each customer's last sale invoice, oldest first. The customers who have gone longest
 * without buying come at the top. Each row also gets the whole days passed since that invoice.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Report;
using PacketParser.Entities;

namespace AccountingUi.Report.Customers.Reports
{
    /// <summary>
    /// The last sale of each customer (گزارش آخرین فروش مشتریان): the customer, the number, date and sum of its
    /// last sale invoice, the days since then, its mobile and its balance; those not bought from longest first.
    /// </summary>
    public class FRMLastTransaction : ReportGridForm
    {
        public FRMLastTransaction(string contextGuid, IMenuAccess access)
            : base(contextGuid, access, "گزارش آخرین فروش مشتریان", 900, 520, "N0", withSum: false, centerParent: false)
        {
        }

        protected override async Task LoadReportAsync()
        {
            // Document.FactorForosh limits the query to sale invoices.
            var list = await CustomerReportBusiness.GetAllLastTransactionAsync(ContextGuid, Document.FactorForosh);
            if (IsDisposed)
                return;
            // A null result shows an empty grid.
            DGrid.DataSource = (list ?? Enumerable.Empty<OrderReportBusiness>())
                .OrderBy(q => q.Date)
                .Select(q => new Row
                {
                    Customer = string.IsNullOrEmpty(q.CustomerFullName) ? q.CustName : q.CustomerFullName,
                    Id2 = q.Id2,
                    DateSh = string.IsNullOrEmpty(q.DateSh) ? PacketParser.Calendar.MiladiToShamsi(q.Date) : q.DateSh,
                    Days = (int)(DateTime.Today - q.Date.Date).TotalDays,
                    Sum = q.TotalSum,
                    Mobile = q.CustMobile,
                    Account = q.TafsilAccount
                })
                .ToList();
        }

        /// <summary>
        /// DisplayName gives each auto-made column its header.
        /// </summary>
        private sealed class Row
        {
            [DisplayName("مشتری")] public string Customer { get; set; }
            [DisplayName("شماره فاکتور")] public int Id2 { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("روز گذشته")] public int Days { get; set; }
            [DisplayName("مبلغ فاکتور")] public decimal Sum { get; set; }
            [DisplayName("موبایل")] public string Mobile { get; set; }
            [DisplayName("مانده حساب")] public decimal Account { get; set; }
        }
    }
}
