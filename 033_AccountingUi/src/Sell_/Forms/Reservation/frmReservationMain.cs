/*
 * Lists reservations in a list window. The constructor binds seven grid columns to
 * ReservationReportBusiness properties. ReadAsync loads the rows through
 * ReservationBusiness.GetAllAsync with the stored filter, newest first.
 */
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Reservation;
using PacketParser.Filters.Hotel;

namespace AccountingUi.Sell_.Forms.Reservation
{
    /// <summary>
    /// The reservations that the filter (frmReservationFilter) gathered, read by ReservationBusiness.GetAllAsync.
    /// </summary>
    public class frmReservationMain : ListWindowBase
    {
        private readonly ReservationFilter _filter;

        public IMenuAccess Access { get; }

        public frmReservationMain(string contextGuid, ReservationFilter filter, IMenuAccess access) : base(contextGuid, "رزروها", 900, 500)
        {
            // A null filter is replaced by an empty ReservationFilter, so ReadAsync never passes
            // null to GetAllAsync.
            _filter = filter ?? new ReservationFilter();
            Access = access;
            // Columns are bound by nameof, so renaming a report property through a refactor
            // renames its binding too.
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.Number), "شماره");
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.DateSh), "تاریخ");
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.TafsilName), "شخص");
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.OrderSum), "مبلغ سفارش");
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.ReceptionSum), "دریافتی");
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.CashierName), "کاربر");
            DGrid.AddBoundColumn(nameof(ReservationReportBusiness.Description), "توضیحات");
        }

        /// <summary>
        /// When GetAllAsync returns null, the ?. makes this return null rather than an empty list.
        /// Sorting by DateM descending puts the latest reservation in the first row.
        /// </summary>
        protected override async Task<IList> ReadAsync()
            => (await ReservationBusiness.GetAllAsync(ContextGuid, _filter))?.OrderByDescending(q => q.DateM).ToList();
    }
}
