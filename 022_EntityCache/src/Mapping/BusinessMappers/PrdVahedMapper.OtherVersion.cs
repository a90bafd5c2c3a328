/*
 * Copies PrdVahed records between the business object and the web object in three directions. Each
 * MapAsync overload writes the same set of fields onto the caller's destination or a new object
 * and returns it in a completed Task; a null source gives a null result. Business targets are also
 * stamped with the contextGuid argument. The three MapListAsync overloads pass this instance to
 * MapperUtilities.MapListAsync as the item mapper for their type pair.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    public class PrdVahedMapper : IItemAsyncMapper<PrdVahedBusiness, WebPrdVahed>,
        IItemAsyncMapper<PrdVahedBusiness, PrdVahedBusiness>,
        IItemAsyncMapper<WebPrdVahed, PrdVahedBusiness>
    {
        /// <summary>
        /// Copies a business record into the web form. A supplied destination is overwritten in
        /// place and returned as the same instance, so web fields outside this list keep what they
        /// held.
        /// </summary>
        public Task<WebPrdVahed> MapAsync(string contextGuid, PrdVahedBusiness source, WebPrdVahed destination = null, string tranName = "", CancellationToken token = default)
        {
            // Nothing here is awaited, so an exception from a getter or setter is logged and
            // rethrown synchronously. It is not stored in the returned Task.
            try
            {
                // A null source returns a completed Task with a null result, whatever destination
                // was supplied.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new WebPrdVahed();

                // The same thirteen fields, with the same names, are copied in each MapAsync
                // overload. Adding a field means adding a line to all three.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.Name = source.Name;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                // DecimalSales and TaxUnitGuid are copied as they are. Nothing here checks that
                // TaxUnitGuid refers to an existing record.
                destination.DecimalSales = source.DecimalSales;
                destination.TaxUnitGuid = source.TaxUnitGuid;
            }
            catch (Exception ee)
            {
                // Serilog's static logger records the exception with an empty message template.
                // The bare throw keeps the original stack trace.
                Log.Error(ee, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        public Task<List<WebPrdVahed>> MapListAsync(string contextGuid, IEnumerable<PrdVahedBusiness> source, List<WebPrdVahed> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The explicit type arguments select the business-to-web pair, and this instance is
            // supplied as the item mapper.
            return MapperUtilities.MapListAsync<PrdVahedBusiness, WebPrdVahed>(source, contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// The class has no fields, so this single shared instance carries no state between calls.
        /// The private setter limits replacement to the class.
        /// </summary>
        public static PrdVahedMapper Instance { get; private set; } = new PrdVahedMapper();
        /// <summary>
        /// Produces a business-to-business copy in the caller's context, not the source's.
        /// </summary>
        public Task<PrdVahedBusiness> MapAsync(string contextGuid, PrdVahedBusiness source, PrdVahedBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new PrdVahedBusiness(contextGuid);

                // This is set even when the constructor already received contextGuid. A
                // caller-supplied destination may belong to another context, and after this line
                // it carries the argument's value.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.Name = source.Name;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DecimalSales = source.DecimalSales;
                destination.TaxUnitGuid = source.TaxUnitGuid;
            }
            catch (Exception ee)
            {
                Log.Error(ee, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        public Task<List<PrdVahedBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdVahedBusiness> source, List<PrdVahedBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business-to-business list form, with PrdVahedBusiness on both sides.
            return MapperUtilities.MapListAsync<PrdVahedBusiness, PrdVahedBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// Copies a web record into a business object. It uses the same field list and sets
        /// ContextGuid from the argument.
        /// </summary>
        public Task<PrdVahedBusiness> MapAsync(string contextGuid, WebPrdVahed source, PrdVahedBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new PrdVahedBusiness(contextGuid);

                // A reused destination is moved into the caller's context here, for the same
                // reason as in the business-to-business overload.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.Name = source.Name;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DecimalSales = source.DecimalSales;
                destination.TaxUnitGuid = source.TaxUnitGuid;
            }
            catch (Exception ee)
            {
                Log.Error(ee, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<PrdVahedBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdVahed> source, List<PrdVahedBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Web-to-business list form. This instance maps each WebPrdVahed to a
            // PrdVahedBusiness.
            return MapperUtilities.MapListAsync<WebPrdVahed, PrdVahedBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
