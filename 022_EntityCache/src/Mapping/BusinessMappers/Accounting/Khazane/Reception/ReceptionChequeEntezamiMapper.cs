/*
 * Copies one ReceptionChequeEntezamiBusiness into another. The target is either the caller's
 * destination or a new object built for the given context. The fields copied match the
 * payment-side cheque mapper, except that the date copied is ReceptionDateM. MapAsync copies
 * synchronously and returns a completed task. MapListAsync hands the sequence to
 * MapperUtilities.MapListAsync, passing this mapper in as the per-item worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Khazane.Reception;

public class ReceptionChequeEntezamiMapper :
    PacketParser.Mapping.IItemAsyncMapper<Business.Accounting.Khazane.Reception.ReceptionChequeEntezamiBusiness, Business.Accounting.Khazane.Reception.ReceptionChequeEntezamiBusiness>
{
    /// <summary>
    /// One shared instance for the whole process; the class keeps no per-call state in fields.
    /// </summary>
    public static ReceptionChequeEntezamiMapper Instance { get; private set; } = new ReceptionChequeEntezamiMapper();

    public Task<Business.Accounting.Khazane.Reception.ReceptionChequeEntezamiBusiness> MapAsync(string contextGuid,
        Business.Accounting.Khazane.Reception.ReceptionChequeEntezamiBusiness source,
        Business.Accounting.Khazane.Reception.ReceptionChequeEntezamiBusiness destination = null,
         string tranName = "",
        CancellationToken token = default)
    {
        try
        {
            // Null in gives null out, and any destination passed in is ignored rather than
            // cleared.
            if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }
            if (destination == null)
            {
                destination = new Business.Accounting.Khazane.Reception.ReceptionChequeEntezamiBusiness(contextGuid);
            }
            // Overwrites whatever context a reused destination had, so the returned object always
            // carries the contextGuid of this call.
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
            destination.ReceptionDateM = source.ReceptionDateM;
            // Returning inside the try gives the same result as returning after it, because the
            // only catch rethrows.
            return Task.FromResult(destination);
        }
        catch (Exception exp)
        {
            // Logged with an empty message template, then rethrown unchanged; since MapAsync is
            // not async, callers see the exception synchronously.
            Serilog.Log.Error(exp, "");
            throw;
        }
    }
    public Task<List<Business.Accounting.Khazane.Reception.ReceptionChequeEntezamiBusiness>> MapListAsync(string contextGuid,
        IEnumerable<Business.Accounting.Khazane.Reception.ReceptionChequeEntezamiBusiness> source,
        List<Business.Accounting.Khazane.Reception.ReceptionChequeEntezamiBusiness> destination = null,
        string tranName = "",
        CancellationToken token = default) =>
        PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
}
