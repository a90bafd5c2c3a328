/*
 * Converts visitor-area records among VisitorAreaBusiness, WebVisitorArea and WebEntitySync. The
 * three plain directions copy one identical set of values one to one, including ParentGuid, Level,
 * Code, FullCode, ServerStatus, HostRefrenced and the Delivery fields. Each of them sets
 * ContextGuid from the caller first. The WebEntitySync direction builds a sync envelope: it reuses
 * the business-to-web overload to get a WebVisitorArea, serializes that to JSON bytes and
 * GZip-compresses them into SerializedData. The list overloads pass this mapper to
 * MapperUtilities.MapListAsync.
 */
using EntityCache.Business;
using EntityCache.BusinessLogic;
using PacketParser;
using PacketParser.Compression;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Models.Controller;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// Three interfaces take a VisitorAreaBusiness source and differ only in destination type, so
    /// every such call must pass a typed destination or overload resolution fails.
    /// </summary>
    public class VisitorAreaMapper : IItemAsyncMapper<VisitorAreaBusiness, VisitorAreaBusiness>, IItemAsyncMapper<VisitorAreaBusiness, WebVisitorArea>, IItemAsyncMapper<WebVisitorArea, VisitorAreaBusiness>, IItemAsyncMapper<VisitorAreaBusiness, WebEntitySync>
    {
        /// <summary>
        /// Shared instance without fields, usable by all callers at once.
        /// </summary>
        public static VisitorAreaMapper Instance { get; private set; } = new VisitorAreaMapper();
        /// <summary>
        /// Business-to-business copy; Guid is kept, so source and copy share identity.
        /// </summary>
        public Task<VisitorAreaBusiness> MapAsync(string contextGuid, VisitorAreaBusiness source, VisitorAreaBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                // Null source returns a completed task with null and leaves destination unchanged.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new VisitorAreaBusiness(contextGuid);
                }
                // Written before the copied values, and even on a caller-supplied destination, so
                // the result always belongs to contextGuid.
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
            catch (Exception ex)
            {
                // Logged with an empty template, then rethrown by throw; with its stack trace; the
                // method is not async, so the exception reaches the caller synchronously.
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Business-to-web direction, also reused by the WebEntitySync overload to produce the
        /// payload it compresses.
        /// </summary>
        public Task<WebVisitorArea> MapAsync(string contextGuid, VisitorAreaBusiness source, WebVisitorArea destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    destination = new WebVisitorArea();
                }
                // The web form carries ContextGuid as well, taken from the caller rather than from
                // the source.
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
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web-to-business direction; a new destination is constructed for contextGuid when none is
        /// supplied.
        /// </summary>
        public Task<VisitorAreaBusiness> MapAsync(string contextGuid, WebVisitorArea source, VisitorAreaBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    destination = new VisitorAreaBusiness(contextGuid);
                }
                // Overrides any context the reused destination had, so records received in web
                // form land in the caller's context.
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
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Async because it awaits both the inner mapping and the compression; failures in any step
        /// surface through the returned task.
        /// </summary>
        public async Task<WebEntitySync> MapAsync(string contextGuid, VisitorAreaBusiness source, WebEntitySync destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null before any serialization is attempted.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    // A caller-supplied envelope is reused and its fields overwritten.
                    destination = new WebEntitySync();
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Marks the envelope as PacketType.SyncEntityRequest with EntityPart.VisitorArea,
                // recording that SerializedData holds a visitor area.
                destination.Type = PacketParser.Entities.PacketType.SyncEntityRequest;
                destination.Part = PacketParser.Entities.EntityPart.VisitorArea;
                destination.ServerStatus = source.ServerStatus;
                // Order matters: the record is first mapped into a fresh WebVisitorArea, whose
                // type selects the business-to-web overload. Json.ToBytesJson then turns it into
                // bytes, and the awaited GZip.Compress result becomes SerializedData.
                destination.SerializedData = await GZip.Compress(Json.ToBytesJson(await MapAsync(contextGuid, source, new WebVisitorArea(), tranName, token)));
                // Set after the payload is built, so if serialization or compression throws, a
                // reused envelope keeps its old ContextGuid.
                destination.ContextGuid = contextGuid;

                // Returned from inside try, so any step that throws above is logged before it
                // propagates.
                return destination;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Business-to-business list overload, selected by its List&lt;VisitorAreaBusiness&gt;
        /// destination.
        /// </summary>
        public Task<List<VisitorAreaBusiness>> MapListAsync(string contextGuid, IEnumerable<VisitorAreaBusiness> source, List<VisitorAreaBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
        }
        /// <summary>
        /// Business-to-web list overload, selected by its List&lt;WebVisitorArea&gt; destination.
        /// </summary>
        public Task<List<WebVisitorArea>> MapListAsync(string contextGuid, IEnumerable<VisitorAreaBusiness> source, List<WebVisitorArea> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
        }
        /// <summary>
        /// Web-to-business list overload, chosen by its IEnumerable&lt;WebVisitorArea&gt; source.
        /// </summary>
        public Task<List<VisitorAreaBusiness>> MapListAsync(string contextGuid, IEnumerable<WebVisitorArea> source, List<VisitorAreaBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
        }
        /// <summary>
        /// Builds a sync envelope for each record via MapperUtilities.MapListAsync; selected by its
        /// List&lt;WebEntitySync&gt; destination.
        /// </summary>
        public Task<List<WebEntitySync>> MapListAsync(string contextGuid, IEnumerable<VisitorAreaBusiness> source, List<WebEntitySync> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
        }
    }
}
