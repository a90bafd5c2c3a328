/*
 * Maps FareOrderCredit records between FareOrderCreditBusiness and the web entity
 * WebFareOrderCredit. The directions do not copy the same set of fields. Business to web writes
 * nine fields, including TafsilName, TafsilCode and MoeinName. Business to business writes the
 * context plus six fields. Web to business writes the context plus five fields, so on a reused
 * destination the other fields keep their earlier values. Each single-item method returns a
 * completed task, and the list methods delegate to MapperUtilities with this mapper.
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
/// One interface per direction; the overload used depends on the declared source and destination
/// types.
/// </summary>
public class FareOrderCreditMapper : IItemAsyncMapper<FareOrderCreditBusiness, PacketParser.Entities.WebFareOrderCredit>,
IItemAsyncMapper<FareOrderCreditBusiness, FareOrderCreditBusiness>,
IItemAsyncMapper<PacketParser.Entities.WebFareOrderCredit, FareOrderCreditBusiness>
{
    /// <summary>
    /// Shared instance with no fields of its own, so it can be reused across calls and threads.
    /// </summary>
    public static FareOrderCreditMapper Instance { get; private set; } = new();

    public Task<PacketParser.Entities.WebFareOrderCredit> MapAsync(string contextGuid, FareOrderCreditBusiness source,
        PacketParser.Entities.WebFareOrderCredit destination = default, string tranName = "", CancellationToken token = default)
    {
        try
        {
            // A null source yields a null result, and any destination passed in is left untouched.
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            // A supplied web entity is filled in place and returned; otherwise a new one is
            // created without any context.
            destination ??= new PacketParser.Entities.WebFareOrderCredit();

            destination.Guid = source.Guid;
            destination.TafsilGuid = source.TafsilGuid;
            destination.MoeinGuid = source.MoeinGuid;
            destination.Status = source.Status;
            destination.ViewOrder = source.ViewOrder;
            // TafsilName, TafsilCode and MoeinName are copied only in this direction; the two
            // overloads that produce a business object do not assign them.
            destination.TafsilName = source.TafsilName;
            destination.TafsilCode = source.TafsilCode;
            destination.MoeinName = source.MoeinName;
            destination.Modified = source.Modified;

            // Nothing is awaited, so the value is wrapped with Task.FromResult; an exception above
            // is thrown by the call itself.
            return Task.FromResult(destination);

        }
        catch (Exception e)
        {
            // Logs with an empty template and rethrows, so callers receive the original exception
            // unchanged.
            Log.Error(e, "");
            throw;
        }
    }

    public Task<FareOrderCreditBusiness> MapAsync(string contextGuid, FareOrderCreditBusiness source,
        FareOrderCreditBusiness destination = default, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            // A new business object is constructed with the context; a caller's object is reused
            // and overwritten.
            destination ??= new FareOrderCreditBusiness(contextGuid);

            // Set even on a reused destination, so it always carries this call's context.
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.TafsilGuid = source.TafsilGuid;
            destination.MoeinGuid = source.MoeinGuid;
            destination.Status = source.Status;
            destination.ViewOrder = source.ViewOrder;
            // Modified is copied between business objects here, along with the five identity and
            // status fields above.
            destination.Modified = source.Modified;

            return Task.FromResult(destination);

        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    public Task<FareOrderCreditBusiness> MapAsync(string contextGuid, PacketParser.Entities.WebFareOrderCredit source,
        FareOrderCreditBusiness destination = default, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            // Same construction rule: a business object is built with the context only when the
            // caller passed none.
            destination ??= new FareOrderCreditBusiness(contextGuid);

            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.TafsilGuid = source.TafsilGuid;
            destination.MoeinGuid = source.MoeinGuid;
            destination.Status = source.Status;
            // The copy stops after ViewOrder, so Modified and the name fields of a reused
            // destination keep the values they already had.
            destination.ViewOrder = source.ViewOrder;

            return Task.FromResult(destination);

        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    #region Function

    public Task<List<PacketParser.Entities.WebFareOrderCredit>> MapListAsync(string contextGuid,
        IEnumerable<FareOrderCreditBusiness> source, List<PacketParser.Entities.WebFareOrderCredit> destination = default, string tranName = "", CancellationToken token = default)
    {
        // Passes the sequence, the context, this mapper, the optional list, tranName and the fixed
        // argument 20 to MapperUtilities.MapListAsync.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }

    public Task<List<FareOrderCreditBusiness>> MapListAsync(string contextGuid,
        IEnumerable<FareOrderCreditBusiness> source, List<FareOrderCreditBusiness> destination = default, string tranName = "",
        CancellationToken token = default)
    {
        // Business-to-business list copy; each item gets the six-field copy described above.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }

    public Task<List<FareOrderCreditBusiness>> MapListAsync(string contextGuid,
        IEnumerable<PacketParser.Entities.WebFareOrderCredit> source, List<FareOrderCreditBusiness> destination = default, string tranName = "", CancellationToken token = default)
    {
        // List variant for web input; its items go through the five-field web-to-business
        // overload.
        return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }

    #endregion
}
