/*
 * Converts tickets both ways between the business object and the stored entity. Both directions
 * copy the same fields: source and destination with their types, title, dates, description, part
 * link, ticket and server status, delivery details, host reference, second-side data, modification
 * and last conversation. The caller's destination is filled when given, otherwise a new one is
 * made, and the result comes back as an already completed task. Each call is wrapped in a
 * JaegerMonitor scope, and exceptions are logged and rethrown.
 */
using JallaLio.Entities.Tickets;
using EntityCache.Business.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Tickets;

internal class TicketPersistenceRepository : PersistenceSyncRepository<TicketBusiness, Ticket>, ITicketRepository, IEditableDelivery
{
    #region classes

    private class mapper : IItemAsyncMapper<TicketBusiness, Ticket>, IItemAsyncMapper<Ticket, TicketBusiness>
    {
        public Task<Ticket> MapAsync(string contextGuid, TicketBusiness? source, Ticket? destination = null, string tranName = "", CancellationToken token = default)
        {
            // The monitor lives for the whole method and is disposed on return or on a thrown
            // exception, after the catch block has logged it.
            using var j = new JaegerMonitor();

            try
            {
                // A null source returns null rather than the passed destination, which stays
                // unchanged.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new entity is created only when none is supplied; a supplied one has its
                // values overwritten field by field and is returned as the same instance.
                destination ??= new Ticket();

                destination.Guid = source.Guid;
                destination.SourceType = source.SourceType;
                destination.Source = source.Source;
                destination.Title = source.Title;
                destination.DateM = source.DateM;
                destination.Desc = source.Desc;
                destination.PartGuid = source.PartGuid;
                destination.DestinationType = source.DestinationType;
                destination.Destination = source.Destination;
                destination.TicketStatus = source.TicketStatus;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.SecondSide = source.SecondSide;
                destination.DescSecondSide = source.DescSecondSide;

                destination.Modified = source.Modified;
                destination.LastConversation = source.LastConversation;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Reverse direction of the method above, producing a business object tied to the caller's
        /// context.
        /// </summary>
        public Task<TicketBusiness> MapAsync(string contextGuid, Ticket? source, TicketBusiness? destination = null, string tranName = "", CancellationToken token = default)
		{
            using var j = new JaegerMonitor();

            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new TicketBusiness(contextGuid);

                // Assigned even when a destination was passed in, so a reused business object
                // takes this call's context identifier.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.SourceType = source.SourceType;
                destination.Source = source.Source;
                destination.Title = source.Title;
                destination.DateM = source.DateM;
                destination.Desc = source.Desc;
                destination.PartGuid = source.PartGuid;
                destination.DestinationType = source.DestinationType;
                destination.Destination = source.Destination;
                destination.TicketStatus = source.TicketStatus;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.SecondSide = source.SecondSide;
                destination.DescSecondSide = source.DescSecondSide;

                destination.Modified = source.Modified;
                destination.LastConversation = source.LastConversation;
            }
            catch (Exception ex)
            {
                // Logged and rethrown with throw; so the original exception and stack trace reach
                // the caller.
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
		}
    }

	#endregion
}
