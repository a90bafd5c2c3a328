/*
 * Copies one PardakhtChequeEntezamiBusiness into another. The target is either the destination the
 * caller passes in or a new object built for the given context. MapAsync does the per-item copy
 * synchronously and returns the result as an already completed task. MapListAsync hands the whole
 * sequence to MapperUtilities.MapListAsync and passes this mapper in as the per-item worker. The
 * class has no instance fields, so the single Instance can be shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Khazane.Pardakht;

public class PardakhtChequeEntezamiMapper :
    PacketParser.Mapping.IItemAsyncMapper<Business.Accounting.Khazane.Pardakht.PardakhtChequeEntezamiBusiness, Business.Accounting.Khazane.Pardakht.PardakhtChequeEntezamiBusiness>
{
    /// <summary>
    /// Created once when the type is initialized; the private setter stops callers from swapping in
    /// another mapper.
    /// </summary>
    public static PardakhtChequeEntezamiMapper Instance { get; private set; } = new PardakhtChequeEntezamiMapper();

    public Task<Business.Accounting.Khazane.Pardakht.PardakhtChequeEntezamiBusiness> MapAsync(string contextGuid,
        Business.Accounting.Khazane.Pardakht.PardakhtChequeEntezamiBusiness source,
        Business.Accounting.Khazane.Pardakht.PardakhtChequeEntezamiBusiness destination = null,
        string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            // A null source gives a null result even when a destination was supplied; the supplied
            // object is left as it was.
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }
            if (destination == null)
            {
                destination = new Business.Accounting.Khazane.Pardakht.PardakhtChequeEntezamiBusiness(contextGuid);
            }
            // Set even on a reused destination, so an object first built for another context is
            // rebound to the caller's contextGuid.
            destination.ContextGuid = contextGuid;
            destination.Modified = source.Modified;
            destination.ChequeGuid = source.ChequeGuid;
            destination.CashierGuid = source.CashierGuid;
            destination.Description = source.Description;
            destination.DebitMoeinGuid = source.DebitMoeinGuid;
            destination.DebitTafsilGuid = source.DebitTafsilGuid;
            destination.CreditMoeinGuid = source.CreditMoeinGuid;
            destination.CreditTafsilGuid = source.CreditTafsilGuid;
            destination.SanadNo = source.SanadNo;
            destination.PardakhtDateM = source.PardakhtDateM;
        }
        catch (Exception exp)
        {
            // The method is not async, so an exception escapes MapAsync directly instead of
            // arriving as a faulted task; the bare throw keeps the original stack trace after
            // logging.
            Serilog.Log.Error(exp, "");
            throw;
        }
        return Task.FromResult(destination);
    }
    public Task<List<Business.Accounting.Khazane.Pardakht.PardakhtChequeEntezamiBusiness>> MapListAsync(string contextGuid,
        IEnumerable<Business.Accounting.Khazane.Pardakht.PardakhtChequeEntezamiBusiness> source,
        List<Business.Accounting.Khazane.Pardakht.PardakhtChequeEntezamiBusiness> destination = null,
        string tranName = "",
        CancellationToken token = default) =>
        PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
}
