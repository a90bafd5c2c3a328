using System;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Reservation;
using FormCustom.Cache;
using PacketParser.Filters.Hotel;
using Serilog;

namespace AccountingUi.Sell_.Forms.Reservation
{
    /// <summary>
    /// The reservations that the filter (frmReservationFilter) gathered, read by ReservationBusiness.GetAllAsync.
    /// </summary>
    public class frmReservationMain : CacheBaseForm
    {
        private readonly DataGridView DGrid;
        private readonly ReservationFilter _filter;

        public IMenuAccess Access { get; }

        public frmReservationMain(string contextGuid, ReservationFilter filter, IMenuAccess access) : base(contextGuid)
        {
            _filter = filter ?? new ReservationFilter();
            Access = access;
            DGrid = ListFormParts.NewGrid(false);
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.Number), "شماره");
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.DateSh), "تاریخ");
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.TafsilName), "شخص");
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.OrderSum), "مبلغ سفارش");
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.ReceptionSum), "دریافتی");
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.CashierName), "کاربر");
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.Description), "توضیحات");
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "رزروها", 900, 500);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var list = await ReservationBusiness.GetAllAsync(ContextGuid, _filter);
                if (IsDisposed) return;
                DGrid.DataSource = list?.OrderByDescending(q => q.DateM).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
