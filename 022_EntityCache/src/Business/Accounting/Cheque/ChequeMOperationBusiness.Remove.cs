/*
 * Undoes one saved cheque operation as a single serialised, transactional step. The repository row
 * goes first, then its voucher rows, then the cheque's status, stopping at the first error. The
 * finally block settles only a transaction this method began, and the error state gathered in ret
 * decides whether it commits or rolls back.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness
    {
        /// <summary>
        /// Static, so every instance in the process shares it, and its single slot lets only one
        /// removal run at a time.
        /// </summary>
        private static readonly SemaphoreSlim _removeSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Takes this operation back: its row leaves the repository, its voucher loses the rows this
        /// operation made (Document.Check), and the cheque returns to the state it had before the
        /// operation (OldState). A transaction is opened and closed here only when the caller gives
        /// no tranName; awaitOnSemaphore makes removals of operations wait for each other.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, bool awaitOnSemaphore = true, short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor(nameof(RemoveAsync));
            var ret = new ReturnedSaveFuncInfo();
            var autoCommit = string.IsNullOrEmpty(tranName);
            if (autoCommit) tranName = Guid.NewGuid().ToString();
            // Set only when this call's own BeginTransactionAsync succeeded, so the finally never
            // settles a caller's transaction or one that never opened.
            var began = false;
            using (var guard = await PacketParser.Utilities.GaurdAsync(_removeSemaphore, awaitOnSemaphore,
                       nameof(ChequeMOperationBusiness) + "/" + nameof(RemoveAsync), 60000, token))
            {
                try
                {
                    // Checked on the guard's token once the semaphore wait is over.
                    if (guard.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoCommit)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.OK);
                        began = !ret.HasError;
                    }
                    // With a supplied tranName nothing has been added to ret yet, so this stops
                    // only when the call's own transaction failed to open.
                    if (ret.HasError) return ret;

                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ChequeMOperation
                        .RemoveAsync(Guid, tryCount, token, tranName), ReturnedState.OK);
                    if (ret.HasError) return ret;

                    // A SanadNO of zero or less leaves vouchers alone, and a number with no stored
                    // voucher is passed over without error.
                    if (SanadNO > 0)
                    {
                        var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNO, token, tranName);
                        if (sanad != null)
                            ret.AddReturnedValue(await sanad.RemoveAsync(system, tryCount, tranName, token,
                                new Tuple<Document, Guid>(Document.Check, Guid)), ReturnedState.OK);
                        if (ret.HasError) return ret;
                    }

                    // With no OldState, or a cheque already at OldState, the cheque is not saved.
                    if (OldState.HasValue)
                    {
                        var cheque = await ReceptionCheckBusiness.GetAsync(ContextGuid, GuidCheque, token, tranName);
                        if (cheque != null && cheque.Status != OldState.Value)
                        {
                            cheque.Status = OldState.Value;
                            ret.AddReturnedValue(await cheque.SaveAsync(system, tryCount, token, tranName), ReturnedState.OK);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Any error from the steps above, including a caught exception, makes
                    // TransactionDestiny settle the transaction as failed.
                    if (began)
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), ReturnedState.OK);
                }
            }
            return ret;
        }
    }
}
