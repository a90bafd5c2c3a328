/*
 * Copies a PrdGroupSelectedListBusiness, meaning the group header fields and its detail lines,
 * into a supplied destination or a new object for the given context. The header fields are copied
 * directly. The detail lines are mapped by PrdGroupSelectedDetListMapper into a fresh list, and
 * that list is added to the destination. MapListAsync applies this per-group copy to a sequence
 * through MapperUtilities.MapListAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Selection.ProductGroup;

public class PrdGroupSelectedMapper : PacketParser.Mapping.IItemAsyncMapper<Business.Accounting.Selection.ProductGroup.PrdGroupSelectedListBusiness, Business.Accounting.Selection.ProductGroup.PrdGroupSelectedListBusiness>
{
    /// <summary>
    /// Shared singleton with no instance fields.
    /// </summary>
    public static PrdGroupSelectedMapper Instance { get; private set; } = new PrdGroupSelectedMapper();

    public async Task<Business.Accounting.Selection.ProductGroup.PrdGroupSelectedListBusiness> MapAsync(string contextGuid,
        Business.Accounting.Selection.ProductGroup.PrdGroupSelectedListBusiness source,
        Business.Accounting.Selection.ProductGroup.PrdGroupSelectedListBusiness destination = null,
         string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            // A null source returns null without touching any supplied destination.
            if (source == null)
            {
                destination = null;
                return destination;
            }
            if (destination == null)
            {
                destination = new Business.Accounting.Selection.ProductGroup.PrdGroupSelectedListBusiness(contextGuid);
            }
            // Set on every call, so a reused destination takes the caller's context.
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.Code = source.Code;
            destination.Title = source.Title;
            destination.CashierGuid = source.CashierGuid;
            destination.Description = source.Description;
            // DetList is mapped only when it is non-null and has at least one item. When it is
            // null or empty, the destination's detail lines are left exactly as they were.
            if (source.DetList?.Any() == true)
            {
                // The detail lines go into a new empty list, so none of the destination's current
                // lines are reused as copy targets. The caller's tranName and token are passed on
                // to the detail mapper.
                List<Business.Accounting.Selection.ProductGroup.PrdGroupSelectedDetListBusiness> list = await PrdGroupSelectedDetListMapper.Instance.MapListAsync(contextGuid, source.DetList, new List<Business.Accounting.Selection.ProductGroup.PrdGroupSelectedDetListBusiness>(), tranName, token);
                // The mapped lines are handed to AddRangeToDetList. Nothing here clears the
                // destination's existing lines first, so a reused destination that already has
                // lines keeps them.
                destination.AddRangeToDetList(list);
            }
            return destination;
        }
        catch (Exception exp)
        {
            // Logged and rethrown; since MapAsync is async, the exception reaches callers through
            // the returned task.
            Serilog.Log.Error(exp, "");
            throw;
        }
    }
    /// <summary>
    /// Each group in the sequence goes through MapAsync above, so its detail lines are mapped too.
    /// </summary>
    public Task<List<Business.Accounting.Selection.ProductGroup.PrdGroupSelectedListBusiness>> MapListAsync(string contextGuid,
        IEnumerable<Business.Accounting.Selection.ProductGroup.PrdGroupSelectedListBusiness> source,
        List<Business.Accounting.Selection.ProductGroup.PrdGroupSelectedListBusiness> destination = null,
        string tranName = "",
        CancellationToken token = default) =>
        PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
}
