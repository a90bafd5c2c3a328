/*
 * Copies attendance department data between the business object and its web form, in three
 * directions: business to web, business to business, and web to business. Each item map returns
 * null for a null source and otherwise fills the given destination or a new one. Each list map
 * hands its source, context and mapper to the shared MapperUtilities.MapListAsync, which uses this
 * mapper's item maps. Any exception in an item map is logged and not rethrown, so callers may get
 * a partly filled object back. Instance is a shared object created once, so callers need not build
 * their own.
 */
using EntityCache.Business.Attendance;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using static PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Attendance
{
    /// <summary>
    /// Serves as the item mapper for three type pairs at once, so one object can be passed wherever
    /// any of those IItemAsyncMapper forms is expected.
    /// </summary>
    public class AttDepartmentMapper
        : IItemAsyncMapper<AttDepartmentBusiness, WebAttDepartment>
        , IItemAsyncMapper<AttDepartmentBusiness, AttDepartmentBusiness>
        , IItemAsyncMapper<WebAttDepartment, AttDepartmentBusiness>
    {
        /// <summary>
        /// Builds the web form of a department by copying its seven fields one by one. It does no
        /// awaiting and returns an already finished task.
        /// </summary>
        public Task<WebAttDepartment> MapAsync(string contextGuid, AttDepartmentBusiness source, WebAttDepartment destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result even when the caller passed a destination, so
                // the passed object is not returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A caller-supplied destination is overwritten in place. Only a missing one causes
                // a new object to be created.
                if (destination == null)
                {
                    destination = new WebAttDepartment();
                }

                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.AdminGuid = source.AdminGuid;
                destination.CreatedDate = source.CreatedDate;
                destination.MetaData = source.MetaData;
                
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message and then dropped, so execution
                // falls through to return the destination with whatever fields were set before the
                // failure.
                Log.Error(ex, "");
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Copies one business department into another, for example to refresh a cached object in
        /// place.
        /// </summary>
        public Task<AttDepartmentBusiness> MapAsync(string contextGuid, AttDepartmentBusiness source, AttDepartmentBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new AttDepartmentBusiness(contextGuid);
                }
                // ContextGuid is set even on a reused destination, so the result always belongs to
                // the caller's context and not to the context the object was built with.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.AdminGuid = source.AdminGuid;
                destination.CreatedDate = source.CreatedDate;
                destination.MetaData = source.MetaData;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Turns a web department back into a business object tied to contextGuid. The same seven
        /// fields are copied as in the other two directions.
        /// </summary>
        public Task<AttDepartmentBusiness> MapAsync(string contextGuid, WebAttDepartment source, AttDepartmentBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new AttDepartmentBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.AdminGuid = source.AdminGuid;
                destination.CreatedDate = source.CreatedDate;
                destination.MetaData = source.MetaData;



            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.FromResult(destination);
        }







        /// <summary>
        /// Each list overload picks its item map through the source and destination types. The
        /// cancellation token is not forwarded to MapperUtilities.
        /// </summary>
        public Task<List<WebAttDepartment>> MapListAsync(string contextGuid, IEnumerable<AttDepartmentBusiness> source, List<WebAttDepartment> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<AttDepartmentBusiness>> MapListAsync(string contextGuid, IEnumerable<AttDepartmentBusiness> source, List<AttDepartmentBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<AttDepartmentBusiness>> MapListAsync(string contextGuid, IEnumerable<WebAttDepartment> source, List<AttDepartmentBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }



        /// <summary>
        /// Created when the type is initialised. The private setter means only this class can
        /// replace it.
        /// </summary>
        public static AttDepartmentMapper Instance { get; private set; } = new AttDepartmentMapper();
    }
}
