/*
 * Copies the same fourteen fields between LkInfoOffline rows and LkInfoOffLineBusiness objects,
 * one overload for each direction. Each single-item MapAsync fills a destination that was passed
 * in, or creates one when none is given, and returns the result as an already completed task. The
 * two list methods hand the source, the optional destination list and tranName, together with this
 * mapper, to MapperUtilities.MapListAsync.
 */
using JallaLio.Entities.Department;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Business.Department;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Department
{
    partial class LkInfoOfflinePersistenceRepository
    {
        /// <summary>
        /// Field-by-field mapper between the offline licence record and its business object, both
        /// ways; a null source maps to null.
        /// </summary>
        private class mapper : IItemAsyncMapper<LkInfoOffline, LkInfoOffLineBusiness>, IItemAsyncMapper<LkInfoOffLineBusiness, LkInfoOffline>
        {
            /// <summary>
            /// Row to business object. A destination that is passed in is overwritten in place
            /// rather than replaced, so a caller can refresh an existing object; a new one is built
            /// with contextGuid only when none is given.
            /// </summary>
            public Task<LkInfoOffLineBusiness> MapAsync(string contextGuid, LkInfoOffline source, LkInfoOffLineBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                if (source == null)
                    return Task.FromResult<LkInfoOffLineBusiness>(null);
                destination ??= new LkInfoOffLineBusiness(contextGuid);
                // ContextGuid is also assigned on a reused destination, so the result always
                // carries the contextGuid of this call.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.DateTime = source.DateTime;
                destination.CashierGuid = source.CashierGuid;
                destination.Image = source.Image;
                destination.Description = source.Description;
                destination.LkSerial = source.LkSerial;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                // All the copying is synchronous, and Task.FromResult wraps the filled object in a
                // task that is already complete.
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business object to row, with the same fourteen fields copied back; the row type has
            /// no ContextGuid, so no context value reaches it.
            /// </summary>
            public Task<LkInfoOffline> MapAsync(string contextGuid, LkInfoOffLineBusiness source, LkInfoOffline destination = null, string tranName = "", CancellationToken token = default)
            {
                if (source == null)
                    return Task.FromResult<LkInfoOffline>(null);
                // A given row is updated in place; otherwise a new row is made with the
                // parameterless constructor.
                destination ??= new LkInfoOffline();
                destination.Guid = source.Guid;
                destination.DateTime = source.DateTime;
                destination.CashierGuid = source.CashierGuid;
                destination.Image = source.Image;
                destination.Description = source.Description;
                destination.LkSerial = source.LkSerial;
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

            /// <summary>
            /// Row list to business list, with the elements converted by
            /// MapperUtilities.MapListAsync through this mapper.
            /// </summary>
            public Task<List<LkInfoOffLineBusiness>> MapListAsync(string contextGuid, IEnumerable<LkInfoOffline> source, List<LkInfoOffLineBusiness> destination = null, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            /// <summary>
            /// Business list to row list, built the same way.
            /// </summary>
            public Task<List<LkInfoOffline>> MapListAsync(string contextGuid, IEnumerable<LkInfoOffLineBusiness> source, List<LkInfoOffline> destination = null, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
