/*
 * Copies the same seven department fields (Guid, Name, Modified, Status, AdminGuid, CreatedDate,
 * MetaData) among AttDepartmentBusiness and WebAttDepartment, in three directions: business to
 * web, business to business, and web to business. Each item mapping runs synchronously and hands
 * back a completed task, so callers await it like any other async mapper. The list overloads pass
 * this mapper to MapperUtilities.MapListAsync. Exceptions are logged through WebErrorLog and then
 * rethrown.
 */
using EntityCache.Business.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Attendance
{
    public class AttDepartmentMapper : IItemAsyncMapper<AttDepartmentBusiness, WebAttDepartment>, IItemAsyncMapper<AttDepartmentBusiness, AttDepartmentBusiness>, IItemAsyncMapper<WebAttDepartment, AttDepartmentBusiness>
    {
        #region Properties
		/// <summary>
		/// One shared instance, created when the class is first used; the mapper keeps no fields of
		/// its own, so callers can reuse it.
		/// </summary>
		public static AttDepartmentMapper Instance { get; private set; } = new AttDepartmentMapper();
        #endregion

        #region Async Methods

        /// <summary>
        /// Business to web; the web object gets no context, so contextGuid is not written here.
        /// </summary>
        public Task<WebAttDepartment> MapAsync(string contextGuid, AttDepartmentBusiness source,  WebAttDepartment destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a task holding null. The caller's destination object is not
                // touched, because only the local parameter is reassigned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is updated in place and the same reference is returned,
                // so any field not listed below keeps its old value.
                if (destination == null)
                    destination = new WebAttDepartment();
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
                // Because the method is not marked async, the rethrown exception reaches the
                // caller when the method is called, not through a faulted task. Cancellation
                // exceptions are logged as well.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business to business: this clones the fields into a fresh or supplied business object
        /// that is bound to contextGuid.
        /// </summary>
        public Task<AttDepartmentBusiness> MapAsync(string contextGuid, AttDepartmentBusiness source,  AttDepartmentBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new AttDepartmentBusiness(contextGuid);
                // This is set even after the constructor has received contextGuid, so that a
                // reused destination from another context is rebound to the caller's context.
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
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web to business: same steps as the business copy, with the new or reused object bound to
        /// the caller's contextGuid.
        /// </summary>
        public Task<AttDepartmentBusiness> MapAsync(string contextGuid, WebAttDepartment source,  AttDepartmentBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new AttDepartmentBusiness(contextGuid);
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
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return Task.FromResult(destination);
        }

		
        /// <summary>
        /// The list forms pick the matching item overload through the element types of the source
        /// and destination, and forward destination and tranName unchanged.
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

        #endregion
    }
}
