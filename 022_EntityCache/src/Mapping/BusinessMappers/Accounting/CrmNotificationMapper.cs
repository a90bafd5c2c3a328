/*
 * Maps notification records between CrmNotificationBusiness and WebCrmNotification: business to
 * web, business to business, and web to business. Single-item MapAsync overloads copy properties
 * synchronously into the caller's destination or a fresh object, and return it in a completed
 * Task. The MapListAsync overloads name their source and destination element types explicitly.
 * They forward this instance, the destination list, tranName and 20 to
 * MapperUtilities.MapListAsync. Only overloads that produce a business object set ContextGuid, and
 * they take it from the argument.
 */
using EntityCache.Business.Accounting;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using PacketParser.Entities;
using System.Threading.Tasks;
using System.Threading;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Two interfaces take CrmNotificationBusiness as source, so a MapAsync call with such a source
    /// and no destination argument is rejected as ambiguous; supply a destination of the intended
    /// type.
    /// </summary>
    public class CrmNotificationMapper : 
		IItemAsyncMapper<CrmNotificationBusiness, WebCrmNotification>,
        IItemAsyncMapper<CrmNotificationBusiness, CrmNotificationBusiness>,
        IItemAsyncMapper<WebCrmNotification, CrmNotificationBusiness>
	{
        /// <summary>
        /// Single shared instance made at type initialization; the mapper has no fields, so sharing
        /// it carries no state between calls.
        /// </summary>
        public static CrmNotificationMapper Instance { get; private set; } = new CrmNotificationMapper();

        public Task<WebCrmNotification> MapAsync(string contextGuid, CrmNotificationBusiness source, WebCrmNotification destination = null, string tranName = "", CancellationToken token = default)
        {
            try
			{
				// A null source returns a completed task holding null, discarding any destination
				// the caller passed.
				if (source == null)
				{
                    destination = null;
                    return Task.FromResult(destination);
				}
                // A supplied destination is updated in place, and members not assigned below keep
                // their existing values.
                if (destination == null)
                    destination = new WebCrmNotification();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Type = source.Type;
                destination.EventTime = source.EventTime;
                destination.Uuid = source.Uuid;
            }
			catch (Exception ex)
			{
                // Logged via Serilog and rethrown with a bare throw so the stack trace survives;
                // the method is not async, so the exception reaches the caller at the call instead
                // of through a faulted task.
                Serilog.Log.Error(ex, "");
				throw;
			}
            return Task.FromResult(destination);
		}

        /// <summary>
        /// Business to business copies all listed members except ContextGuid, which is replaced:
        /// copying an item from context A with contextGuid B produces an item in context B.
        /// </summary>
        public Task<CrmNotificationBusiness> MapAsync(string contextGuid, CrmNotificationBusiness source, CrmNotificationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new CrmNotificationBusiness();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Duration = source.Duration;
                destination.Type = source.Type;
                destination.EventTime = source.EventTime;
                destination.DialedNumber = source.DialedNumber;
                destination.IsIncoming = source.IsIncoming;
                destination.CallerIdNumber = source.CallerIdNumber;
                destination.CoGuid = source.CoGuid;
                destination.Ordinal = source.Ordinal;
                destination.Ring = source.Ring;
                destination.ContextGuid = contextGuid;
                destination.Uuid = source.Uuid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web to business reads only Guid, Type, EventTime and Uuid; Modified, Duration, Ring and
        /// the other business members stay as the destination already had them.
        /// </summary>
        public Task<CrmNotificationBusiness> MapAsync(string contextGuid, WebCrmNotification source, CrmNotificationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new CrmNotificationBusiness();

                destination.Guid = source.Guid;
                destination.Type = source.Type;
                destination.EventTime = source.EventTime;
                destination.ContextGuid = contextGuid;
                destination.Uuid = source.Uuid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

		public Task<List<CrmNotificationBusiness>> MapListAsync(string contextGuid, IEnumerable<CrmNotificationBusiness> source, List<CrmNotificationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The explicit type arguments give the source element type, then the destination
            // element type, which fixes the interface of this instance that gets used; 20 is
            // passed on as the sixth argument.
            return MapperUtilities.MapListAsync<
                CrmNotificationBusiness, 
                CrmNotificationBusiness>
                (source, contextGuid, this, destination, tranName, 20); 
        }

        public Task<List<CrmNotificationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCrmNotification> source, List<CrmNotificationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<
                WebCrmNotification,
                CrmNotificationBusiness>
                (source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<WebCrmNotification>> MapListAsync(string contextGuid, IEnumerable<CrmNotificationBusiness> source, List<WebCrmNotification> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<
                CrmNotificationBusiness,
                WebCrmNotification>
                (source, contextGuid, this, destination, tranName, 20);
        }
    }
}
