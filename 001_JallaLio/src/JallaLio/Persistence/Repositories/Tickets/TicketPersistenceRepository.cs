/*
 * Stores and loads tickets by translating between the TicketBusiness model and the database Ticket
 * entity. The base repository reaches this translation through MapFromDatabase and MapToDatabase.
 * Both return one nested mapper instance that implements each direction. Each direction copies the
 * same seventeen fields one by one, so a field added to either type must be added to both methods.
 * Dispose releases the mapper once and then hands off to the base class.
 */
using EntityCache.Business.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Tickets
{
    internal class TicketPersistenceRepository : PersistenceSyncRepository<TicketBusiness, Entities.Tickets.Ticket>, ITicketRepository
    {
        /// <summary>
        /// Both flags are overrides fixed at false for tickets, whatever the base class would
        /// otherwise report.
        /// </summary>
        public override bool HasStatus { get => false; }
        public override bool HasModified { get => false; }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both directions return the same mapper object; once Dispose has run they return null, so
        /// no mapping can go through this repository after disposal.
        /// </summary>
        public override IItemAsyncMapper<Entities.Tickets.Ticket, TicketBusiness> MapFromDatabase { get => Mapper; }
        public override IItemAsyncMapper<TicketBusiness, Entities.Tickets.Ticket> MapToDatabase { get => Mapper; }
        mapper Mapper { get; set; } = new mapper();
        public TicketPersistenceRepository(ContextHolder db) : base(db)
        { }
        /// <summary>
        /// Repeated calls are harmless because IsDisposed is set before base.Dispose runs, so a
        /// second call returns at once even if the first base call threw; any exception here is
        /// logged and swallowed, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
        class mapper : IItemAsyncMapper<TicketBusiness, Entities.Tickets.Ticket>, IItemAsyncMapper<Entities.Tickets.Ticket, TicketBusiness>
        {
            /// <summary>
            /// A null source yields null even when a destination was passed in; otherwise a passed
            /// destination is updated in place and returned, or else a new entity is created. The
            /// method is not async, so an exception is logged and thrown straight from the call
            /// rather than carried in a faulted task.
            /// </summary>
            public Task<Entities.Tickets.Ticket> MapAsync(string contextGuid, TicketBusiness source, Entities.Tickets.Ticket destination = null, string tranName = "", CancellationToken token = default)
            {
                using var _Monitor = new JaegerMonitor();
                try
                {
                    if (source == null) { destination = null; return Task.FromResult(destination); }
                    if (destination == null) destination = new();
                    destination.Guid = source.Guid;
                    // The enum cast converts by underlying numeric value, so TicketTargetEnum and
                    // EnTargetType must keep the same number for each target; for example, a
                    // business value of 2 becomes whichever entity member is numbered 2.
                    destination.SourceType = (EnTargetType)source.SourceType;
                    destination.SourceGuid = source.SourceGuid;
                    destination.Title = source.Title;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.PartGuid = source.PartGuid;
                    destination.StatusId = source.StatusId;
                    destination.ReferenceGuid = source.ReferenceGuid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    return Task.FromResult(destination);
                }
                catch (Exception ex) { Log.Error(ex, ""); throw; }
            }
            public Task<TicketBusiness> MapAsync(string contextGuid, Entities.Tickets.Ticket source, TicketBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var _Monitor = new JaegerMonitor();
                try
                {
                    if (source == null) { destination = null; return Task.FromResult(destination); }
                    // Unlike the entity direction, a new business object is built from the
                    // caller's contextGuid rather than with a parameterless constructor.
                    if (destination == null) destination = new(contextGuid);
                    destination.Guid = source.Guid;
                    destination.SourceType = (TicketTargetEnum)source.SourceType;
                    destination.SourceGuid = source.SourceGuid;
                    destination.Title = source.Title;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.PartGuid = source.PartGuid;
                    destination.StatusId = source.StatusId;
                    destination.ReferenceGuid = source.ReferenceGuid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    return Task.FromResult(destination);
                }
                catch (Exception ex) { Log.Error(ex, ""); throw; }
            }
            /// <summary>
            /// Both list overloads pass the sequence and this mapper to the MapListAsync extension,
            /// along with contextGuid, destination and tranName, so each element goes through the
            /// matching single-item MapAsync above.
            /// </summary>
            public Task<List<Entities.Tickets.Ticket>> MapListAsync(string contextGuid, IEnumerable<TicketBusiness> source, List<Entities.Tickets.Ticket> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);
            public Task<List<TicketBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Tickets.Ticket> source, List<TicketBusiness> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
