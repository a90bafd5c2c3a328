/*
 * Loads and saves ticket detail rows in SQLite, converting between the TicketDetBusiness objects
 * used by callers and the TicketDet table entity. A single nested mapper instance serves both
 * directions and is handed to the base sync repository through MapFromDatabase and MapToDatabase.
 * GetAllByTicketAsync queries the rows that belong to one ticket and passes them through that
 * mapper's list conversion. Dispose drops the mapper before delegating to the base, so both
 * mapping properties yield null afterwards.
 */
using EntityCache.Business.Tickets;
using EntityCache.Core.Repository.Tickets;
using EntityCache.Entities.Tickets;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Tickets
{
    internal partial class TicketDetPersistenceRepository : PersistenceSyncRepository<TicketDetBusiness, TicketDet>,
        ITicketDetRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// One instance handles both mapping directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();


        public TicketDetPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(
            asyncConnection, context)
        {
        }

        /// <summary>
        /// Returns every detail row whose MasterGuid equals ticketGuid, mapped to business objects.
        /// A ticket with no rows gives an empty list, but any failure other than a thread abort is
        /// logged and yields null, so callers must check for null as well as for empty.
        /// </summary>
        public async Task<IEnumerable<TicketDetBusiness>> GetAllByTicketAsync(Guid ticketGuid, string tranName)
        {
            // Calls after disposal fail here rather than reaching a mapper that Dispose has
            // already set to null.
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            // The using declaration ends the monitor when the method exits by any path, so it
            // covers both the query and the mapping.
            using var _ = new JaegerMonitor("GetAllByTicketAsync", "TicketDetPersistenceRepository.GetAllByTicketAsync");
            try
            {
                // The filter on MasterGuid runs in SQLite; no ordering is requested, so rows come
                // back in whatever order the query returns.
                var ticketDets = await this.AsyncConnection.Table<TicketDet>().Where(x => x.MasterGuid == ticketGuid)
                    .ToListAsync();

                // Each row goes through the MapAsync overload that builds a TicketDetBusiness,
                // which marks it Synced.
                return await this.MapFromDatabase.MapListAsync(this.ContextGuid, ticketDets);
            }
            catch (ThreadAbortException)
            {
                // Rethrown so that a thread abort is not logged and turned into a null result by
                // the general handler below.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public override void Dispose()
        {
            try
            {
                // From here on, MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors from base disposal are logged rather than propagated to the caller.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        public override IItemAsyncMapper<TicketDet, TicketDetBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<TicketDetBusiness, TicketDet> MapToDatabase
        {
            get { return Mapper; }
        }

        /// <summary>
        /// Implements both mapping directions, so one object can back both base properties; the
        /// paired MapAsync and MapListAsync overloads differ only in their source and destination
        /// types.
        /// </summary>
        private class mapper : IItemAsyncMapper<TicketDetBusiness, TicketDet>, IItemAsyncMapper<TicketDet, TicketDetBusiness>
        {
            public async Task<TicketDet> MapAsync(string contextGuid, TicketDetBusiness source,
                TicketDet destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields null, whatever destination was passed in.
                    if (source == null)
                        return destination = null;

                    // When a destination is supplied, its fields are overwritten in place and that
                    // same object is returned.
                    if (destination == null)
                        destination = new TicketDet();

                    destination.Guid = source.Guid;
                    destination.Seen = source.IsSeen;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    destination.DateM = source.DateM;
                    destination.SourceType = source.SourceType;
                    // The table stores these Guids as strings; the reverse mapping parses them
                    // back.
                    destination.Source = source.SourceGuid.ToString();
                    destination.Desc = source.Description;
                    // An existing insert time is kept. Only an entity whose InsertDate is still
                    // default gets the current local time, so a new row is stamped when it is
                    // mapped, while a row mapped onto an existing entity keeps its original time.
                    destination.InsertDate = destination.InsertDate == default ? DateTime.Now : destination.InsertDate;
                    destination.Destination = source.TargetGuid.ToString();
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }

                catch (Exception e)
                {
                    
                    // A failure part way through is logged, and the partly filled destination is
                    // still returned.
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                }


                return destination;
            }

            public async Task<TicketDetBusiness> MapAsync(string contextGuid, TicketDet source,
                TicketDetBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new TicketDetBusiness(contextGuid);
                    
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.IsSeen = source.Seen;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    destination.DateM = source.DateM;
                    destination.SourceType = source.SourceType;
                    // Text that is null or does not parse becomes Guid.Empty instead of throwing;
                    // for example, a Source of "abc" maps to Guid.Empty.
                    destination.SourceGuid = Guid.TryParse(source.Source, out var sourceGuid) ? sourceGuid : Guid.Empty;
                    destination.Description = source.Desc;
                    destination.TargetGuid = Guid.TryParse(source.Destination, out var targetGuid) ? targetGuid : Guid.Empty;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // Every object built from a stored row starts out Synced, matching what the
                    // database holds.
                    destination.ChangeStatus = EntityChangeSt.Synced;
                }

                catch (Exception e)
                {
                    
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                }


                return destination;
            }

            public Task<List<TicketDet>> MapListAsync(string contextGuid, IEnumerable<TicketDetBusiness> source,
                List<TicketDet> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The cast fixes which of the two implemented interfaces MapperUtilities receives,
                // here the TicketDetBusiness-to-TicketDet direction.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<TicketDetBusiness, TicketDet>) this, destination, tranName);
            }

            public Task<List<TicketDetBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketDet> source,
                List<TicketDetBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The same cast selects the TicketDet-to-TicketDetBusiness direction, so every
                // item gets ContextGuid set and is marked Synced.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<TicketDet, TicketDetBusiness>) this, destination, tranName);
            }
        }
    }
}
