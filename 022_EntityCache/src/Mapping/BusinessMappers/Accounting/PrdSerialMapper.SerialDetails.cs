/*
 * Converts product serial records between the business type and the web type, and copies business
 * objects into other business objects. Each single-item MapAsync returns null for a null source
 * and creates a destination if none is given. It then copies the same scalar fields and maps every
 * detail row through PrdSerailDetailMapper.Instance, awaiting each detail in turn. The list
 * overloads pass this mapper and a fixed value of 20 to MapperUtilities.MapListAsync, which calls
 * back into the single-item methods. Errors are logged through Serilog and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// One class implements all three mapping directions, so callers can use the same instance as
    /// the mapper for any of the interfaces.
    /// </summary>
    public class PrdSerialMapper :
        IItemAsyncMapper<PrdSerialBusiness, WebPrdSerial>,
        IItemAsyncMapper<PrdSerialBusiness, PrdSerialBusiness>,
        IItemAsyncMapper<WebPrdSerial, PrdSerialBusiness>
    {
        /// <summary>
        /// The mapper keeps no fields of its own, so this one shared instance serves every call,
        /// including the calls made back from MapperUtilities.
        /// </summary>
        public static PrdSerialMapper Instance { get; private set; } = new PrdSerialMapper();

        /// <summary>
        /// A destination passed in is reused and its fields are overwritten, not merged. If the
        /// source has no details, the destination keeps whatever DetList it already held.
        /// </summary>
        public async Task<WebPrdSerial> MapAsync(string contextGuid,
            PrdSerialBusiness source, WebPrdSerial destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    // A null source gives null even when the caller passed a destination, and that
                    // destination object is left untouched.
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new WebPrdSerial();
                }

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
                
                // With a null DetList, the null-conditional call yields null and null == true is
                // false, so both a null list and an empty list skip detail mapping.
                if (source.DetList?.Any()==true)
                {
                    // The list is replaced rather than appended to. For example, a source with 3
                    // details gives exactly 3 web details in the same order, whatever the
                    // destination held before.
                    destination.DetList = new List<WebPrdSerialDetail>();
                    foreach (var item in source.DetList)
                    {
                        // Each detail goes into a fresh WebPrdSerialDetail, and each call is
                        // awaited before the next, so the output keeps the source order.
                        var detail =
                            await PrdSerailDetailMapper.Instance.MapAsync(contextGuid, item,
                                new WebPrdSerialDetail(), tranName, token);
                        destination.DetList.Add(detail);
                    }
                }

                return destination;
            }
            catch (Exception exp)
            {
                // The empty message template leaves the exception itself as the only logged
                // content, and the bare throw keeps its original stack trace for the caller.
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Makes a business-to-business copy bound to the supplied context, not to the source's
        /// context.
        /// </summary>
        public async Task<PrdSerialBusiness> MapAsync(
            string contextGuid, PrdSerialBusiness source,
            PrdSerialBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new PrdSerialBusiness(contextGuid);
                }

                // This is set even though the constructor also receives contextGuid, because a
                // destination passed in by the caller may belong to another context.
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
                if (source.DetList?.Any() == true)
                {
                    // Details are added through AddDet onto the destination. Nothing here clears
                    // details already present on a destination passed in by the caller.
                    foreach (var item in source.DetList)
                    {
                        // Each detail is built as a new PrdSerialDetailBusiness in the same
                        // context as its parent, so copied details never share instances with the
                        // source.
                        var detail =
                            await PrdSerailDetailMapper.Instance.MapAsync(contextGuid, item,
                                new PrdSerialDetailBusiness(contextGuid), tranName, token);
                        destination.AddDet(detail);
                    }
                }

                return destination;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Web-to-business mapping follows the same steps as the business copy: the context is
        /// forced onto the result and details are added one by one via AddDet.
        /// </summary>
        public async Task<PrdSerialBusiness> MapAsync(string contextGuid,
            WebPrdSerial source, PrdSerialBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new PrdSerialBusiness(contextGuid);
                }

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
                if (source.DetList?.Any() == true)
                {
                    foreach (var item in source.DetList)
                    {
                        var detail =
                            await PrdSerailDetailMapper.Instance.MapAsync(contextGuid, item,
                                new PrdSerialDetailBusiness(contextGuid), tranName, token);
                        destination.AddDet(detail);
                    }
                }

                return destination;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-web list mapping delegates to MapperUtilities with this instance as the
        /// per-item mapper.
        /// </summary>
        public Task<List<WebPrdSerial>> MapListAsync(string contextGuid,
            IEnumerable<PrdSerialBusiness> source, List<WebPrdSerial> destination = null,
            string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync<PrdSerialBusiness, WebPrdSerial>
            (source, contextGuid, this, destination, tranName, 20);

        /// <summary>
        /// Business-to-business list copy, using the same delegation and the same value of 20 as
        /// the web list overload.
        /// </summary>
        public Task<List<PrdSerialBusiness>> MapListAsync(string contextGuid,
            IEnumerable<PrdSerialBusiness> source,
            List<PrdSerialBusiness> destination = null,
            string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync<PrdSerialBusiness, PrdSerialBusiness>
            (source, contextGuid, this, destination, tranName, 20);

        /// <summary>
        /// Web-to-business list mapping works the same way, so per-item rules such as null handling
        /// and detail mapping come from the single-item MapAsync above.
        /// </summary>
        public Task<List<PrdSerialBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdSerial> source,
            List<PrdSerialBusiness> destination = null,
            string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync<WebPrdSerial, PrdSerialBusiness>
            (source, contextGuid, this, destination, tranName, 20);
    }
}
