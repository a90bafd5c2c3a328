/*
 * Stores ticket parts in SQLite through the shared sync repository base, converting between the
 * business object and the table row with one private mapper that handles both directions. The base
 * reaches that mapper through MapFromDatabase and MapToDatabase, which both return the same
 * instance. Dispose clears the mapper before handing off to the base, so after disposal both
 * properties return null. Two field names differ between the sides: Description is stored as Desc
 * and Ordinal as Index, while every other mapped field copies across under the same name.
 */
using EntityCache.Business.Tickets;
using EntityCache.Core.Repository.Tickets;
using EntityCache.Entities.Tickets;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Tickets
{
    internal partial class TicketPartPersistenceRepository : PersistenceSyncRepository<TicketPartBusiness, TicketPart>, ITicketPartRepository
    {
        /// <summary>
        /// One mapper instance backs both mapping properties; it is settable so Dispose can drop
        /// it.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public TicketPartPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Both flags are fixed to true, and the mapper copies Status and Modified in each
        /// direction to match.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// A second call returns at the IsDisposed check, and any exception from the base dispose
        /// is logged rather than thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // Once cleared, MapFromDatabase and MapToDatabase hand out null instead of a
                // working mapper.
                Mapper = null;
                base.Dispose();

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        public override IItemAsyncMapper<TicketPart, TicketPartBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TicketPartBusiness, TicketPart> MapToDatabase => Mapper;
        /// <summary>
        /// Implementing both IItemAsyncMapper directions in one type lets a single instance serve
        /// reads and writes.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<TicketPartBusiness, TicketPart>,
            IItemAsyncMapper<TicketPart, TicketPartBusiness>

        {
            /// <summary>
            /// Business-to-row direction. A null source yields null even when a destination was
            /// supplied. Otherwise the given row is overwritten in place, or a new one is created.
            /// An exception is logged, and the partly filled row is returned instead of being
            /// thrown.
            /// </summary>
            public async Task<TicketPart> MapAsync(string contextGuid, TicketPartBusiness source, TicketPart destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new TicketPart();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Desc = source.Description;
                    destination.Status = source.Status;
                    // Ordinal is written to the Index column, just as Description goes to Desc
                    // above.
                    destination.Index = source.Ordinal;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;


                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// Row-to-business direction, with the same null and error handling as the other
            /// overload. ContextGuid is set even on a supplied destination, so a reused object is
            /// rebound to the caller's context.
            /// </summary>
            public async Task<TicketPartBusiness> MapAsync(string contextGuid, TicketPart source, TicketPartBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        destination = new TicketPartBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Description = source.Desc;
                    destination.Status = source.Status;
                    destination.Ordinal = source.Index;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                  
                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// Both list forms pass this mapper to MapperUtilities, which can then use the matching
            /// single-item MapAsync. The cancellation token is not passed on.
            /// </summary>
            public async Task<List<TicketPart>> MapListAsync(string contextGuid, IEnumerable<TicketPartBusiness> source, List<TicketPart> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public async Task<List<TicketPartBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketPart> source, List<TicketPartBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
