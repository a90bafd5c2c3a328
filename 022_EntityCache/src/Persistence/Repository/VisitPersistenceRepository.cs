/*
 * Stores visits in SQLite, converting between VisitBusiness objects and the Visit table entity
 * through one nested mapper that serves both directions. The base sync repository reaches that
 * mapper through MapFromDatabase and MapToDatabase. A visit's list of ticket Guids is kept in one
 * column, filled from the business object's serialized form and parsed back with Json.FromJson on
 * load. Dispose is guarded by an IsDisposed flag kept on this class, so only the first call clears
 * the mapper and disposes the base.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    internal class VisitPersistenceRepository : PersistenceSyncRepository<VisitBusiness, Visit>, IVisitRepository
    {
        public override bool HasStatus => true;
        public override bool HasModified => true;
        private mapper Mapper { get; set; } = new mapper();


        public VisitPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Set by Dispose and checked at its start, so repeated calls do nothing.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // Set before the cleanup, so if base disposal throws, a later call still returns
                // at once instead of retrying.
                IsDisposed = true;

                // After this, MapFromDatabase and MapToDatabase return null.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {

                // Failures are logged and not propagated to the caller.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }


        public override IItemAsyncMapper<Visit, VisitBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<VisitBusiness, Visit> MapToDatabase
        {
            get { return Mapper; }
        }

        /// <summary>
        /// Handles both directions, so one object satisfies both mapping properties.
        /// </summary>
        private class mapper : IItemAsyncMapper<VisitBusiness, Visit>, IItemAsyncMapper<Visit, VisitBusiness>
        {
            public async Task<Visit> MapAsync(string contextGuid, VisitBusiness source, Visit destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {

                    // A null source gives null regardless of any destination supplied, and both
                    // MapAsync overloads keep this rule.
                    if (source == null)
                        return destination = null;

                    // A supplied destination is updated in place and returned.
                    if (destination == null)
                        destination = new Visit();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ScheduledDate = source.ScheduledDate;
                    destination.StartDate = source.StartDate;
                    destination.CreationdDate = source.CreationdDate;
                    destination.Description = source.Description;
                    destination.VisitNo = source.VisitNo;
                    destination.VisitIsCompleted = source.VisitIsCompleted;
                    // The ticket Guid list is flattened into one column by the business object;
                    // the reverse mapping reads it back with Json.FromJson.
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
                    
                    // The error is logged, and the partly mapped destination is returned rather
                    // than null.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }


                return destination;
            }

            public async Task<VisitBusiness> MapAsync(string contextGuid, Visit source, VisitBusiness destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {

                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new VisitBusiness(contextGuid);
                    
                    destination.ContextGuid = contextGuid;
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
                    // When the column is null, an empty string is passed to Json.FromJson;
                    // otherwise the column's ToString text is passed on.
                    destination.TicketGuids = Json.FromJson<List<Guid>>(source?.SerializedTicketGuids?.ToString() ?? "");
                }

                catch (Exception e)
                {
                    
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }


                return destination;
            }

            public Task<List<Visit>> MapListAsync(string contextGuid, IEnumerable<VisitBusiness> source,
                List<Visit> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // The cast fixes which of the two implemented interfaces MapperUtilities uses for
                // each item, here VisitBusiness to Visit.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<VisitBusiness, Visit>) this, destination,
                    tranName);
            }

            public Task<List<VisitBusiness>> MapListAsync(string contextGuid, IEnumerable<Visit> source,
                List<VisitBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // This cast selects the Visit-to-VisitBusiness direction, so each loaded item gets
                // the caller's ContextGuid and its parsed ticket Guid list.
                return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<Visit, VisitBusiness>) this, destination,
                    tranName);
            }
        }
    }
}
