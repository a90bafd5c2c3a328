/*
 * Copies leave-request fields between the cached attendance business object and its web transfer
 * object, in three directions: business to business, business to web, and web to business. Each
 * single-item MapAsync fills the destination the caller passes in, or creates one if none is
 * given. A null source gives a null result. The work runs synchronously, and Task.FromResult wraps
 * the result only to satisfy the async mapper interfaces. The list overloads hand the sequence and
 * this mapper to the shared MapListAsync extension. Exceptions are logged and swallowed, so a
 * caller can get back a partly filled destination.
 */
using EntityCache.Business.Attendance;
using EntityCache.Business.Mes;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Attendance
{
    public class AttPersonLeaveMapper : IItemAsyncMapper<AttPersonLeaveBusiness, AttPersonLeaveBusiness>
                                    , IItemAsyncMapper<WebAttPersonLeave, AttPersonLeaveBusiness>
                                    , IItemAsyncMapper<AttPersonLeaveBusiness, WebAttPersonLeave>
    {
        /// <summary>
        /// A single shared instance. The mapper has no fields, so one object can serve every caller
        /// at once.
        /// </summary>
        public static AttPersonLeaveMapper Instance { get; private set; } = new AttPersonLeaveMapper();

        /// <summary>
        /// Business-to-business copy. When a destination is supplied, its fields are overwritten in
        /// place and that same object is returned, so anyone else holding a reference to it sees
        /// the new values.
        /// </summary>
        public Task<AttPersonLeaveBusiness> MapAsync(string contextGuid, AttPersonLeaveBusiness source, AttPersonLeaveBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    // A null source gives a null result even when a destination was passed. The
                    // supplied object is not modified and not returned.
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new AttPersonLeaveBusiness(contextGuid);

                // ContextGuid is assigned even when a reused destination already has one, so the
                // result always belongs to the caller's context.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.PersonGuid = source.PersonGuid;
                destination.LeaveStatus = source.LeaveStatus;
                destination.DateFrom = source.DateFrom;
                destination.DateTo = source.DateTo;
                destination.Reason = source.Reason;
                destination.Type = source.Type;
                destination.ManagerDate = source.ManagerDate;
                destination.ManagerMessage = source.ManagerMessage;
                destination.Modified = source.Modified;
                destination.Kind = source.Kind;
                destination.RequestDate = source.RequestDate;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message and not rethrown. Execution falls
                // through to the return, so the caller gets destination with only the fields
                // assigned before the failure.
                Log.Error(ex, "");
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business to web. LeaveStatus is carried over as Status. Modified and ContextGuid are not
        /// copied, so on a reused web object those properties keep whatever values they already
        /// had.
        /// </summary>
        public Task<WebAttPersonLeave> MapAsync(string contextGuid, AttPersonLeaveBusiness source, WebAttPersonLeave destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new WebAttPersonLeave();

                destination.Guid = source.Guid;
                destination.PersonGuid = source.PersonGuid;
                destination.Status = source.LeaveStatus;
                destination.DateFrom = source.DateFrom;
                destination.DateTo = source.DateTo;
                destination.Reason = source.Reason;
                destination.Type = source.Type;
                destination.ManagerDate = source.ManagerDate;
                destination.ManagerMessage = source.ManagerMessage;
                destination.Kind = source.Kind;
                destination.RequestDate = source.RequestDate;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception ex)
            {
                // As in the other overloads, a failure is only logged, and the partly mapped web
                // object is still returned.
                Log.Error(ex, "");
            }

            return Task.FromResult(destination);
        }
        /// <summary>
        /// Web to business. Status becomes LeaveStatus, and the web PersonName fills FullName.
        /// FullName is set only by this overload. Modified is not copied, so a reused business
        /// object keeps its own Modified value.
        /// </summary>
        public Task<AttPersonLeaveBusiness> MapAsync(string contextGuid, WebAttPersonLeave source, AttPersonLeaveBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new AttPersonLeaveBusiness(contextGuid);

                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.PersonGuid = source.PersonGuid;
                destination.LeaveStatus = source.Status;
                destination.DateFrom = source.DateFrom;
                destination.DateTo = source.DateTo;
                destination.Reason = source.Reason;
                destination.Type = source.Type;
                destination.ManagerDate = source.ManagerDate;
                destination.ManagerMessage = source.ManagerMessage;
                destination.Kind = source.Kind;
                destination.RequestDate = source.RequestDate;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;

                // FullName is assigned last, after the shared fields. If an earlier assignment
                // throws, FullName stays unset on the returned object.
                destination.FullName = source.PersonName;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.FromResult(destination);
        }

        public Task<List<AttPersonLeaveBusiness>> MapListAsync(string contextGuid, IEnumerable<AttPersonLeaveBusiness> source, List<AttPersonLeaveBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // The sequence and this mapper go to the MapListAsync extension. The token parameter
            // exists only to match the interface and is not passed on.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<WebAttPersonLeave>> MapListAsync(string contextGuid, IEnumerable<AttPersonLeaveBusiness> source, List<WebAttPersonLeave> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
        public Task<List<AttPersonLeaveBusiness>> MapListAsync(string contextGuid, IEnumerable<WebAttPersonLeave> source, List<AttPersonLeaveBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
