/*
 * Copies a ViewSanadDetailCoverBusiness row into another instance of the same type. The row holds
 * amounts, quantities, ledger GUIDs, dates and descriptions. The copy goes either into a supplied
 * destination or into a new object built for the given context. The per-item copy runs
 * synchronously inside MapAsync, which returns a completed task. MapListAsync sends a whole
 * sequence through MapperUtilities.MapListAsync with this mapper as the per-item worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Sanad;

public class ViewSanadDetailCoverMapper :
    PacketParser.Mapping.IItemAsyncMapper<Business.Accounting.Sanad.ViewSanadDetailCoverBusiness, Business.Accounting.Sanad.ViewSanadDetailCoverBusiness>
{
    /// <summary>
    /// Single shared mapper; it has no instance fields, so the same object serves every call.
    /// </summary>
    public static ViewSanadDetailCoverMapper Instance { get; private set; } = new ViewSanadDetailCoverMapper();

    public Task<Business.Accounting.Sanad.ViewSanadDetailCoverBusiness> MapAsync(string contextGuid,
        Business.Accounting.Sanad.ViewSanadDetailCoverBusiness source,
        Business.Accounting.Sanad.ViewSanadDetailCoverBusiness destination = null,
        string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            // A null source yields null regardless of destination; a supplied destination is not
            // modified in that case.
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }
            if (destination == null)
            {
                // Built with the caller's contextGuid. A destination supplied by the caller is
                // reused as is, and every field listed below is overwritten on it.
                destination = new Business.Accounting.Sanad.ViewSanadDetailCoverBusiness(contextGuid);
            }
            // Plain property assignments in sequence; none of them reads from the destination, so
            // the result depends only on the source values and contextGuid.
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.Debit = source.Debit;
            destination.Credit = source.Credit;
            destination.DecimalGuid = source.DecimalGuid;
            destination.Qt = source.Qt;
            destination.Serial = source.Serial;
            destination.AsType = source.AsType;
            destination.AsGuid = source.AsGuid;
            destination.DebitMoeinGuid = source.DebitMoeinGuid;
            destination.DebitTafsilGuid = source.DebitTafsilGuid;
            destination.Date = source.Date;
            destination.CashierGuid = source.CashierGuid;
            destination.SanadNo = source.SanadNo;
            destination.SanadSt = source.SanadSt;
            destination.Id2 = source.Id2;
            destination.CreditMoeinGuid = source.CreditMoeinGuid;
            destination.CreditTafsilGuid = source.CreditTafsilGuid;
            destination.Price = source.Price;
            destination.Qt2 = source.Qt2;
            destination.RDiscount = source.RDiscount;
            destination.RBazaryab = source.RBazaryab;
            destination.SanadDesc = source.SanadDesc;
            destination.RDesc = source.RDesc;
            destination.ProductGuid = source.ProductGuid;
            destination.DepotGuid = source.DepotGuid;
            destination.VahedGuid = source.VahedGuid;
            destination.DateMoaser = source.DateMoaser;
            destination.DecimalQt = source.DecimalQt;
            destination.DecimalPrice = source.DecimalPrice;
            destination.DetailGuid = source.DetailGuid;
            destination.Modified = source.Modified;
            destination.Status = source.Status;
            destination.AsTypeDocument = source.AsTypeDocument;
            // Assigned on every call, so a destination reused from another context is rebound to
            // this one.
            destination.ContextGuid = contextGuid;
            destination.TafsilGuid2 = source.TafsilGuid2;
            destination.TafsilGuid3 = source.TafsilGuid3;
            destination.TafsilGuid4 = source.TafsilGuid4;
        }
        catch (Exception exp)
        {
            // The exception is logged with an empty message and rethrown with its stack trace
            // intact; because MapAsync is not async, it surfaces synchronously.
            Serilog.Log.Error(exp, "");
            throw;
        }
        return Task.FromResult(destination);
    }
    /// <summary>
    /// Forwards the whole sequence to the shared list helper with this mapper as the per-item
    /// worker.
    /// </summary>
    public Task<List<Business.Accounting.Sanad.ViewSanadDetailCoverBusiness>> MapListAsync(string contextGuid,
        IEnumerable<Business.Accounting.Sanad.ViewSanadDetailCoverBusiness> source,
        List<Business.Accounting.Sanad.ViewSanadDetailCoverBusiness> destination = null,
        string tranName = "",
        CancellationToken token = default)=>
        PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

}
