/*
 * Copies one PrdGroupSelectedDetListBusiness into another, either a supplied destination or a new
 * object built for the given context. Unlike the plain mappers, MapAsync is async because the
 * group GUID goes through an awaited setter. MapListAsync runs a sequence through
 * MapperUtilities.MapListAsync with this mapper. PrdGroupSelectedMapper uses that list path for
 * its detail lines.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Selection.ProductGroup;

public class PrdGroupSelectedDetListMapper : PacketParser.Mapping.IItemAsyncMapper<Business.Accounting.Selection.ProductGroup.PrdGroupSelectedDetListBusiness, Business.Accounting.Selection.ProductGroup.PrdGroupSelectedDetListBusiness>
{
    /// <summary>
    /// Shared instance; the group mapper reaches it through this property when it maps detail
    /// lines.
    /// </summary>
    public static PrdGroupSelectedDetListMapper Instance { get; private set; } = new PrdGroupSelectedDetListMapper();

    public async Task<Business.Accounting.Selection.ProductGroup.PrdGroupSelectedDetListBusiness> MapAsync(string contextGuid,
        Business.Accounting.Selection.ProductGroup.PrdGroupSelectedDetListBusiness source,
        Business.Accounting.Selection.ProductGroup.PrdGroupSelectedDetListBusiness destination = null,
         string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            // Null in gives null out, and any destination passed in is ignored.
            if (source == null)
            {
                destination = null;
                return destination;
            }
            if (destination == null)
            {
                destination = new Business.Accounting.Selection.ProductGroup.PrdGroupSelectedDetListBusiness(contextGuid);
            }
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            // The group GUID is read through GetGroupGuid and written through the awaited
            // SetGroupGuid. The copy is not complete until that task finishes, which is why the
            // method is async.
            await destination.SetGroupGuid(source.GetGroupGuid(), default);
            destination.MasterGuid = source.MasterGuid;
            destination.Description = source.Description;
            return destination;
        }
        catch (Exception exp)
        {
            // In an async method a rethrown exception is stored in the returned task, so callers
            // see it when they await, after it has been logged here.
            Serilog.Log.Error(exp, "");
            throw;
        }
    }
    /// <summary>
    /// Used by PrdGroupSelectedMapper for a group's detail lines, so the same per-item copy runs
    /// for each line.
    /// </summary>
    public Task<List<Business.Accounting.Selection.ProductGroup.PrdGroupSelectedDetListBusiness>> MapListAsync(string contextGuid,
        IEnumerable<Business.Accounting.Selection.ProductGroup.PrdGroupSelectedDetListBusiness> source,
        List<Business.Accounting.Selection.ProductGroup.PrdGroupSelectedDetListBusiness> destination = null,
        string tranName = "",
        CancellationToken token = default) =>
        PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
}
