/*
 * Converts visit records between the business-layer VisitBusiness objects and the stored Visit
 * entity by supplying a private two-way mapper to the PersistenceSyncRepository base. One mapper
 * instance serves both MapFromDatabase and MapToDatabase, and HasStatus and HasModified both
 * report true. Every mapping copies the same set of fields, except that ticket links travel as a
 * serialized value in the entity and as a Guid list in the business object. Dispose marks the
 * repository disposed, drops the mapper and then disposes the base.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.EntityFrameworkCore;

using JallaLio.Entities;
using EntityCache.Business;

using PacketParser.Mapping;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Serves visits through EntityCache's IVisitRepository, with the generic sync and mapping work
    /// left to the base class.
    /// </summary>
    internal class VisitPersistenceRepository : PersistenceSyncRepository<VisitBusiness, Visit>, EntityCache.Core.Repository.IVisitRepository
    {
        /// <summary>
        /// Holds the one mapper object used for both directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        internal VisitPersistenceRepository(ContextHolder db) : base(db) { }

        #region IDisposable

        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// IsDisposed is set before base.Dispose runs, so a second call returns at once even if the
        /// first one failed partway. Any exception is logged through WebErrorLog and not rethrown,
        /// so callers never see a failure from disposal.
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
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Overridden Properties
        /// <summary>
        /// Both flags are true, and the mapper copies ServerStatus and Modified in each direction,
        /// so these values survive a round trip.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// The same mapper object answers both directions because it implements both generic
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<Visit, VisitBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<VisitBusiness, Visit> MapToDatabase => Mapper;
        #endregion

        #region Mapper
        /// <summary>
        /// All work is synchronous, and results are wrapped in completed tasks. The single-item
        /// methods never read the token or tranName arguments.
        /// </summary>
        private class mapper : IItemAsyncMapper<VisitBusiness, Visit>, IItemAsyncMapper<Visit, VisitBusiness>
        {
            /// <summary>
            /// Business to entity: a null source gives a null result and discards any destination
            /// passed in. Otherwise the given destination is reused, or a new Visit is created, and
            /// the fields are copied one by one. ContextGuid is not stored on the entity.
            /// </summary>
            public Task<Visit> MapAsync(string contextGuid, VisitBusiness source, Visit destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // Create destination if it is not set
                    if (destination == null) destination = new Visit();

                    // Map source to destination
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ScheduledDate = source.ScheduledDate;
                    destination.StartDate = source.StartDate;
                    destination.CreationdDate = source.CreationdDate;
                    destination.Description = source.Description;
                    destination.VisitNo = source.VisitNo;
                    destination.VisitIsCompleted = source.VisitIsCompleted;
                    // The ticket links are stored as one serialized value, which the reverse
                    // mapping reads back into TicketGuids.
                    destination.SerializedTicketGuids = source.GetSerializedTicketGuids();
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // An error whose message contains either of these two texts is reported as a
                    // cancellation instead of a failure. Any other error is logged and rethrown
                    // with its original stack.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }
            /// <summary>
            /// Entity to business, with the same null rule. A new VisitBusiness is built with
            /// contextGuid. ContextGuid is also assigned explicitly, so a reused destination takes
            /// on the current context as well.
            /// </summary>
            public Task<VisitBusiness> MapAsync(string contextGuid, Visit source, VisitBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                // The using block disposes the monitor when mapping ends, including on the early
                // null return and when an exception is thrown.
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        // Create destination if it is not set
                        if (destination == null) destination = new VisitBusiness(contextGuid);

                        // Map source to destination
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
                        // This reads the value written by GetSerializedTicketGuids in the other
                        // direction back as a JSON list of Guid.
                        destination.TicketGuids = PacketParser.Json.FromJson<List<Guid>>(source.SerializedTicketGuids);
                    }
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex)
                    {
                        // This uses the same cancellation translation as the business-to-entity
                        // method.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }


                    return Task.FromResult(destination);
                }
            }
            /// <summary>
            /// Per-item mapping is delegated to MapperUtilities, with this mapper passed for each
            /// element. The cancellation token is not forwarded.
            /// </summary>
            public Task<List<Visit>> MapListAsync(string contextGuid, IEnumerable<VisitBusiness> source, List<Visit> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<VisitBusiness, Visit>(source, contextGuid, this, destination, tranName);
            }
            /// <summary>
            /// This is the reverse list direction, with the same delegation, and the token is not
            /// forwarded here either.
            /// </summary>
            public Task<List<VisitBusiness>> MapListAsync(string contextGuid, IEnumerable<Visit> source, List<VisitBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<Visit, VisitBusiness>(source, contextGuid, this, destination, tranName);
            }

        }
        #endregion
    }
}
