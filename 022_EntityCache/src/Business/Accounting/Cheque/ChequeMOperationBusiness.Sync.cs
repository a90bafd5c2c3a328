/*
 * Builds the two voucher lines for a customer-cheque operation, records delivery and save results
 * in the cache repository, and sends operations to the server. SetDeliveryAsync and
 * SetSaveResultAsync share one transaction pattern: an empty tranName makes them open a
 * transaction named by a new Guid and settle it in finally according to the error flag.
 * Send2ServerAsync maps this instance to a WebChequeMOperation, sends it, waits through a waiter
 * for the server's save response, and hands that response to SetSaveResultAsync.
 * ResendNotSentsAsync loads the Guids of operations not yet sent and calls Send2ServerAsync for
 * each in turn.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    /// <summary>
    /// Voucher lines, delivery and server sync of a customer-cheque operation, on the pattern of
    /// the own-cheque operation (ChequeShOperationBusiness).
    /// </summary>
    public partial class ChequeMOperationBusiness
    {
        /// <summary>
        /// The two lines of the operation's voucher: the cheque's price debited to the debit
        /// accounts and credited to the credit accounts.
        /// </summary>
        public async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                // A missing cheque throws here, and the catch below logs and rethrows it, so
                // callers get an exception rather than an error result.
                var cheque = await ReceptionCheckBusiness.GetAsync(ContextGuid, GuidCheque, token, tranName)
                             ?? throw new KeyNotFoundException($"ChequeM({GuidCheque}) is not exists");
                // Both lines carry the same debit and credit accounts and differ only in amounts;
                // a price of 500 gives the lines (500, 0) and (0, 500), so total debit and total
                // credit are both 500.
                return new List<ViewSanadDetailCoverBusiness>
                {
                    NewCoverLine(cheque, debit: cheque.Price, credit: 0),
                    NewCoverLine(cheque, debit: 0, credit: cheque.Price)
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Each line gets a fresh Guid of its own, while AsGuid and DetailGuid both point at this
        /// operation and Serial takes the cheque number.
        /// </summary>
        private ViewSanadDetailCoverBusiness NewCoverLine(ReceptionCheckBusiness cheque, decimal debit, decimal credit) =>
            new ViewSanadDetailCoverBusiness(ContextGuid)
            {
                DebitMoeinGuid = DebitMoeinGuid,
                DebitTafsilGuid = DebitTafsilGuid,
                CreditMoeinGuid = CreditMoeinGuid,
                CreditTafsilGuid = CreditTafsilGuid,
                Date = DateM,
                DateMoaser = DateM,
                AsGuid = Guid,
                AsType = DocumentDet.Cheque,
                AsTypeDocument = Document.ChequeM,
                Debit = debit,
                Credit = credit,
                CashierGuid = CashierGuid,
                SanadNo = SanadNO,
                SanadSt = SanadSt,
                SanadDesc = SanadDesc,
                RDesc = "",
                DetailGuid = Guid,
                Guid = System.Guid.NewGuid(),
                Modified = DateTime.Now,
                Serial = cheque.Number,
                Status = true
            };

        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            // A caller-supplied tranName means the work joins the caller's transaction, and
            // beginning and settling it is left to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // The repository call runs inside the transaction named by tranName, whether it
                // was opened here or by the caller.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ChequeMOperation.SetDeliveryAsync(del, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is added to the result without being logged, unlike other
                // exceptions.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // ret.HasError at this point includes any exception caught above, so a failure in
                // the repository call reaches the settling decision.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ChequeMOperation.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Same settling as SetDeliveryAsync, but with an extra true argument passed to
                // TransactionDestiny.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        /// <summary>
        /// The interface form passes no transaction result, so the send starts at once without
        /// waiting on a saving transaction.
        /// </summary>
        Task<ReturnedSaveFuncInfo> PacketParser.Entities.Interfaces.ISyncFromClient2Server<ChequeMOperationBusiness>.Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
            => Send2ServerAsync(token, system, null, priority);

        /// <summary>
        /// Sends this operation as WebChequeMOperation and stores the server's answer. With
        /// transactionDistinityResult it first waits for the saving transaction and sends nothing
        /// when that failed. A new send cancels the pending send of the same instance.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system,
            TaskCompletionSource<ReturnedSaveFuncInfo> transactionDistinityResult, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (transactionDistinityResult != null && (await transactionDistinityResult.Task).HasError)
                    return ret.AddError("خطا در ثبت عملیات");
                // Cancelling the previous source makes an earlier send of this instance that is
                // still waiting on the semaphore or on the response give up, so only the newest
                // send goes through.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                // The guard observes both the caller's token and this instance's send token, with
                // a limit of 60000.
                using (var dis = await _sendToServerSemaphore.GaurdAsync(true, nameof(ChequeMOperationBusiness) + "/" + nameof(Send2ServerAsync), 60000, token, _sendToken.Token))
                {
                    // The guard can return already cancelled, for example when a newer send
                    // replaced this one while it was waiting.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    var lst = new List<WebChequeMOperation> { await ChequeMOperationMapper.Instance.MapAsync(ContextGuid, this, new WebChequeMOperation(), "", token) };
                    var req = WebChequeMOperation.GenerateSaveRequest(lst, Guid.NewGuid());
                    // The waiter, keyed by this operation's Guid, is created before SendData, so
                    // it is already listening when the request goes out.
                    using var waiter = new ChequeMOperationWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token);
                    ClsCache.GetCache(ContextGuid).SendData(req, priority);
                    var msg = await waiter.WaitForSaveResponse(nameof(ChequeMOperationWaiter));
                    ret.AddReturnedValue(msg);
                    // Only a response carrying a value is stored. No tranName is passed, so
                    // SetSaveResultAsync opens and settles its own transaction.
                    if (!ret.HasError && msg?.value != null)
                        ret.AddReturnedValue(await SetSaveResultAsync(msg.value, token));
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// The instance form ignores this instance and forwards to the static pass for the given
        /// context.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask = 20)
            => ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);

        /// <summary>
        /// Sends, one after another, every operation not yet on the server; the first failure
        /// stops the pass.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxparalelTask = 20)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null list from the repository is treated as empty, so the loop simply does
                // nothing.
                var guids = await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                foreach (var guid in guids)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    var operation = await GetAsync(contextGuid, guid, token, tranName);
                    // An operation that can no longer be loaded is skipped rather than counted as
                    // an error.
                    if (operation == null)
                        continue;
                    // Resends go out at low priority with EnSystem.None.
                    ret.AddReturnedValue(await operation.Send2ServerAsync(token, EnSystem.None, null, Priority.Low));
                    // ret accumulates across all sends, so the first error stops the loop and the
                    // remaining operations are left for a later pass.
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception ex)
            {
                // Unlike Send2ServerAsync, this catch also logs cancellation exceptions, because
                // there is no separate catch for them.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
