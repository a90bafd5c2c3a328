/*
 * Copies a reservation business object onto another reservation business object, or onto a new one
 * bound to the caller's context. One item overload and one list overload make up the mapper. A
 * null source gives a completed task holding null. A cancellation exception passes through
 * unlogged, while any other failure is logged and then rethrown.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Reservation
{
    /// <summary>
    /// Only the business-to-business pair is implemented here, so no web or model shape of a
    /// reservation can be mapped through this class.
    /// </summary>
    public class ReservationMapper : IItemAsyncMapper<Business.Accounting.Reservation.ReservationBusiness, Business.Accounting.Reservation.ReservationBusiness>
    {
        #region Impelement IItemAsyncMapper

        public Task<Business.Accounting.Reservation.ReservationBusiness> MapAsync(string contextGuid, Business.Accounting.Reservation.ReservationBusiness source, Business.Accounting.Reservation.ReservationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {

                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new Business.Accounting.Reservation.ReservationBusiness(contextGuid);
                }
                // Written even on a caller-supplied destination, so the copy always takes the
                // contextGuid of this call.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Status = source.Status;
                // DateM, Number and the link guids from TafsilGuid to ReceptionGuid are copied as
                // they are, without any check that the linked records exist.
                destination.DateM = source.DateM;
                destination.TafsilGuid = source.TafsilGuid;
                destination.OrderGuid = source.OrderGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.Number = source.Number;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;

                return Task.FromResult(destination);
            }
            catch (OperationCanceledException)
            {
                // This catch sits before the general one, so cancellations skip the error log. C#
                // requires the more specific clause first, and swapping the two would not compile.
                throw;
            }
            catch (Exception ex)
            {
                // Other exceptions are logged and rethrown with their stack trace kept. They reach
                // the caller at the call, because the method is not async.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<List<Business.Accounting.Reservation.ReservationBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.Reservation.ReservationBusiness> source, List<Business.Accounting.Reservation.ReservationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Passes the collection to MapperUtilities with this mapper as the item mapper.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public static ReservationMapper Instance { get; private set; } = new ReservationMapper();

        #endregion
    }
}
