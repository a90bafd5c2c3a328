/*
 * Converts DepEnteghalDet line records from the business object to its web form and back, and also
 * copies one business object into another. Each single-item MapAsync returns null for a null
 * source, creates a destination only when none is supplied, and then copies the fields one by one.
 * The two mappings that produce a business object set the product Guid through an awaited
 * SetPrdGuidAsync call rather than a plain assignment. The MapListAsync methods pass whole
 * sequences, together with this mapper, to MapperUtilities.MapListAsync.
 */
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Mapping;
using PacketParser.Utilites;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{

    public class DepEnteghalDetMapper :
        IItemAsyncMapper<DepEnteghalDetBusiness, WebDepEnteghalDet>,
        IItemAsyncMapper<DepEnteghalDetBusiness, DepEnteghalDetBusiness>,
        IItemAsyncMapper<WebDepEnteghalDet, DepEnteghalDetBusiness>
    {
        /// <summary>
        /// Single shared instance; the class holds no instance fields, so its state cannot differ
        /// from one caller to the next.
        /// </summary>
        public static DepEnteghalDetMapper Instance { get; private set; } = new DepEnteghalDetMapper();

        /// <summary>
        /// Business to web. Nothing here is awaited, so the result is wrapped with Task.FromResult
        /// to fit the async mapper interface.
        /// </summary>
        public Task<WebDepEnteghalDet> MapAsync(string contextGuid, DepEnteghalDetBusiness source, WebDepEnteghalDet destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result even when a destination was passed in; for
                // example, MapAsync(ctx, null, existing) returns null and leaves existing
                // unchanged.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A destination supplied by the caller is overwritten in place and returned as the
                // same object. Any field not assigned below keeps its earlier value.
                if (destination == null)
                    destination = new WebDepEnteghalDet();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.MasterGuid = source.MasterGuid;
                destination.DptGuidSrc = source.DptGuidSrc;
                destination.DptGuidDst = source.DptGuidDst;
                // On the business side the product Guid is read through GetPrdGuid(), while the
                // web object holds it as a plain PrdGuid property.
                destination.PrdGuid = source.GetPrdGuid();
                destination.Quantity = source.Quantity;
                destination.VahedGuid = source.VahedGuid;
                destination.Description = source.Description;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.V2Qt = source.V2Qt;
                destination.V2Price = source.V2Price;
                destination.Ordinal = source.Ordinal;
            }
            catch (Exception ex)
            {
                // The error is logged with an empty message and rethrown with throw;, which keeps
                // the original stack trace for the caller.
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business to business. Because SetPrdGuidAsync is awaited, this overload really runs
        /// asynchronously, unlike the web mapping above.
        /// </summary>
        public async Task<DepEnteghalDetBusiness> MapAsync(string contextGuid, DepEnteghalDetBusiness source, DepEnteghalDetBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // tranName is used only by this constructor, so a reused destination keeps
                // whatever transaction name it already had.
                if (destination == null)
                    destination = new DepEnteghalDetBusiness(contextGuid, tranName);

                // ContextGuid is assigned even when the constructor has just received it, so a
                // destination reused from another context is rebound to contextGuid.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.MasterGuid = source.MasterGuid;
                destination.DptGuidSrc = source.DptGuidSrc;
                destination.DptGuidDst = source.DptGuidDst;

                // The awaited setter runs after Guid, Modified, MasterGuid, DptGuidSrc and
                // DptGuidDst are already on the destination, and before the remaining fields are
                // copied. EnSystem.INSTANCE is passed as given.
                await destination.SetPrdGuidAsync(source.GetPrdGuid(), EnSystem.INSTANCE);

                destination.Quantity = source.Quantity;
                destination.VahedGuid = source.VahedGuid;
                destination.Description = source.Description;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.V2Qt = source.V2Qt;
                destination.V2Price = source.V2Price;
                destination.Ordinal = source.Ordinal;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return destination;
        }

        /// <summary>
        /// Web to business. It follows the same steps as the business-to-business mapping, but
        /// takes the product Guid straight from the web object's PrdGuid property.
        /// </summary>
        public async Task<DepEnteghalDetBusiness> MapAsync(string contextGuid, WebDepEnteghalDet source, DepEnteghalDetBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                    destination = new DepEnteghalDetBusiness(contextGuid, tranName);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.MasterGuid = source.MasterGuid;
                destination.DptGuidSrc = source.DptGuidSrc;
                destination.DptGuidDst = source.DptGuidDst;
                await destination.SetPrdGuidAsync(source.PrdGuid, EnSystem.INSTANCE);
                destination.Quantity = source.Quantity;
                destination.VahedGuid = source.VahedGuid;
                destination.Description = source.Description;
                destination.Serial = source.Serial;
                destination.Price = source.Price;
                destination.V2Qt = source.V2Qt;
                destination.V2Price = source.V2Price;
                destination.Ordinal = source.Ordinal;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return destination;
        }

        /// <summary>
        /// The three list methods differ only in their element types. Each passes the source,
        /// destination list and tranName, together with this instance, to
        /// MapperUtilities.MapListAsync.
        /// </summary>
        public Task<List<DepEnteghalDetBusiness>> MapListAsync(string contextGuid, IEnumerable<DepEnteghalDetBusiness> source, List<DepEnteghalDetBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<WebDepEnteghalDet>> MapListAsync(string contextGuid, IEnumerable<DepEnteghalDetBusiness> source, List<WebDepEnteghalDet> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<DepEnteghalDetBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDepEnteghalDet> source, List<DepEnteghalDetBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
