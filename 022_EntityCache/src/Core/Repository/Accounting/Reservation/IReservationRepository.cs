/*
 * Declares the reservation repository on top of ISyncRepository and IEditableDelivery rather than
 * IRepository. It adds report queries, numbering and lookups.
 */
using EntityCache.Business.Accounting.Reservation;
using PacketParser.BusinessLayer.Models.Placement;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters.Hotel;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.Reservation
{
    public interface IReservationRepository:ISyncRepository<ReservationBusiness>,IEditableDelivery
    {
        Task<IEnumerable<ReservationReportBusiness>> GetAllModelAsync(ReservationFilter filter, CancellationToken token, string tranName=null);
        Task<int> GetNextNumberAsync(CancellationToken token, string tranName=null);
        /// <summary>
        /// Looks a reservation up by an int number instead of a Guid.
        /// </summary>
        Task<ReservationBusiness> GetAsync(int number, CancellationToken token, string tranName = null);
        /// <summary>
        /// Takes one placementGuid and a startDate/endDate pair, and returns
        /// ReservationDetailViewModel items rather than business objects.
        /// </summary>
        Task<IEnumerable<ReservationDetailViewModel>> GetAllDetailsInDateAsync(Guid placementGuid, DateTime startDate,DateTime endDate, CancellationToken token, string tranName = null);
        
    }
}
