/*
 * Maps product serial records between PrdSerialBusiness and WebPrdSerial, and copies business
 * records into other business records. Each single-item MapAsync returns null for a null source.
 * Otherwise it reuses or creates the destination, copies fourteen scalar fields, and converts
 * detail rows one at a time with PrdSerailDetailMapper. The web target gets those rows in a new
 * DetList, while the business targets receive them through AddDet. The list overloads pass
 * sequences to MapperUtilities.MapListAsync with this object as the item mapper. Errors are logged
 * through Serilog and rethrown.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Three interfaces on one class let the same Instance be used for every mapping direction;
    /// overload resolution picks the body from the source and destination types.
    /// </summary>
    public class PrdSerialMapper : IItemAsyncMapper<PrdSerialBusiness, WebPrdSerial>, IItemAsyncMapper<PrdSerialBusiness, PrdSerialBusiness>, IItemAsyncMapper<WebPrdSerial, PrdSerialBusiness>
    {
        /// <summary>
        /// Single shared instance. The class keeps no fields, so calls depend only on their
        /// arguments.
        /// </summary>
        public static PrdSerialMapper Instance { get; private set; } = new PrdSerialMapper();
        /// <summary>
        /// Business-to-web mapping including details. Being async, any rethrown exception surfaces
        /// as a faulted task when the caller awaits.
        /// </summary>
        public async Task<WebPrdSerial> MapAsync(string contextGuid, PrdSerialBusiness source, WebPrdSerial? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Returning the locally nulled parameter gives the caller null without touching a
                // destination object it passed in.
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                // Target-typed new builds a WebPrdSerial only when no destination was supplied; a
                // supplied one has its fields overwritten.
                destination ??= new();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ProductGuid = source.ProductGuid;
                destination.Serial = source.Serial;
                destination.GarrantyCode = source.GarrantyCode;
                destination.StartDate = source.StartDate;
                destination.EndDate = source.EndDate;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.IsTransfer = source.IsTransfer;
                // With a null or empty DetList nothing is done, so destination.DetList keeps
                // whatever it already held.
                if (source.DetList?.Any() == true)
                {
                    // A new empty list replaces any list a reused destination carried, so old web
                    // details are dropped before the new ones are added.
                    destination.DetList = [];
                    foreach (var item in source.DetList)
                    {
                        // Details are awaited one after another, so the output order matches the
                        // source. For example, three source rows give three calls and a DetList of
                        // three in the same order. Each row gets a new WebPrdSerialDetail as its
                        // destination.
                        var det = await PrdSerailDetailMapper.Instance.MapAsync(contextGuid, item, new WebPrdSerialDetail(), tranName, token);
                        destination.DetList.Add(det);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with an empty message, then rethrown with the original stack trace.
                Log.Error(ex, "");
                throw;
            }
            // Reached only after a non-null source, since the null case returns inside the try
            // block.
            return destination;
        }

        /// <summary>
        /// Business-to-business copy. ContextGuid comes from the argument, and each detail becomes
        /// a new PrdSerialDetailBusiness built for that context.
        /// </summary>
        public async Task<PrdSerialBusiness> MapAsync(string contextGuid, PrdSerialBusiness source, PrdSerialBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                // Target-typed construction passes contextGuid only when the caller gave no
                // destination.
                destination ??= new(contextGuid);
                // Set explicitly because a caller-supplied destination may have been built with
                // another context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ProductGuid = source.ProductGuid;
                destination.Serial = source.Serial;
                destination.GarrantyCode = source.GarrantyCode;
                destination.StartDate = source.StartDate;
                destination.EndDate = source.EndDate;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.IsTransfer = source.IsTransfer;
                // Detail rows are copied only when there is at least one; otherwise the
                // destination's existing details are left alone.
                if (source.DetList?.Any() == true)
                {
                    foreach (var item in source.DetList)
                    {
                        // Each row is converted into a freshly built detail object for this
                        // context and awaited before the next, keeping source order.
                        var det = await PrdSerailDetailMapper.Instance.MapAsync(contextGuid, item, new PrdSerialDetailBusiness(contextGuid), tranName, token);
                        // Details are handed to the destination one by one through AddDet rather
                        // than by assigning a list.
                        destination.AddDet(det);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return destination;
        }

        /// <summary>
        /// Web-to-business conversion using the same field copy, context rule and per-detail AddDet
        /// path as the business overload.
        /// </summary>
        public async Task<PrdSerialBusiness> MapAsync(string contextGuid, WebPrdSerial source, PrdSerialBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                destination ??= new(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ProductGuid = source.ProductGuid;
                destination.Serial = source.Serial;
                destination.GarrantyCode = source.GarrantyCode;
                destination.StartDate = source.StartDate;
                destination.EndDate = source.EndDate;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.IsTransfer = source.IsTransfer;
                // The web source's details are also skipped when the list is null or empty.
                if (source.DetList?.Any() == true)
                {
                    foreach (var item in source.DetList)
                    {
                        var det = await PrdSerailDetailMapper.Instance.MapAsync(contextGuid, item, new PrdSerialDetailBusiness(contextGuid), tranName, token);
                        destination.AddDet(det);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return destination;
        }
        /// <summary>
        /// List overloads let the helper infer types and call back into the matching MapAsync of
        /// this. The cancellation token is not passed to the helper.
        /// </summary>
        public Task<List<WebPrdSerial>> MapListAsync(string contextGuid, IEnumerable<PrdSerialBusiness> source, List<WebPrdSerial>? destination = null, string tranName = "", CancellationToken token = default)
              => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        public Task<List<PrdSerialBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdSerialBusiness> source, List<PrdSerialBusiness>? destination = null, string tranName = "", CancellationToken token = default)
               => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        public Task<List<PrdSerialBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdSerial> source, List<PrdSerialBusiness>? destination = null, string tranName = "", CancellationToken token = default)
               => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
