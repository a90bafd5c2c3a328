/*
 * Persists visits by converting between VisitBusiness objects and Visit rows on top of
 * PersistenceSyncRepository. One private mapper handles both directions and is handed to the base
 * through MapFromDatabase and MapToDatabase. It copies the guid, dates, description, number,
 * completion, delivery and server-status fields one by one. Ticket guids go to the row as
 * serialized text but are not read back by the row-to-business map, and that map sets ContextGuid
 * to the caller's. Dispose can be called repeatedly and drops the mapper before disposing the
 * base.
 */
using JallaLio.Entities;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.Data.SqlClient;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Enums;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Visits are identified by Guid, which both map directions copy.
    /// </summary>
    internal class VisitPersistenceRepository: PersistenceSyncRepository<VisitBusiness, Visit>, IVisitRepository
    {
        internal VisitPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both flags report true to the base class; the mapper carries Modified and ServerStatus
        /// in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Calls after the first return at once; the mapper is set to null before base.Dispose, and
        /// exceptions are logged and swallowed.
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
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// A single instance serves both MapFromDatabase and MapToDatabase, and it is null after
        /// Dispose.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        private class mapper : IItemAsyncMapper<VisitBusiness, Visit>, IItemAsyncMapper<Visit, VisitBusiness>
        {
            /// <summary>
            /// Business to row: a null source gives a null row and a missing destination is
            /// created. Every listed field is then overwritten, so an existing row's values are
            /// replaced rather than merged. Exceptions are logged and rethrown.
            /// </summary>
            public Task<Visit> MapAsync(string contextGuid, VisitBusiness source, Visit destination = null, string tranName = "",
                                    CancellationToken token = new CancellationToken())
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
                        destination = new Visit();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ScheduledDate = source.ScheduledDate;
                    destination.StartDate = source.StartDate;
                    destination.CreationdDate = source.CreationdDate;
                    destination.Description = source.Description;
                    destination.VisitNo = source.VisitNo;
                    destination.VisitIsCompleted = source.VisitIsCompleted;
                    // Ticket guids are stored as the text GetSerializedTicketGuids produces; no
                    // other field is transformed on the way.
                    destination.SerializedTicketGuids = source.GetSerializedTicketGuids();
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Row to business: a missing destination is created under the caller's contextGuid,
            /// and ContextGuid is then set on any destination, new or supplied.
            /// </summary>
            public Task<VisitBusiness> MapAsync(string contextGuid, Visit source, VisitBusiness destination = null, string tranName = "",
                                               CancellationToken token = new CancellationToken())
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new VisitBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ScheduledDate = source.ScheduledDate;
                    destination.StartDate = source.StartDate;
                    destination.CreationdDate = source.CreationdDate;
                    destination.Description = source.Description;
                    destination.VisitNo = source.VisitNo;
                    destination.VisitIsCompleted = source.VisitIsCompleted;
                    // Ticket guids are not taken from the row here, so a supplied destination
                    // keeps whatever ticket list it already had.
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<Visit>> MapListAsync(string contextGuid, IEnumerable<VisitBusiness> source, List<Visit> destination = null, string tranName = "",
                                                CancellationToken token = default(CancellationToken))
            {
                // The list forms pass this mapper to MapperUtilities.MapListAsync with the fixed
                // argument 20 and do not forward the token.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<VisitBusiness>> MapListAsync(string contextGuid, IEnumerable<Visit> source, List<VisitBusiness> destination = null, string tranName = "",
                                                CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
        /// <summary>
        /// The base class reads both directions through these properties; they return null once
        /// Dispose has run.
        /// </summary>
        public override IItemAsyncMapper<Visit, VisitBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<VisitBusiness, Visit> MapToDatabase => Mapper;
        public override IItemMapper<Visit, VisitBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
    }
}
