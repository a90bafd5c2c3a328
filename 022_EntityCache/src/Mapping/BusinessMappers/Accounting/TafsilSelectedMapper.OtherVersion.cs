/*
 * Maps selection records that have Code, Title, Type, UGuid and Description plus a detail list,
 * between WebTafsilSelected and TafsilSelectedBusiness, and from business to business. The
 * overload to web copies only the scalar fields and returns a completed task. The two overloads
 * that produce a business object are async, because they hand DetList to
 * TafsilSelectedDetListMapper and await adding the result to the destination. All of them return
 * null for a null source and fill a supplied destination instead of making a new one. The list
 * overloads run each element through the MapListAsync extension with this mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting;

/// <summary>
/// Two overloads take a TafsilSelectedBusiness source, to web and to business. A direct call needs
/// a typed destination to pick one.
/// </summary>
public class TafsilSelectedMapper: IItemAsyncMapper<TafsilSelectedBusiness, WebTafsilSelected>,
    IItemAsyncMapper<TafsilSelectedBusiness, TafsilSelectedBusiness>,
    IItemAsyncMapper<WebTafsilSelected, TafsilSelectedBusiness>
{
    /// <summary>
    /// Shared, field-free instance, so the same object serves every caller.
    /// </summary>
    public static TafsilSelectedMapper Instance { get; private set; } = new();
    /// <summary>
    /// Business to web. Only the seven scalar fields are copied; the detail list is not mapped in
    /// this direction.
    /// </summary>
    public Task<WebTafsilSelected> MapAsync(string contextGuid, TafsilSelectedBusiness source, WebTafsilSelected destination = null, string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            // A new WebTafsilSelected is created only when none is passed.
            destination ??= new WebTafsilSelected();
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.Code = source.Code;
            destination.Title = source.Title;
            destination.Type = source.Type;
            destination.UGuid = source.UGuid;
            destination.Description = source.Description;
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            throw;
        }

        return Task.FromResult(destination);
    }

    /// <summary>
    /// Web to business. Because this method is async, a rethrown exception reaches the caller
    /// through the returned task, not at the call itself.
    /// </summary>
    public async Task<TafsilSelectedBusiness> MapAsync(string contextGuid, WebTafsilSelected source, TafsilSelectedBusiness destination = null,
        string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return destination;
            }

            // A reused destination keeps its existing detail rows; nothing here removes them
            // before the mapped rows are added.
            destination ??= new TafsilSelectedBusiness(contextGuid);
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.Code = source.Code;
            destination.Title = source.Title;
            destination.Type = source.Type;
            destination.UGuid = source.UGuid;
            destination.Description = source.Description;
            destination.ContextGuid = contextGuid;
            // Only null is filtered here. An empty DetList still goes through the detail mapper
            // and AddRangeToDetListAsync, with no rows to add.
            if (source.DetList != null)
                await destination.AddRangeToDetListAsync(await TafsilSelectedDetListMapper.Instance.MapListAsync(contextGuid,
                    source.DetList, new List<TafsilSelectedDetListBusiness>(), tranName, token));
        }
        catch (Exception exp)
        {
            // Logged with an empty message, then rethrown so the awaiting caller still sees the
            // failure.
            Log.Error(exp, "");
            throw;
        }

        return destination;
    }

    /// <summary>
    /// Business to business. Scalars are copied, then detail rows are mapped into a fresh list
    /// before being added to the destination.
    /// </summary>
    public async Task<TafsilSelectedBusiness> MapAsync(string contextGuid, TafsilSelectedBusiness source, TafsilSelectedBusiness destination = null,
        string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return destination;
            }

            destination ??= new TafsilSelectedBusiness(contextGuid);
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.Code = source.Code;
            destination.Title = source.Title;
            destination.Type = source.Type;
            destination.UGuid = source.UGuid;
            destination.Description = source.Description;
            destination.ContextGuid = contextGuid;
            // Unlike the web overload, an empty list is skipped as well. DetList with 0 items
            // fails Any() and nothing is added; with 3 items, all 3 are mapped and then added.
            if (source.DetList != null && source.DetList.Any())
                await destination.AddRangeToDetListAsync(await TafsilSelectedDetListMapper.Instance.MapListAsync(contextGuid,
                    source.DetList, new List<TafsilSelectedDetListBusiness>(), tranName, token));
        }
        catch (Exception exp)
        {
            Log.Error(exp, "");
            throw;
        }

        return destination;
    }

    /// <summary>
    /// List overloads pass the collection and this mapper to the MapListAsync extension. The
    /// element and destination types choose the item overload.
    /// </summary>
    public Task<List<WebTafsilSelected>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedBusiness> source,
        List<WebTafsilSelected> destination = null, string tranName = "", CancellationToken token = default)
    {
        return source.MapListAsync(contextGuid, this, destination, tranName);
    }

    public Task<List<TafsilSelectedBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTafsilSelected> source,
        List<TafsilSelectedBusiness> destination = null, string tranName = "",
        CancellationToken token = default)
    {
        return source.MapListAsync(contextGuid, this, destination, tranName);
    }

    public Task<List<TafsilSelectedBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedBusiness> source,
        List<TafsilSelectedBusiness> destination = null, string tranName = "",
        CancellationToken token = default)
    {
        return source.MapListAsync(contextGuid, this, destination, tranName);
    }
}
