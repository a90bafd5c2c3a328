using EntityCache.Business.Accounting.Reservation;

namespace EntityCache.Core.Repository.Accounting.Reservation
{
    /// <summary>
    /// Detail rows of a reservation, saved, read and removed by their reservation's Guid.
    /// </summary>
    public interface IReservationDetailRepository : IPersistenceMasterRepository<ReservationDetailBusiness>
    {
    }
}
