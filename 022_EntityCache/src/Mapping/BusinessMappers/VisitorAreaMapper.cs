/*
 * Converts visitor-area records among VisitorAreaBusiness, WebVisitorArea and WebEntitySync. The
 * three record-to-record directions first bind the result to the caller's contextGuid, then copy
 * the same set of values: identity, Modified, naming, ParentGuid, Level, Code and FullCode,
 * status, HostRefrenced and the Delivery fields. The WebEntitySync direction wraps a record for
 * transfer. It maps the record to WebVisitorArea through the business-to-web overload, serializes
 * that with PacketParser.Json, compresses it with GZip and stores the bytes in SerializedData.
 * Every list overload passes this mapper and a final literal 20 to MapperUtilities.MapListAsync.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// Three interfaces share a VisitorAreaBusiness source, so a call with such a source must pass
    /// a destination of the wanted type; without one the compiler cannot choose an overload.
    /// </summary>
    public class VisitorAreaMapper
        : IItemAsyncMapper<VisitorAreaBusiness, VisitorAreaBusiness>,
            IItemAsyncMapper<VisitorAreaBusiness, WebVisitorArea>,
            IItemAsyncMapper<WebVisitorArea, VisitorAreaBusiness>,
            IItemAsyncMapper<VisitorAreaBusiness, WebEntitySync>
    {
        /// <summary>
        /// Single shared instance; the class keeps no fields, so sharing it carries no per-call
        /// state.
        /// </summary>
        public static VisitorAreaMapper Instance { get; private set; } = new();

        /// <summary>
        /// Business-to-business copy that keeps the source Guid; synchronous, returning a completed
        /// task.
        /// </summary>
        public Task<VisitorAreaBusiness> MapAsync(
            string contextGuid,
            VisitorAreaBusiness source,
            VisitorAreaBusiness destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            try
            {
                // Null source short-circuits to a finished task holding null; destination is not
                // modified.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<VisitorAreaBusiness>(destination);
                }

                // A new VisitorAreaBusiness is created for contextGuid only when the caller passed
                // none; otherwise the caller's object is overwritten and returned.
                destination ??= new(contextGuid);
                // Assigned before the copied values and regardless of the source's context, so the
                // copy always belongs to contextGuid.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.ParentGuid = source.ParentGuid;
                destination.Level = source.Level;
                destination.Code = source.Code;
                destination.FullCode = source.FullCode;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;

                // The Delivery fields are copied as they stand.
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
            }
            catch (System.Exception exc)
            {
                // Logged with an empty message template and rethrown with throw;, keeping the
                // stack trace; being non-async, the method throws synchronously.
                Log.Error(exc, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-web direction; the WebEntitySync overload below calls it to build its
        /// payload.
        /// </summary>
        public Task<WebVisitorArea> MapAsync(
            string contextGuid,
            VisitorAreaBusiness source,
            WebVisitorArea destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<WebVisitorArea>(destination);
                }

                // Creates a WebVisitorArea only when destination is null.
                destination ??= new();
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.ParentGuid = source.ParentGuid;
                destination.Level = source.Level;
                destination.Code = source.Code;
                destination.FullCode = source.FullCode;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;

                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web-to-business direction for records received in web form.
        /// </summary>
        public Task<VisitorAreaBusiness> MapAsync(
            string contextGuid,
            WebVisitorArea source,
            VisitorAreaBusiness destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<VisitorAreaBusiness>(destination);
                }

                // A new destination is bound to contextGuid at construction, and ContextGuid is
                // assigned again on the next line so a reused destination is rebound too.
                destination ??= new(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.ParentGuid = source.ParentGuid;
                destination.Level = source.Level;
                destination.Code = source.Code;
                destination.FullCode = source.FullCode;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;

                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Async wrapper builder; exceptions from the inner mapping, serialization or compression
        /// are logged, rethrown and carried by the returned task.
        /// </summary>
        public async Task<WebEntitySync> MapAsync(
            string contextGuid,
            VisitorAreaBusiness source,
            WebEntitySync destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            try
            {
                // For a null source, null is returned before anything is serialized.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // Creates an envelope only when none is passed; a reused one has its fields
                // overwritten.
                destination ??= new();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Type is PacketType.VisitorArea and Part is EntityPart.VisitorArea, marking the
                // envelope as carrying a visitor area.
                destination.Type = PacketParser.Entities.PacketType.VisitorArea;
                destination.Part = PacketParser.Entities.EntityPart.VisitorArea;
                destination.ServerStatus = source.ServerStatus;

                // The new WebVisitorArea() argument is what selects the business-to-web overload
                // among the three with a VisitorAreaBusiness source.
                var webInstanseSource = await MapAsync(contextGuid, source, new WebVisitorArea(), tranName, token);
                // The web form is turned into JSON bytes by PacketParser.Json.ToBytesJson, then
                // compressed; the awaited compressed bytes become SerializedData.
                destination.SerializedData = await PacketParser.Compression.GZip.Compress(
                    PacketParser.Json.ToBytesJson(webInstanseSource)
                );
                // Written last, so if the payload step throws, a reused envelope keeps its earlier
                // ContextGuid.
                destination.ContextGuid = contextGuid;
            }
            catch (System.Exception exc)
            {
                // Logs with an empty template and rethrows via throw; so the original stack trace
                // stays intact.
                Log.Error(exc, "");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Business-to-business list overload, identified by its List&lt;VisitorAreaBusiness&gt;
        /// destination.
        /// </summary>
        public Task<List<VisitorAreaBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<VisitorAreaBusiness> source,
            List<VisitorAreaBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            // Positional call: the order source, contextGuid, mapper, destination, tranName, 20
            // must match the parameters of MapperUtilities.MapListAsync.
            return MapperUtilities.MapListAsync(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }

        /// <summary>
        /// Business-to-web list overload, identified by its List&lt;WebVisitorArea&gt; destination.
        /// </summary>
        public Task<List<WebVisitorArea>> MapListAsync(
            string contextGuid,
            IEnumerable<VisitorAreaBusiness> source,
            List<WebVisitorArea> destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            return MapperUtilities.MapListAsync(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }

        /// <summary>
        /// Web-to-business list overload, identified by its IEnumerable&lt;WebVisitorArea&gt;
        /// source.
        /// </summary>
        public Task<List<VisitorAreaBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebVisitorArea> source,
            List<VisitorAreaBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            return MapperUtilities.MapListAsync(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }

        /// <summary>
        /// Produces one compressed sync envelope per record through MapperUtilities.MapListAsync;
        /// identified by its List&lt;WebEntitySync&gt; destination.
        /// </summary>
        public Task<List<WebEntitySync>> MapListAsync(
            string contextGuid,
            IEnumerable<VisitorAreaBusiness> source,
            List<WebEntitySync> destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            return MapperUtilities.MapListAsync(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }
    }
}
