/*
 * Builds TolidHazineBusiness entries from either a TolidFormulaHazineBusiness or another
 * TolidHazineBusiness, with a list overload for each source type. The work is synchronous: each
 * MapAsync fills the destination and wraps it in Task.FromResult. Every mapped entry gets a fresh
 * Guid and the current time, so mapping the same source twice gives two distinct entries.
 */
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Extensions;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tolid;

public class TolidHazineMapper : IItemAsyncMapper<TolidFormulaHazineBusiness, TolidHazineBusiness>, IItemAsyncMapper<TolidHazineBusiness, TolidHazineBusiness>
{
    public static TolidHazineMapper Instance { get; private set; } = new();
    /// <summary>
    /// Maps a TolidFormulaHazineBusiness, turning the source's MasterGuid into TolidFormulaGuid. No
    /// TolidFormulaIndex is set, so a reused destination keeps its old index.
    /// </summary>
    public Task<TolidHazineBusiness> MapAsync(string contextGuid, TolidFormulaHazineBusiness source, TolidHazineBusiness destination = null, string tranName = "", CancellationToken token = default)
    {
        try
        {
            // Because the method is not async, the null result has to be wrapped in a completed
            // task by hand.
            if (source == null)
            {
                return Task.FromResult<TolidHazineBusiness>(destination = null);
            }

            destination ??= new TolidHazineBusiness( contextGuid);

            // A new Guid replaces any the destination had, even when the caller passes an existing
            // entry to refill.
            destination.Guid = Guid.NewGuid();
            destination.Modified = DateTime.Now;

            destination.MoeinGuid = source.MoeinGuid;
            destination.TafsilGuid=  source.TafsilGuid;
            destination.Price = source.Price;
            destination.Description = source.Description;
            destination.Type = source.Type;
            destination.ContextGuid = contextGuid;

            destination.TolidFormulaGuid = source.MasterGuid;

            return Task.FromResult(destination);
        }
        catch (Exception e)
        {
            // Since the method is not async, the exception escapes directly from the MapAsync call
            // instead of surfacing when the returned task is awaited.
            Log.Error(e, "");
            throw;
        }
    }

    /// <summary>
    /// Copies one TolidHazineBusiness into another as a new entry. It gets a fresh Guid and
    /// timestamp, carries over MoeinGuid, TafsilGuid, Price, Description and Type, and copies the
    /// formula guid and index.
    /// </summary>
    public Task<TolidHazineBusiness> MapAsync(string contextGuid, TolidHazineBusiness source, TolidHazineBusiness destination = null, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                return Task.FromResult<TolidHazineBusiness>(destination = null);
            }

            destination ??= new TolidHazineBusiness( contextGuid);

            destination.Guid = Guid.NewGuid();
            destination.Modified = DateTime.Now;

            destination.MoeinGuid = source.MoeinGuid;
            destination.TafsilGuid=  source.TafsilGuid;
            destination.Price = source.Price;
            destination.Description = source.Description;
            destination.Type = source.Type;
            destination.ContextGuid = contextGuid;

             destination.TolidFormulaGuid = source.TolidFormulaGuid;
            destination.TolidFormulaIndex = source.TolidFormulaIndex;

            return Task.FromResult(destination);
         }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }
    

    /// <summary>
    /// Each list overload passes its sequence, context, this mapper, the destination list and
    /// tranName to MapperUtilities.MapListAsync.
    /// </summary>
    public Task<List<TolidHazineBusiness>> MapListAsync(
        string contextGuid,
        IEnumerable<TolidFormulaHazineBusiness> source,
        List<TolidHazineBusiness> destination = null,
        string tranName = "",
        CancellationToken token = default) =>
        MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
    public Task<List<TolidHazineBusiness>> MapListAsync(
        string contextGuid,
        IEnumerable<TolidHazineBusiness> source,
        List<TolidHazineBusiness> destination = null,
        string tranName = "",
        CancellationToken token = default) =>
        MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);

    

    

    
}
