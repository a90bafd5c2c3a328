/*
 * Copies DepEnteghalDet records between the business object DepEnteghalDetBusiness and the web
 * entity WebDepEnteghalDet in three directions: business to web, business to business and web to
 * business. Each single-item MapAsync either fills a destination the caller passes in or creates a
 * new one, and returns that object. The MapListAsync overloads hand whole sequences to
 * MapperUtilities together with this mapper. Both directions that produce a business object bind
 * it to the given context and set the product through an awaited SetPrdGuidAsync call, so only the
 * web-bound direction finishes synchronously.
 */
using EntityCache.Business.Accounting;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting;

/// <summary>
/// Implements the mapper interface once per direction, so the overload that runs is chosen by the
/// static types of source and destination.
/// </summary>
public class DepEnteghalDetMapper : IItemAsyncMapper<DepEnteghalDetBusiness, PacketParser.Entities.WebDepEnteghalDet>
, IItemAsyncMapper<DepEnteghalDetBusiness, DepEnteghalDetBusiness>, IItemAsyncMapper<PacketParser.Entities.WebDepEnteghalDet, DepEnteghalDetBusiness>
{
    /// <summary>
    /// Shared instance for callers; the class keeps no state of its own, so one instance can serve
    /// every call.
    /// </summary>
    public static DepEnteghalDetMapper Instance { get; private set; } = new();

    public Task<PacketParser.Entities.WebDepEnteghalDet> MapAsync(string contextGuid, DepEnteghalDetBusiness source,
        PacketParser.Entities.WebDepEnteghalDet destination = default, string tranName = "", CancellationToken token = default)
    {
        try
        {
            // A null source yields a null result, and any destination passed in is neither changed
            // nor returned.
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            // When the caller supplies an object, its fields are overwritten in place and that
            // same reference is returned; otherwise a fresh web entity is built.
            destination ??= new PacketParser.Entities.WebDepEnteghalDet();

            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.MasterGuid = source.MasterGuid;
            destination.DptGuidSrc = source.DptGuidSrc;
            destination.DptGuidDst = source.DptGuidDst;
            // The business side calls the product ProductGuid, while the web entity names it
            // PrdGuid.
            destination.PrdGuid = source.ProductGuid;
            destination.Quantity = source.Quantity;
            destination.VahedGuid = source.VahedGuid;
            destination.Description = source.Description;
            destination.Serial = source.Serial;
            destination.Price = source.Price;
            destination.V2Qt = source.V2Qt;
            destination.V2Price = source.V2Price;
            destination.Ordinal = source.Ordinal;

            // Nothing is awaited here, so the result is wrapped with Task.FromResult; an exception
            // raised above surfaces from the call itself, not from a faulted task.
            return Task.FromResult(destination);

        }
        catch (Exception e)
        {
            // Logs with an empty message template, then rethrows with a bare throw so the caller
            // still gets the original exception and stack trace.
            Log.Error(e, "");
            throw;
        }
    }

    public async Task<DepEnteghalDetBusiness> MapAsync(string contextGuid, DepEnteghalDetBusiness source,
        DepEnteghalDetBusiness destination = default, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return destination;
            }

            // A new business object gets the context through its constructor; the assignment below
            // also rebinds a reused destination to the context passed in.
            destination ??= new DepEnteghalDetBusiness(contextGuid);

            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.MasterGuid = source.MasterGuid;
            destination.DptGuidSrc = source.DptGuidSrc;
            destination.DptGuidDst = source.DptGuidDst;
            // The product is set through SetPrdGuidAsync with EnSystem.Inventory rather than by
            // plain assignment. The call is awaited before the remaining fields are copied. If it
            // throws, the catch logs and rethrows, and the returned task is faulted.
            await destination.SetPrdGuidAsync(source.ProductGuid, PacketParser.Entities.EnSystem.Inventory);
            destination.Quantity = source.Quantity;
            destination.VahedGuid = source.VahedGuid;
            destination.Description = source.Description;
            destination.Serial = source.Serial;
            destination.Price = source.Price;
            destination.V2Qt = source.V2Qt;
            destination.V2Price = source.V2Price;
            destination.Ordinal = source.Ordinal;

            return destination;

        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    public async Task<DepEnteghalDetBusiness> MapAsync(string contextGuid,
        PacketParser.Entities.WebDepEnteghalDet source, DepEnteghalDetBusiness destination = default,
        string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return destination;
            }

            destination ??= new DepEnteghalDetBusiness(contextGuid);

            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.MasterGuid = source.MasterGuid;
            destination.DptGuidSrc = source.DptGuidSrc;
            destination.DptGuidDst = source.DptGuidDst;
            // This is the same awaited product step as the business-to-business copy, but it reads
            // PrdGuid from the web entity.
            await destination.SetPrdGuidAsync(source.PrdGuid, PacketParser.Entities.EnSystem.Inventory);
            destination.Quantity = source.Quantity;
            destination.VahedGuid = source.VahedGuid;
            destination.Description = source.Description;
            destination.Serial = source.Serial;
            destination.Price = source.Price;
            destination.V2Qt = source.V2Qt;
            destination.V2Price = source.V2Price;
            destination.Ordinal = source.Ordinal;

            return destination;

        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    #region Function

    public Task<List<DepEnteghalDetBusiness>> MapListAsync(string contextGuid,
        IEnumerable<DepEnteghalDetBusiness> source, List<DepEnteghalDetBusiness> destination = null,
        string tranName = "", CancellationToken token = default)
    {
        // Passes the sequence, the context, this mapper, the optional destination list, tranName
        // and the fixed argument 20 to MapperUtilities.MapListAsync, and returns its task
        // unchanged.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }

    public Task<List<PacketParser.Entities.WebDepEnteghalDet>> MapListAsync(string contextGuid,
        IEnumerable<DepEnteghalDetBusiness> source, List<PacketParser.Entities.WebDepEnteghalDet> destination = null,
        string tranName = "", CancellationToken token = default)
    {
        // Web-bound list variant; the items are converted by the business-to-web overload of this
        // mapper.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }

    public Task<List<DepEnteghalDetBusiness>> MapListAsync(string contextGuid,
        IEnumerable<PacketParser.Entities.WebDepEnteghalDet> source, List<DepEnteghalDetBusiness> destination = null,
        string tranName = "", CancellationToken token = default)
    {
        // List variant for web entities arriving as input, so each item goes through the awaited
        // product step.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }

    #endregion
}
