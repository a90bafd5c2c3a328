using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Customers;
using EntityCache.Business.Report;
using FormCustom;
using Serilog;

namespace AccountingUi.Report.Customers.Reports
{
    /// <summary>
    /// The customers' debt by its due date (رأس بدهی) between two dates at a rate: each customer with its balance,
    /// the average due date of its debt and the days since, and the interest of that debt at the rate; the
    /// oldest debts first.
    /// </summary>
    public class FRMBedehiGeneration : AccountingBaseForm
    {
        private readonly DateTime _date1;
        private readonly DateTime _date2;
        private readonly short _percent;
        private readonly DataGridView DGrid;

        public IMenuAccess Access { get; }

        public FRMBedehiGeneration(string contextGuid, DateTime date1, DateTime date2, double percent, IMenuAccess access) : base(contextGuid)
        {
            _date1 = date1;
            _date2 = date2;
            _percent = (short)Math.Round(percent);
            Access = access;
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in DGrid.Columns)
                    if (column.ValueType == typeof(decimal) || column.ValueType == typeof(double))
                        column.DefaultCellStyle.Format = "N0";
            };
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "رأس بدهی اشخاص", 900, 520);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var list = await CustomerReportBusiness.GetAllRasBedahi(ContextGuid, _date1, _date2, _percent, CancellationToken.None);
                if (IsDisposed)
                    return;
                DGrid.DataSource = (list ?? Enumerable.Empty<RasBedahiBusiness>())
                    .OrderByDescending(q => q.RasDays)
                    .Select(q => new Row { Code = q.TafsilCode, Name = q.Fullname, Account = q.TafsilAccount, DateRas = q.DateRas, RasDays = q.RasDays, Sood = q.TotalSood })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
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
