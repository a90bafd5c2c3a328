/*
 * Converts person-leave records among three shapes: the AttPersonLeaveBusiness object, the
 * WebAttPersonLeave form and the lighter WebAttTempVacations form. Five MapAsync overloads cover
 * business to business, business to web, web to business, and web leave to temp vacation in both
 * directions. The five MapListAsync overloads send a sequence and this mapper to MapperUtilities.
 * The business LeaveStatus corresponds to the web Status, and a web record's PersonName becomes
 * the business FullName. All work is synchronous, so results come back as completed tasks, and
 * errors are logged with Serilog and rethrown.
 */
using EntityCache.Business.Attendance;
using System;
using System.Collections.Generic;
using PacketParser.Mapping;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Attendance;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Attendance
{
    /// <summary>
    /// Each IItemAsyncMapper pairing below is implemented by one MapAsync and one MapListAsync
    /// overload, and the compiler picks the overload from the source and destination types.
    /// </summary>
    public class AttPersonLeaveMapper : PacketParser.Mapping.IItemAsyncMapper<
        EntityCache.Business.Attendance.AttPersonLeaveBusiness,
        EntityCache.Business.Attendance.AttPersonLeaveBusiness>,

        PacketParser.Mapping.IItemAsyncMapper<
        PacketParser.Entities.Attendance.WebAttPersonLeave,
        EntityCache.Business.Attendance.AttPersonLeaveBusiness>,

        PacketParser.Mapping.IItemAsyncMapper<
        EntityCache.Business.Attendance.AttPersonLeaveBusiness,
        PacketParser.Entities.Attendance.WebAttPersonLeave>,

        PacketParser.Mapping.IItemAsyncMapper<
        PacketParser.Entities.Attendance.WebAttPersonLeave,
        PacketParser.Entities.Attendance.WebAttTempVacations>,

        PacketParser.Mapping.IItemAsyncMapper<
        PacketParser.Entities.Attendance.WebAttTempVacations,
        PacketParser.Entities.Attendance.WebAttPersonLeave>
    {
        /// <summary>
        /// A single shared instance; the mapper keeps no per-call fields.
        /// </summary>
        public static AttPersonLeaveMapper Instance { get; private set; } = new AttPersonLeaveMapper();


        /// <summary>
        /// Business-to-business copy of LeaveStatus, the dates, reason, type, manager, delivery and
        /// server fields, Kind, Quiddity and Modified. Modified is set only in this overload, and
        /// FullName is not copied here.
        /// </summary>
        public Task<AttPersonLeaveBusiness> MapAsync(string contextGuid
            , AttPersonLeaveBusiness source
            , AttPersonLeaveBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null without touching the caller's destination object.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new AttPersonLeaveBusiness(contextGuid);

                // ContextGuid is reassigned even on a reused destination, so the copy belongs to
                // the caller's context rather than to whatever context the destination was built
                // with.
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
                destination.Quiddity = source.Quiddity;

                return Task.FromResult(destination);
            }
            catch (Exception exc)
            {
                // Logged with an empty message and rethrown. Since the method is not async, the
                // exception escapes the call directly instead of arriving in a faulted task.
                Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-web conversion. A WebAttPersonLeave is built without a context, and neither
        /// ContextGuid, Modified nor PersonName is written to it.
        /// </summary>
        public Task<WebAttPersonLeave> MapAsync(string contextGuid
            , AttPersonLeaveBusiness source
            , WebAttPersonLeave destination = null, string tranName = "", CancellationToken token = default)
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
                // LeaveStatus on the business side is exposed as Status on the web side, and the
                // web-to-business overload maps it back.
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
                destination.Quiddity = source.Quiddity;

                return Task.FromResult(destination);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// Web-to-business conversion. As in the business copy, the destination is built for, or
        /// rebound to, the caller's context.
        /// </summary>
        public Task<AttPersonLeaveBusiness> MapAsync(string contextGuid, WebAttPersonLeave source
            , AttPersonLeaveBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                // The web Status goes back into LeaveStatus, mirroring the business-to-web
                // overload.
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
                // The web record's PersonName fills FullName. No other overload sets FullName, so
                // this is the only path that carries a name onto the business object.
                destination.FullName = source.PersonName;

                destination.Quiddity = source.Quiddity;
                return Task.FromResult(destination);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// Temp-vacation-to-leave conversion copies only Guid, PersonGuid, the date range, Reason,
        /// Type, Kind and PersonName. The status, manager, delivery and Quiddity fields of a reused
        /// destination stay as they were, and a new one keeps whatever its constructor gives them.
        /// </summary>
        public Task<WebAttPersonLeave> MapAsync(string contextGuid
            , WebAttTempVacations source
            , WebAttPersonLeave destination = null, string tranName = "", CancellationToken token = default)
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
                destination.DateFrom = source.DateFrom;
                destination.DateTo = source.DateTo;
                destination.Reason = source.Reason;
                destination.Type = source.Type;
                destination.Kind = source.Kind;
                destination.PersonName = source.PersonName;

                return Task.FromResult(destination);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// The reverse pairing copies the same eight fields from a leave record into a
        /// WebAttTempVacations and leaves out all status, manager and delivery data.
        /// </summary>
        public Task<WebAttTempVacations> MapAsync(string contextGuid
            , WebAttPersonLeave source
            , WebAttTempVacations destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new WebAttTempVacations();

                destination.Guid = source.Guid;
                destination.PersonGuid = source.PersonGuid;
                destination.DateFrom = source.DateFrom;
                destination.DateTo = source.DateTo;
                destination.Reason = source.Reason;
                destination.Type = source.Type;
                destination.Kind = source.Kind;
                destination.PersonName = source.PersonName;
                // The result is returned as a completed task, since the copy finishes before the
                // method returns.
                return Task.FromResult(destination);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// Each list overload forwards to MapperUtilities with this mapper. The element types of
        /// source and destination fix which of the five pairings is used.
        /// </summary>
        public Task<List<AttPersonLeaveBusiness>> MapListAsync(string contextGuid
            , IEnumerable<AttPersonLeaveBusiness> source, List<AttPersonLeaveBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        public Task<List<WebAttPersonLeave>> MapListAsync(string contextGuid
            , IEnumerable<AttPersonLeaveBusiness> source, List<WebAttPersonLeave> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        public Task<List<AttPersonLeaveBusiness>> MapListAsync(string contextGuid
            , IEnumerable<WebAttPersonLeave> source, List<AttPersonLeaveBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Web leave list to temp-vacation list, paired with the eight-field conversion above.
        /// </summary>
        public Task<List<WebAttTempVacations>> MapListAsync(string contextGuid
            , IEnumerable<WebAttPersonLeave> source, List<WebAttTempVacations> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Temp-vacation list back to a web leave list. Items gain only the eight shared fields.
        /// </summary>
        public Task<List<WebAttPersonLeave>> MapListAsync(string contextGuid
            , IEnumerable<WebAttTempVacations> source, List<WebAttPersonLeave> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
