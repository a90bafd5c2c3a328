/*
 * Copies a description record's fourteen fields, including server status, delivery details,
 * section, source and destination, between its cached business form and its web form, and between
 * two business objects. Each item MapAsync copies synchronously into a supplied or new destination
 * and returns it in a completed task; business targets are also tagged with the caller's context
 * id. Each MapListAsync passes its sequence, the context id and this mapper to
 * MapperUtilities.MapListAsync. The class keeps no state, so calls need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
    public class DescMapper : IItemAsyncMapper<DescBusiness, WebDesc>,
        IItemAsyncMapper<DescBusiness, DescBusiness>,
        IItemAsyncMapper<WebDesc, DescBusiness>
    {
        /// <summary>
        /// Shared instance. The private setter only stops it being replaced from outside; the class
        /// has no fields, so every instance behaves alike.
        /// </summary>
        public static DescMapper Instance { get; private set; } = new DescMapper();

        #region For Web Desc

        /// <summary>
        /// Business-to-web copy. It shares a source type with the business-to-business overload, so
        /// a direct call without a destination, or with a bare null, is ambiguous; pass a typed
        /// destination or call through the interface.
        /// </summary>
        public Task<WebDesc> MapAsync(string contextGuid, DescBusiness source, WebDesc destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source produces a completed task with a null result, not an exception.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is updated in place and returned as the same object; its
                // unlisted properties keep their values.
                if (destination == null)
                {
                    destination = new WebDesc();
                }

                // The same fourteen assignments are repeated in all three item methods, so a new
                // description property must be added to each of them to travel in every direction.
                destination.ServerStatus = source.ServerStatus;
                destination.Guid = source.Guid;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Section = source.Section;
                destination.Description = source.Description;
                destination.SourceType = source.SourceType;
                // Source and Destination here are record fields copied as values; they are
                // unrelated to the method's source and destination parameters.
                destination.Source = source.Source;
                destination.DestinationType = source.DestinationType;
                destination.Destination = source.Destination;
                destination.Modified = source.Modified;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The bare throw keeps the stack trace, and since the method is not async the
                // exception is raised at the call, not through the task.
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<WebDesc>> MapListAsync(string contextGuid, IEnumerable<DescBusiness> source, List<WebDesc> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            // The helper expects source before contextGuid. The trailing 20 matches the other two
            // list methods in this class.
            return MapperUtilities.MapListAsync<DescBusiness, WebDesc>(source, contextGuid, this, destination, tranName,
                20);
        }

        #endregion

        #region For Local Data
        public Task<DescBusiness> MapAsync(string contextGuid, DescBusiness source, DescBusiness destination = null, string tranName = "",
            CancellationToken token = default)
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
                    // The constructor gets contextGuid, and ContextGuid is assigned again below,
                    // so a reused destination takes the new context as well.
                    destination = new DescBusiness(contextGuid);
                }

                // Example: a record tagged A copied with contextGuid B gives a destination tagged
                // B.
                destination.ContextGuid = contextGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.Guid = source.Guid;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Section = source.Section;
                destination.Description = source.Description;
                destination.SourceType = source.SourceType;
                destination.Source = source.Source;
                destination.DestinationType = source.DestinationType;
                destination.Destination = source.Destination;
                destination.Modified = source.Modified;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<DescBusiness>> MapListAsync(string contextGuid, IEnumerable<DescBusiness> source, List<DescBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<DescBusiness, DescBusiness>(source, contextGuid, this, destination, tranName,
                20);
        }

        /// <summary>
        /// Web-to-business copy; the context id comes only from the argument, so the same web
        /// record mapped under two contexts yields two cached objects.
        /// </summary>
        public Task<DescBusiness> MapAsync(string contextGuid, WebDesc source, DescBusiness destination = null, string tranName = "",
            CancellationToken token = default)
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
                    destination = new DescBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.Guid = source.Guid;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.Section = source.Section;
                destination.Description = source.Description;
                destination.SourceType = source.SourceType;
                destination.Source = source.Source;
                destination.DestinationType = source.DestinationType;
                destination.Destination = source.Destination;
                destination.Modified = source.Modified;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // If an assignment throws part way, a supplied destination keeps the values
                // already written.
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<DescBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDesc> source, List<DescBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebDesc, DescBusiness>(source, contextGuid, this, destination, tranName,
                20);
        }

        #endregion
    }
}
