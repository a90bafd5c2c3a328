/*
 * Maps visit records between the cache's business entity and the web transport entity in three
 * directions. It copies dates, delivery details, status and description fields, and gives the
 * destination its own copy of the ticket identifier list. The single-item methods are synchronous
 * and return completed tasks. The two that produce a business entity also keep a step counter, so
 * a failure is logged with the last step reached. The list methods pass each sequence to
 * MapperUtilities with this instance cast to the interface for their direction.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    public class VisitMapper : IItemAsyncMapper<VisitBusiness, WebVisit>, IItemAsyncMapper<VisitBusiness, VisitBusiness>, IItemAsyncMapper<WebVisit, VisitBusiness>
    {

        /// <summary>
        /// Shared instance for callers; only this class can reassign it.
        /// </summary>
        public static VisitMapper Instance { get; private set; } = new VisitMapper();

        #region Business To Transport
        /// <summary>
        /// The synchronous body is wrapped in Task.FromResult, so exceptions surface directly to
        /// the caller instead of through the task.
        /// </summary>
        public Task<WebVisit> MapAsync(string contextGuid, VisitBusiness source, WebVisit destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    // A null source returns null and leaves any passed destination untouched.
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new WebVisit();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ScheduledDate = source.ScheduledDate;
                destination.StartDate = source.StartDate;
                destination.CreationdDate = source.CreationdDate;
                destination.Description = source.Description;
                destination.VisitNo = source.VisitNo;
                destination.VisitIsCompleted = source.VisitIsCompleted;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                // ToList builds a new list from the source sequence, so later changes to either
                // side's list do not affect the other. A null TicketGuids stays null.
                destination.TicketGuids = source.TicketGuids?.ToList();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<WebVisit>> MapListAsync(string contextGuid, IEnumerable<VisitBusiness> source, List<WebVisit> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            // The cast selects the business-to-web interface, so the helper calls the overload
            // above for each element.
            return MapperUtilities.MapListAsync<VisitBusiness, WebVisit>(source, contextGuid, this as IItemAsyncMapper<VisitBusiness, WebVisit>, destination, tranName, 20);

        }

        #endregion

        #region Business To Business
        /// <summary>
        /// Business-to-business mapping with no Version comparison, so an existing destination is
        /// always overwritten field by field.
        /// </summary>
        public Task<VisitBusiness> MapAsync(string contextGuid, VisitBusiness source, VisitBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Step marker for the error log: a value of n means the failure happened in the work
            // after State was set to n. For example, an exception from the DeliveryId setter is
            // logged with 12, and one from the constructor or the ContextGuid setter is logged
            // with 1.
            int State = 0;
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                State = 1;
                if (destination == null)
                {
                    destination = new VisitBusiness(contextGuid);
                }
                // ContextGuid is set on every call, so a reused destination is moved to this
                // call's context, not only a newly constructed one.
                destination.ContextGuid = contextGuid;
                State = 2;
                destination.Guid = source.Guid;
                State = 3;
                destination.Modified = source.Modified;
                State = 4;
                destination.ScheduledDate = source.ScheduledDate;
                State = 5;
                destination.StartDate = source.StartDate;
                State = 6;
                destination.CreationdDate = source.CreationdDate;
                State = 7;
                destination.Description = source.Description;
                State = 8;
                destination.VisitNo = source.VisitNo;
                State = 9;
                destination.VisitIsCompleted = source.VisitIsCompleted;
                State = 10;
                destination.ServerStatus = source.ServerStatus;
                State = 11;
                destination.DeliveryDate = source.DeliveryDate;
                State = 12;
                destination.DeliveryId = source.DeliveryId;
                State = 13;
                destination.DeliveryMessage = source.DeliveryMessage;
                State = 14;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                State = 15;
                destination.HostRefrenced = source.HostRefrenced;
                State = 16;
                // Stores a fresh list copy of the ticket identifiers, or null when the source has
                // none.
                destination.TicketGuids = source?.TicketGuids?.ToList();

            }
            catch (Exception ex)
            {
                // The logged number is the last State reached, which narrows the failure to one
                // assignment step.
                Log.Error(ex, $"The Line Error Is {State} ");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<VisitBusiness>> MapListAsync(string contextGuid, IEnumerable<VisitBusiness> source, List<VisitBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            // Each element goes through the business-to-business overload, including its
            // step-numbered logging.
            return MapperUtilities.MapListAsync<VisitBusiness, VisitBusiness>(source, contextGuid, this as IItemAsyncMapper<VisitBusiness, VisitBusiness>, destination, tranName, 20);

        }

        #endregion

        #region  Transport To Business
        /// <summary>
        /// Mirrors the business-to-business overload step for step, so a State number in the logs
        /// names the same field in both directions.
        /// </summary>
        public Task<VisitBusiness> MapAsync(string contextGuid, WebVisit source, VisitBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            int State = 0;
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                State = 1;
                if (destination == null)
                {
                    destination = new VisitBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                State = 2;
                destination.Guid = source.Guid;
                State = 3;
                destination.Modified = source.Modified;
                State = 4;
                destination.ScheduledDate = source.ScheduledDate;
                State = 5;
                 destination.StartDate = source.StartDate;
                State = 6;
                destination.CreationdDate = source.CreationdDate;
                State = 7;
                destination.Description = source.Description;
                State = 8;
                destination.VisitNo = source.VisitNo;
                State = 9;
                destination.VisitIsCompleted = source.VisitIsCompleted;
                State = 10;
                destination.ServerStatus = source.ServerStatus;
                State = 11;
                destination.DeliveryDate = source.DeliveryDate;
                State = 12;
                destination.DeliveryId = source.DeliveryId;
                State = 13;
                destination.DeliveryMessage = source.DeliveryMessage;
                State = 14;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                State = 15;
                destination.HostRefrenced = source.HostRefrenced;
                State = 16;
                // Converts the web side's ticket identifiers into a new list owned by the business
                // entity; null stays null.
                destination.TicketGuids = source.TicketGuids?.ToList();

            }
            catch (Exception ex)
            {
                // Logs the same step numbering as the business-to-business overload, under a
                // different message text.
                Log.Error(ex, $" The Error In Line :{State}");
                throw;

            }
            return Task.FromResult(destination);
        }

        public Task<List<VisitBusiness>> MapListAsync(string contextGuid, IEnumerable<WebVisit> source, List<VisitBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            // Routes each WebVisit through the transport-to-business overload above.
            return MapperUtilities.MapListAsync<WebVisit, VisitBusiness>(source, contextGuid, this as IItemAsyncMapper<WebVisit, VisitBusiness>, destination, tranName, 20);

        }
        #endregion



    }
}
