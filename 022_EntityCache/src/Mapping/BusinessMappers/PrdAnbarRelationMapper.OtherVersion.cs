/*
 * Copies product-to-Anbar relation records between the business object and the web object in three
 * directions. Each MapAsync overload fills the caller's destination or a new one and returns it in
 * a completed Task; a null source gives a null result. Only five fields move, with the same names
 * in every direction: Amount, AnbarGuid, Min, PrdGuid and Modified. When the target is a business
 * object, it is also stamped with the contextGuid argument. The three MapListAsync overloads pass
 * this instance to MapperUtilities.MapListAsync as the item mapper.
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
    public class PrdAnbarRelationMapper : IItemAsyncMapper<PrdAnbarRelationBusiness, WebPrdAnbarRelation>,
        IItemAsyncMapper<PrdAnbarRelationBusiness, PrdAnbarRelationBusiness>,
        IItemAsyncMapper<WebPrdAnbarRelation, PrdAnbarRelationBusiness>
    {
        /// <summary>
        /// Copies a business relation into the web form. A supplied destination is overwritten in
        /// place and returned as the same instance. Any other web fields keep what they held
        /// before.
        /// </summary>
        public Task<WebPrdAnbarRelation> MapAsync(string contextGuid, PrdAnbarRelationBusiness source, WebPrdAnbarRelation destination = null, string tranName = "", CancellationToken token = default)
        {
            // No await occurs, so an exception from a property access is logged and then rethrown
            // synchronously to the caller. It is not stored in the returned Task.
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
                    destination = new WebPrdAnbarRelation();

                // Adding a field to this mapping means adding a matching line to each of the three
                // MapAsync overloads. They list the same five fields.
                destination.Amount = source.Amount;
                destination.AnbarGuid = source.AnbarGuid;
                destination.Min = source.Min;
                destination.PrdGuid = source.PrdGuid;
                destination.Modified = source.Modified;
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
        public Task<List<WebPrdAnbarRelation>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarRelationBusiness> source, List<WebPrdAnbarRelation> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The explicit type arguments select the business-to-web pair, and this instance is
            // supplied as the item mapper for it.
            return MapperUtilities.MapListAsync<PrdAnbarRelationBusiness, WebPrdAnbarRelation>(source, contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// The class holds no fields, so this single shared instance carries no state between
        /// calls. The private setter limits replacement to the class.
        /// </summary>
        public static PrdAnbarRelationMapper Instance { get; private set; } = new PrdAnbarRelationMapper();
        /// <summary>
        /// Produces a business-to-business copy in the caller's context rather than the source's.
        /// </summary>
        public Task<PrdAnbarRelationBusiness> MapAsync(string contextGuid, PrdAnbarRelationBusiness source, PrdAnbarRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new PrdAnbarRelationBusiness(contextGuid);

                // This is set even for a destination the constructor just built with the same
                // contextGuid. A caller-supplied destination may belong to another context, and
                // afterwards it always carries the argument's value.
                destination.ContextGuid = contextGuid;
                destination.Amount = source.Amount;
                destination.AnbarGuid = source.AnbarGuid;
                destination.Min = source.Min;
                destination.PrdGuid = source.PrdGuid;
                destination.Modified = source.Modified;
            }
            catch (Exception ee)
            {
                Log.Error(ee, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        public Task<List<PrdAnbarRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarRelationBusiness> source, List<PrdAnbarRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business-to-business list form, with PrdAnbarRelationBusiness on both sides.
            return MapperUtilities.MapListAsync<PrdAnbarRelationBusiness, PrdAnbarRelationBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// Copies a web relation into a business object. It uses the same five fields and also sets
        /// ContextGuid from the argument.
        /// </summary>
        public Task<PrdAnbarRelationBusiness> MapAsync(string contextGuid, WebPrdAnbarRelation source, PrdAnbarRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new PrdAnbarRelationBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Amount = source.Amount;
                destination.AnbarGuid = source.AnbarGuid;
                destination.Min = source.Min;
                destination.PrdGuid = source.PrdGuid;
                destination.Modified = source.Modified;
            }
            catch (Exception ee)
            {
                Log.Error(ee, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        public Task<List<PrdAnbarRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdAnbarRelation> source, List<PrdAnbarRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Web-to-business list form. This instance maps each WebPrdAnbarRelation to a
            // PrdAnbarRelationBusiness.
            return MapperUtilities.MapListAsync<WebPrdAnbarRelation, PrdAnbarRelationBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
