using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Report;
using FormCustom;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Report.Customers.Reports
{
    /// <summary>
    /// The last sale of each customer (گزارش آخرین فروش مشتریان): the customer, the number, date and sum of its
    /// last sale invoice, the days since then, its mobile and its balance; those not bought from longest first.
    /// </summary>
    public class FRMLastTransaction : AccountingBaseForm
    {
        private readonly DataGridView DGrid;

        public IMenuAccess Access { get; }

        public FRMLastTransaction(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            Access = access;
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in DGrid.Columns)
                    if (column.ValueType == typeof(decimal))
                        column.DefaultCellStyle.Format = "N0";
            };
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "گزارش آخرین فروش مشتریان", 900, 520, centerParent: false);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await CustomerReportBusiness.GetAllLastTransactionAsync(ContextGuid, Document.FactorForosh);
                if (IsDisposed)
                    return;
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
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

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
