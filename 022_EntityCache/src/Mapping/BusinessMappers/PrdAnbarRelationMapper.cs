/*
 * Copies product-to-Anbar relation records between the business object and the web object in three
 * directions. Each MapAsync overload writes Amount, AnbarGuid, Min, PrdGuid and Modified onto the
 * caller's destination or a new object, then returns it in a completed Task; a null source gives a
 * null result. A business target also receives the contextGuid argument. Each MapListAsync
 * overload passes this instance to MapperUtilities.MapListAsync and lets the compiler infer the
 * type pair.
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
    public class PrdAnbarRelationMapper : IItemAsyncMapper<PrdAnbarRelationBusiness, WebPrdAnbarRelation>
                            , IItemAsyncMapper<PrdAnbarRelationBusiness, PrdAnbarRelationBusiness>
                            , IItemAsyncMapper<WebPrdAnbarRelation, PrdAnbarRelationBusiness>
    {

        /// <summary>
        /// The class has no fields, so this one shared instance keeps no state between calls. The
        /// private setter allows only the class to replace it.
        /// </summary>
        public static PrdAnbarRelationMapper Instance { get; private set; } = new PrdAnbarRelationMapper();
        /// <summary>
        /// Copies a business relation into the web form. A supplied destination is overwritten in
        /// place and returned as the same object. Web fields outside the five listed keep their
        /// previous values.
        /// </summary>
        public Task<WebPrdAnbarRelation> MapAsync(string contextGuid, PrdAnbarRelationBusiness source
                            , WebPrdAnbarRelation destination = null, string tranName = "", CancellationToken token = default)
        {
            // Nothing here is awaited, so an exception from a getter or setter is logged and
            // rethrown synchronously. It does not appear as a faulted Task.
            try
            {


                // A null source yields a completed Task with a null result. A passed destination
                // is not touched or returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new WebPrdAnbarRelation();
                }

                // These five fields are the same in all three MapAsync overloads. A new field
                // needs a line in each of them.
                destination.Amount=source.Amount;
                destination.AnbarGuid=source.AnbarGuid;
                destination.Min=source.Min;
                destination.PrdGuid=source.PrdGuid;
                 destination.Modified = source.Modified;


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

        public Task<List<WebPrdAnbarRelation>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarRelationBusiness> source
                            , List<WebPrdAnbarRelation> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The generic arguments are inferred from the static types of source and destination.
            // This call therefore binds to the business-to-web pair even when destination is null.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

        /// <summary>
        /// Produces a business-to-business copy bound to the contextGuid argument, not to the
        /// source's context.
        /// </summary>
        public Task<PrdAnbarRelationBusiness> MapAsync(string contextGuid, PrdAnbarRelationBusiness source
                            , PrdAnbarRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new PrdAnbarRelationBusiness(contextGuid);
                }

                // This is set even when the constructor already received contextGuid. A
                // caller-supplied destination may come from another context, and this line moves
                // it into the requested one.
                destination.ContextGuid = contextGuid;

                destination.Amount=source.Amount;
                destination.AnbarGuid=source.AnbarGuid;
                destination.Min=source.Min;
                destination.PrdGuid=source.PrdGuid;
                destination.Modified = source.Modified;


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        public Task<List<PrdAnbarRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarRelationBusiness> source
                            , List<PrdAnbarRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business-to-business list form. The types are inferred as PrdAnbarRelationBusiness
            // on both sides.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

        /// <summary>
        /// Copies a web relation into a business object. It copies the same five fields and sets
        /// ContextGuid from the argument.
        /// </summary>
        public Task<PrdAnbarRelationBusiness> MapAsync(string contextGuid, WebPrdAnbarRelation source
                            , PrdAnbarRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new PrdAnbarRelationBusiness(contextGuid);
                }

                // Assigned again for the same reason as in the business-to-business overload. A
                // reused destination must end up in the caller's context.
                destination.ContextGuid = contextGuid;

                destination.Amount=source.Amount;
                destination.AnbarGuid=source.AnbarGuid;
                destination.Min=source.Min;
                destination.PrdGuid=source.PrdGuid;
                destination.Modified = source.Modified;


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        public Task<List<PrdAnbarRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdAnbarRelation> source
                            , List<PrdAnbarRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Web-to-business list form. Inference selects the WebPrdAnbarRelation to
            // PrdAnbarRelationBusiness pair.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

    }
}
