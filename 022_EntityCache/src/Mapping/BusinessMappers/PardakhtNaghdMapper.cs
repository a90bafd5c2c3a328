/*
 * Converts PardakhtNaghd records between the business object and the web object, in three
 * directions. Each MapAsync overload fills either the caller's destination or a freshly created
 * one, then returns it in a completed Task; a null source gives a null result. Each MapListAsync
 * overload passes this instance to MapperUtilities.MapListAsync. Mapping into a business object
 * stamps the contextGuid argument on it and sets Price and Ordinal through SetPrice and SetOrdinal
 * with EnSystem.Mapper.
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
    public class PardakhtNaghdMapper : IItemAsyncMapper<PardakhtNaghdBusiness, WebPardakhtNaghd>
                            , IItemAsyncMapper<PardakhtNaghdBusiness, PardakhtNaghdBusiness>
                            , IItemAsyncMapper<WebPardakhtNaghd, PardakhtNaghdBusiness>
    {

        /// <summary>
        /// The mapper has no fields, so this single instance keeps no state between calls. The
        /// private setter leaves only the class able to swap it.
        /// </summary>
        public static PardakhtNaghdMapper Instance { get; private set; } = new PardakhtNaghdMapper();
        /// <summary>
        /// Copies a business record into the web form. A supplied destination is overwritten in
        /// place and returned as the same object, so web fields not assigned below keep their
        /// previous values.
        /// </summary>
        public Task<WebPardakhtNaghd> MapAsync(string contextGuid, PardakhtNaghdBusiness source
                            , WebPardakhtNaghd destination = null, string tranName = "", CancellationToken token = default)
        {
            // Nothing here awaits, so an exception from a property access is logged and rethrown
            // synchronously to the caller. It never becomes a faulted Task.
            try
            {


                // A null source returns a completed Task with a null result and ignores any
                // destination that was passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new WebPardakhtNaghd();
                }

                destination.Guid=source.Guid;
                destination.Modified=source.Modified;
                // The business field RowDesc is written to the web field Description. The
                // remaining fields copy under the same names.
                destination.Description=source.RowDesc;
                destination.Price = source.Price;
                 destination.TafsilGuid = source.TafsilGuid;
                 destination.MoeinGuid = source.MoeinGuid;
                 destination.MasterGuid = source.MasterGuid;
                 destination.Ordinal = source.Ordinal;
                 destination.DateM = source.DateM;
                destination.DateUtc=source.DateUtc;


            }
            catch (Exception exp)
            {
                // Serilog's static logger records the exception with an empty message template.
                // The bare throw keeps the original stack trace.
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        public Task<List<WebPardakhtNaghd>> MapListAsync(string contextGuid, IEnumerable<PardakhtNaghdBusiness> source
                            , List<WebPardakhtNaghd> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The generic arguments are inferred from the static types of source and destination.
            // This overload therefore resolves to the business-to-web pair even when destination
            // is null.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

        /// <summary>
        /// Produces a business-to-business copy tied to the contextGuid argument, not to the
        /// source's own context.
        /// </summary>
        public Task<PardakhtNaghdBusiness> MapAsync(string contextGuid, PardakhtNaghdBusiness source
                            , PardakhtNaghdBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new PardakhtNaghdBusiness(contextGuid);
                }

                // This is set even though a new object already received contextGuid in its
                // constructor. A caller-supplied destination may have come from another context,
                // and after this line it always carries the argument's value.
                destination.ContextGuid = contextGuid;

                destination.Guid=source.Guid;
                destination.Modified=source.Modified;
                destination.RowDesc=source.RowDesc;
                // Price is set through SetPrice, passing EnSystem.Mapper first and the default
                // value of the third parameter's type last. Any logic those methods attach to a
                // price change runs on every copy.
                destination.SetPrice(EnSystem.Mapper, source.Price, default);
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.MasterGuid = source.MasterGuid;
                // Ordinal goes through SetOrdinal with the same EnSystem.Mapper and default
                // arguments as the price.
                destination.SetOrdinal(EnSystem.Mapper, source.Ordinal, default);
                destination.DateM = source.DateM;
                destination.DateUtc=source.DateUtc;


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        public Task<List<PardakhtNaghdBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtNaghdBusiness> source
                            , List<PardakhtNaghdBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business-to-business list form. The types are inferred as PardakhtNaghdBusiness on
            // both sides, and this instance serves as the item mapper.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

        /// <summary>
        /// Copies a web record into a business object. Description goes back to RowDesc, and
        /// DateUtc is computed from the web DateM.
        /// </summary>
        public Task<PardakhtNaghdBusiness> MapAsync(string contextGuid, WebPardakhtNaghd source
                            , PardakhtNaghdBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new PardakhtNaghdBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;

                destination.Guid=source.Guid;
                destination.Modified=source.Modified;
                destination.RowDesc=source.Description;
                destination.SetPrice(EnSystem.Mapper, source.Price, default);
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.SetOrdinal(EnSystem.Mapper, source.Ordinal, default);
                // The result of ToUniversalTime depends on DateM.Kind. For Local or Unspecified,
                // the machine's offset is applied, so 12:00 at UTC+03:30 becomes 08:30. A Utc
                // value is returned unchanged.
                destination.DateUtc = source.DateM.ToUniversalTime();


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        public Task<List<PardakhtNaghdBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPardakhtNaghd> source
                            , List<PardakhtNaghdBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Web-to-business list form. Inference picks the WebPardakhtNaghd to
            // PardakhtNaghdBusiness pair from the parameter types.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

    }
}
