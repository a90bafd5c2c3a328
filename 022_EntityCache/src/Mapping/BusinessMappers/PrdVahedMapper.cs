/*
 * Copies PrdVahed records between the business object and the web object in three directions. Each
 * MapAsync overload copies the same thirteen fields onto the caller's destination or a new object,
 * then returns it in a completed Task; a null source gives a null result. A business target also
 * receives the contextGuid argument. Each MapListAsync overload passes this instance to
 * MapperUtilities.MapListAsync, with the type pair inferred from its parameter types.
 */
using EntityCache.Business;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    public class PrdVahedMapper : IItemAsyncMapper<PrdVahedBusiness, WebPrdVahed>
                            , IItemAsyncMapper<PrdVahedBusiness, PrdVahedBusiness>
                            , IItemAsyncMapper<WebPrdVahed, PrdVahedBusiness>
    {

        /// <summary>
        /// The mapper declares no fields, so this one shared instance keeps no state between calls.
        /// The private setter allows only the class to replace it.
        /// </summary>
        public static PrdVahedMapper Instance { get; private set; } = new PrdVahedMapper();
        /// <summary>
        /// Copies a business record into the web form. A supplied destination is overwritten in
        /// place and returned as the same object. Web fields not assigned below keep their previous
        /// values.
        /// </summary>
        public Task<WebPrdVahed> MapAsync(string contextGuid, PrdVahedBusiness source
                            , WebPrdVahed destination = null, string tranName = "", CancellationToken token = default)
        {
            // The method never awaits, so an exception from a property access is logged and
            // rethrown synchronously. It does not become a faulted Task.
            try
            {


                // A null source returns a completed Task with a null result, even when a
                // destination was passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new WebPrdVahed();
                }



                // Every field copies under the same name with no conversion. The same list appears
                // in all three MapAsync overloads, so a new field needs a line in each.
                destination.Guid=source.Guid;
                destination.Modified=source.Modified;
                destination.Description=source.Description;
                destination.Status=source.Status;
                destination.Name=source.Name;
                destination.ServerStatus=source.ServerStatus;
                destination.DeliveryId= source.DeliveryId;
                destination.DeliveryMessage=source.DeliveryMessage;
                destination.DeliveryShortMessage=source.DeliveryShortMessage;
                destination.HostRefrenced= source.HostRefrenced;
                destination.DeliveryDate= source.DeliveryDate;
                // DecimalSales and TaxUnitGuid are copied as stored. No lookup or validation of
                // the tax unit happens here.
                destination.DecimalSales= source.DecimalSales;
                destination.TaxUnitGuid= source.TaxUnitGuid;


            }
            catch (Exception exp)
            {
                // Serilog's static logger records the exception with an empty message template.
                // The bare throw preserves the stack trace.
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        public Task<List<WebPrdVahed>> MapListAsync(string contextGuid, IEnumerable<PrdVahedBusiness> source
                            , List<WebPrdVahed> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Type arguments are inferred from the static types of source and destination. This
            // call binds to the business-to-web pair even when destination is null.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }


        /// <summary>
        /// Produces a business-to-business copy tied to the contextGuid argument rather than the
        /// source's context.
        /// </summary>
        public Task<PrdVahedBusiness> MapAsync(string contextGuid, PrdVahedBusiness source
                            , PrdVahedBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new PrdVahedBusiness(contextGuid);
                }

                // This is set even when the constructor already received contextGuid. A
                // caller-supplied destination may have come from another context, and this line
                // moves it into the requested one.
                destination.ContextGuid = contextGuid;

                destination.Guid=source.Guid;
                destination.Modified=source.Modified;
                destination.Description=source.Description;
                destination.Status=source.Status;
                destination.Name=source.Name;
                destination.ServerStatus=source.ServerStatus;
                destination.DeliveryId= source.DeliveryId;
                destination.DeliveryMessage=source.DeliveryMessage;
                destination.DeliveryShortMessage=source.DeliveryShortMessage;
                destination.HostRefrenced= source.HostRefrenced;
                destination.DeliveryDate= source.DeliveryDate;
                destination.DecimalSales= source.DecimalSales;
                destination.TaxUnitGuid= source.TaxUnitGuid;


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        public Task<List<PrdVahedBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdVahedBusiness> source
                            , List<PrdVahedBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business-to-business list form. The types are inferred as PrdVahedBusiness on both
            // sides.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

        /// <summary>
        /// Copies a web record into a business object. It uses the same thirteen fields and sets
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
                {
                    destination = new PrdVahedBusiness(contextGuid);
                }

                // As in the business-to-business overload, a reused destination ends up in the
                // caller's context.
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
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<PrdVahedBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdVahed> source, List<PrdVahedBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Web-to-business list form. Inference picks the WebPrdVahed to PrdVahedBusiness pair,
            // and this instance serves as the item mapper.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }
    }
}
