/*
 * Copies notification data between CrmNotificationBusiness and WebCrmNotification in three
 * directions: business to web, business to business, and web to business. Each MapAsync overload
 * does its work synchronously. It fills either the destination the caller passes or a new
 * instance, and returns it inside an already completed Task. The MapListAsync overloads hand this
 * same instance to MapperUtilities.MapListAsync as the mapper, and the source and destination
 * element types select which implemented interface applies. Business destinations always take
 * ContextGuid from the contextGuid argument, not from the source.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities.Notification;
using System.Collections.Generic;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    using PacketParser.Mapping;
    using PacketParser.Utilities.Pooling;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Two of the interfaces share the source type CrmNotificationBusiness. A MapAsync call with
    /// such a source and no destination argument is therefore ambiguous to the compiler, so pass a
    /// destination typed as the wanted result.
    /// </summary>
    public class CrmNotificationMapper :
        IItemAsyncMapper<CrmNotificationBusiness, WebCrmNotification>
        , IItemAsyncMapper<CrmNotificationBusiness, CrmNotificationBusiness>
        , IItemAsyncMapper<WebCrmNotification, CrmNotificationBusiness>
    {
        /// <summary>
        /// Created once when the type is initialized. The class keeps no fields, so one instance
        /// can serve every caller, and the private setter stops outside code from swapping it.
        /// </summary>
        public static CrmNotificationMapper Instance { get; private set; } = new CrmNotificationMapper();

        #region WebCrmNotification

        /// <summary>
        /// Business to web copies only Guid, Modified, Type, EventTime and Uuid; a supplied
        /// destination keeps its other members as they were.
        /// </summary>
        public Task<WebCrmNotification> MapAsync(string contextGuid, CrmNotificationBusiness source, WebCrmNotification destination = default(WebCrmNotification)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                // A null source gives a completed task holding null, even if a destination was
                // passed; the assignment expression clears the parameter and supplies the result
                // in one step.
                if (source == null)
                    return Task.FromResult(destination = null);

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
                // Logs through Serilog's static logger, then a bare throw rethrows with the
                // original stack trace; because the method is not async, the caller gets the
                // exception directly rather than inside a faulted task.
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        #endregion

        #region CrmNotificationBusiness

        /// <summary>
        /// Business to business copies every listed member except ContextGuid, which comes from the
        /// argument: a source in context A mapped with contextGuid B yields a destination in
        /// context B.
        /// </summary>
        public Task<CrmNotificationBusiness> MapAsync(string contextGuid, CrmNotificationBusiness source, CrmNotificationBusiness destination = default(CrmNotificationBusiness)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                    return Task.FromResult(destination = null);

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
        /// Web to business reads only Guid, Type, EventTime and Uuid. A new destination leaves
        /// Modified, Duration and the other members at their defaults, while a supplied one keeps
        /// its own values there.
        /// </summary>
        public Task<CrmNotificationBusiness> MapAsync(string contextGuid, WebCrmNotification source, CrmNotificationBusiness destination = default(CrmNotificationBusiness)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                    return Task.FromResult(destination = null);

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
        #endregion

        #region IMappingList
        public Task<List<CrmNotificationBusiness>> MapListAsync(string contextGuid, IEnumerable<CrmNotificationBusiness> source, List<CrmNotificationBusiness> destination = default(List<CrmNotificationBusiness>)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // The element types of source and destination, both CrmNotificationBusiness here,
            // decide which interface this instance is used through; destination and tranName are
            // passed by name.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination: destination, tranName: tranName);
        }

        public Task<List<CrmNotificationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCrmNotification> source, List<CrmNotificationBusiness> destination = default(List<CrmNotificationBusiness>)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Web items in, business items out, through the web-to-business interface of this
            // instance.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination: destination, tranName: tranName);
        }

        public Task<List<WebCrmNotification>> MapListAsync(string contextGuid, IEnumerable<CrmNotificationBusiness> source, List<WebCrmNotification> destination = default(List<WebCrmNotification>)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination: destination, tranName: tranName);
        }
        #endregion

    }
}
