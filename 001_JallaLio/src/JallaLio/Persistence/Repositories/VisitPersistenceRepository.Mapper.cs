/*
 * Converts visit records between VisitBusiness and the stored Visit entity in both directions.
 * Every field on the business object is read or written through a cast to WebVisit, so that object
 * must actually be a WebVisit at runtime; otherwise the cast throws, and the error is logged and
 * rethrown. Ticket guids are the one field that changes form: a serialized value on the entity and
 * a guid list on the business side. Cancellation is handled apart from other failures, and only
 * the entity-to-business direction runs inside a JaegerMonitor scope.
 */
using JallaLio.Entities;
using EntityCache.Business;
using EntityCache.Core.Repository;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Visit repository built on PersistenceSyncRepository, not on the PersistenceRepository base
    /// used by the advertising repositories.
    /// </summary>
    class VisitPersistenceRepository : PersistenceSyncRepository<VisitBusiness, Visit>, IVisitRepository
    {
        class mapper : IItemAsyncMapper<VisitBusiness, Visit>,
            IItemAsyncMapper<Visit, VisitBusiness>
        {

            /// <summary>
            /// Entity direction: every read goes through a WebVisit cast, so a VisitBusiness that
            /// is not a WebVisit fails on the first field with InvalidCastException, which the
            /// general catch logs and rethrows.
            /// </summary>
            public Task<Visit> MapAsync(string contextGuid, VisitBusiness source, Visit destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new Visit();
                        destination.Guid = ((WebVisit)source).Guid;
                        destination.Modified = ((WebVisit)source).Modified;
                        destination.ScheduledDate = ((WebVisit)source).ScheduledDate;
                        destination.StartDate = ((WebVisit)source).StartDate;
                        destination.CreationdDate = ((WebVisit)source).CreationdDate;
                        destination.Description = ((WebVisit)source).Description;
                        destination.VisitNo = ((WebVisit)source).VisitNo;
                        destination.VisitIsCompleted = ((WebVisit)source).VisitIsCompleted;
                        // Ticket guids are stored as one serialized value; the reverse mapping
                        // reads it back into the ticket list.
                        destination.SerializedTicketGuids = ((WebVisit)source).GetSerializedTicketGuids();
                        // The server status and delivery fields are copied as plain values, with
                        // no interpretation here.
                        destination.ServerStatus = ((WebVisit)source).ServerStatus;
                        destination.DeliveryDate = ((WebVisit)source).DeliveryDate;
                        destination.DeliveryId = ((WebVisit)source).DeliveryId;
                        destination.DeliveryMessage = ((WebVisit)source).DeliveryMessage;
                        destination.DeliveryShortMessage = ((WebVisit)source).DeliveryShortMessage;
                        destination.HostRefrenced = ((WebVisit)source).HostRefrenced;
                    }

                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is rethrown without logging.
                    throw;
                }
                catch (Exception ex)
                {
                    // A message containing "Operation cancelled by user." is treated as a
                    // cancellation: it is rethrown as OperationCanceledException and not logged.
                    if (ex.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                // Returned as a completed task, since all the copying has already happened.
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business direction inside a JaegerMonitor scope that is disposed before the return,
            /// whether the mapping succeeds or throws. The ticket list is rebuilt last by parsing
            /// SerializedTicketGuids as JSON into a List of Guid. The round trip therefore holds
            /// only when the stored value is a JSON array of guids, and a parse failure lands in
            /// the general catch.
            /// </summary>
            public Task<VisitBusiness> MapAsync(string contextGuid, Visit source, VisitBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (JaegerMonitor gm = new JaegerMonitor())
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                        }
                        else
                        {
                            // The newly built VisitBusiness is cast to WebVisit just below, so
                            // this path works only when the constructor yields an object that is a
                            // WebVisit.
                            if (destination == null)
                                destination = new VisitBusiness(contextGuid);
                            // Set before the field copy, and also on a reused destination, so it
                            // carries the current context.
                            destination.ContextGuid = contextGuid;
                            ((WebVisit)destination).Guid = source.Guid;
                            ((WebVisit)destination).Modified = source.Modified;
                            ((WebVisit)destination).ScheduledDate = source.ScheduledDate;
                            ((WebVisit)destination).StartDate = source.StartDate;
                            ((WebVisit)destination).CreationdDate = source.CreationdDate;
                            ((WebVisit)destination).Description = source.Description;
                            ((WebVisit)destination).VisitNo = source.VisitNo;
                            ((WebVisit)destination).VisitIsCompleted = source.VisitIsCompleted;
                            ((WebVisit)destination).ServerStatus = source.ServerStatus;
                            ((WebVisit)destination).DeliveryDate = source.DeliveryDate;
                            ((WebVisit)destination).DeliveryId = source.DeliveryId;
                            ((WebVisit)destination).DeliveryMessage = source.DeliveryMessage;
                            ((WebVisit)destination).DeliveryShortMessage = source.DeliveryShortMessage;
                            ((WebVisit)destination).HostRefrenced = source.HostRefrenced;
                            ((WebVisit)destination).TicketGuids = PacketParser.Json.FromJson<System.Collections.Generic.List<Guid>>(source.SerializedTicketGuids);
                        }

                    }
                    catch (OperationCanceledException ex)
                    {
                        // Cancellation passes through without being logged.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // The same message-based cancellation rule as in the opposite overload.
                        if (ex.Message.Contains("Operation cancelled by user."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                // A completed task, holding null when the source was null.
                return Task.FromResult(destination);
            }
        }
    }
}
