/*
 * Converts PardakhtNaghd records in three directions: business to web, business to business, and
 * web to business. Each MapAsync overload copies fields onto either the caller's destination or a
 * new object, then wraps it in a completed Task; a null source gives a null result. The three
 * MapListAsync overloads pass this instance to MapperUtilities.MapListAsync as the item mapper for
 * their type pair. When the target is a business object, the given contextGuid is stamped on it,
 * and Price and Ordinal go through SetPrice and SetOrdinal instead of plain assignment.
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
    public class PardakhtNaghdMapper : IItemAsyncMapper<PardakhtNaghdBusiness, WebPardakhtNaghd>,
        IItemAsyncMapper<PardakhtNaghdBusiness, PardakhtNaghdBusiness>,
        IItemAsyncMapper<WebPardakhtNaghd, PardakhtNaghdBusiness>
    {
        /// <summary>
        /// Copies a business record into its web form. If the caller passes a destination, it is
        /// overwritten in place and the same instance is returned, so any web field not assigned
        /// below keeps its earlier value. RowDesc is written to Description; every other field
        /// keeps its name.
        /// </summary>
        public Task<WebPardakhtNaghd> MapAsync(string contextGuid, PardakhtNaghdBusiness source, WebPardakhtNaghd destination = null, string tranName = "", CancellationToken token = default)
        {
            // The method is not async, so an exception from a getter or setter here reaches the
            // caller directly after logging. It is not stored inside the returned Task.
            try
            {
                // A null source returns a completed Task with a null result and throws nothing,
                // even when a destination was supplied.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new WebPardakhtNaghd();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.RowDesc;
                destination.Price = source.Price;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.Ordinal = source.Ordinal;
                destination.DateM = source.DateM;
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ee)
            {
                // Serilog's static logger records the exception with an empty message template.
                // The bare throw then rethrows it with its original stack trace intact.
                Log.Error(ee, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<WebPardakhtNaghd>> MapListAsync(string contextGuid, IEnumerable<PardakhtNaghdBusiness> source, List<WebPardakhtNaghd> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The explicit generic arguments select the business-to-web pair, and this instance is
            // supplied as the IItemAsyncMapper for that pair. The list result comes from
            // MapperUtilities.
            return MapperUtilities.MapListAsync<PardakhtNaghdBusiness, WebPardakhtNaghd>(source, contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// The class declares no fields, so this one shared instance keeps no state between calls.
        /// The private setter means only the class itself can replace it.
        /// </summary>
        public static PardakhtNaghdMapper Instance { get; private set; } = new PardakhtNaghdMapper();
        /// <summary>
        /// Produces a business-to-business copy in the caller's context. The value fields are taken
        /// from source, but ContextGuid comes from the contextGuid argument.
        /// </summary>
        public Task<PardakhtNaghdBusiness> MapAsync(string contextGuid, PardakhtNaghdBusiness source, PardakhtNaghdBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new PardakhtNaghdBusiness(contextGuid);

                // This is set even though a new object already received contextGuid through its
                // constructor. A caller-supplied destination may belong to a different context,
                // and after this line it always carries the argument's value.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.RowDesc = source.RowDesc;
                // Price and Ordinal are passed through SetPrice and SetOrdinal with EnSystem.Moein
                // as the first argument. Whatever those methods do with that argument therefore
                // runs on every copy.
                destination.SetPrice(EnSystem.Moein, source.Price);
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.SetOrdinal(EnSystem.Moein, source.Ordinal);
                destination.DateM = source.DateM;
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception ee)
            {
                Log.Error(ee, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Business-to-business list form. The type arguments name PardakhtNaghdBusiness for both
        /// source and result.
        /// </summary>
        public Task<List<PardakhtNaghdBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtNaghdBusiness> source, List<PardakhtNaghdBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<PardakhtNaghdBusiness, PardakhtNaghdBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// Copies a web record into a business object. Description returns to RowDesc, and DateUtc
        /// is derived from the web DateM.
        /// </summary>
        public Task<PardakhtNaghdBusiness> MapAsync(string contextGuid, WebPardakhtNaghd source, PardakhtNaghdBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new PardakhtNaghdBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.RowDesc = source.Description;
                destination.SetPrice(EnSystem.Moein, source.Price);
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.SetOrdinal(EnSystem.Moein, source.Ordinal);
                // ToUniversalTime depends on DateM.Kind. A Local or Unspecified value is shifted
                // by the machine's offset, so 12:00 at UTC+03:30 becomes 08:30. A Utc value passes
                // through unchanged.
                destination.DateUtc = source.DateM.ToUniversalTime();
            }
            catch (Exception ee)
            {
                Log.Error(ee, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        public Task<List<PardakhtNaghdBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPardakhtNaghd> source, List<PardakhtNaghdBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Web-to-business list form. This instance is handed over as the item mapper for the
            // WebPardakhtNaghd to PardakhtNaghdBusiness pair.
            return MapperUtilities.MapListAsync<WebPardakhtNaghd, PardakhtNaghdBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
