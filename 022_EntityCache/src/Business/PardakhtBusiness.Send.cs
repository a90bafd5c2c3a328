/*
 * Checks a payment (Pardakht) before it is saved and handles what follows a committed save.
 * CheckValidationAsync gathers errors from the payment's own fields, each spent cheque, the
 * document check and, when no order is linked, the account balance check. After a successful
 * commit, SaveTransactionDistinity clears the cached copy, writes the cashier log and may call
 * Send2ServerAsync. Send2ServerAsync maps the payment to WebPardakht, sends one save request,
 * waits for the reply and stores the server's result. ResendNotSentsAsync loads this context's
 * unsent payments and runs Send2ServerAsync on each in turn.
 */
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// A payment's checks before a save, and what follows a committed save: the cashier log and
    /// the send to the server, as a receipt does.
    /// </summary>
    public partial class PardakhtBusiness
    {
        /// <summary>
        /// Replaced on every send. Cancelling the old source before the swap lets an earlier send
        /// of this instance, still waiting at the guard or for its reply, stop.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Has one slot, so only one send of this instance is inside the guarded block at a time.
        /// </summary>
        private readonly SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Collects every validation error instead of stopping at the first one. Server_14 and
        /// Unknown skip the date floor and the amount check.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, string tranName, bool isDeleteAction,
            Tuple<Document, Guid> relatedOrder, CancellationToken token)
        {
            var result = new ReturnedSaveFuncInfo();
            try
            {
                // The upper bound applies to every system. For example, 2009-12-31 passes from
                // Server_14 but fails from Client, and 2099-06-01 fails from every system.
                if ((system != EnSystem.Server_14 && system != EnSystem.Unknown && Date < new DateTime(2010, 1, 1)) || Date > new DateTime(2099, 1, 1))
                    result.AddError(system, "تاریخ وارد شده جهت برگه پرداخت معتبر نمی باشد");
                if (TafsilGuid == Guid.Empty)
                    result.AddError(system, "ردیف طرف حساب انتخاب شده جهت طرف حساب برگه پرداخت معتبر نمی باشد و یا شما دسترسی به طرف حساب انتخاب شده ندارید");
                if (MoeinGuid == Guid.Empty)
                    result.AddError(system, "حساب معین انتخاب شده جهت طرف حساب برگه پرداخت معتبر نمی باشد" + $"\r\nMoeinGuid:{MoeinGuid}");
                if (system != EnSystem.Server_14 && system != EnSystem.Unknown && !isDeleteAction && Sum <= 0)
                    result.AddError(system, "برگه پرداخت با مبلغ صفر یا منفی قابل ثبت نمیباشد.");
                // An empty Guid is filled in here, so the document check and the SanadKhazane
                // tuple below use a real id. Validation therefore changes the entity.
                if (Guid == Guid.Empty)
                    Guid = Guid.NewGuid();

                // A null CheckM counts as no cheques. A null entry is reported and skipped instead
                // of being dereferenced.
                foreach (var item in CheckM ?? new List<PardakhtCheckMBusiness>())
                {
                    if (item == null)
                    {
                        result.AddError(system, "در لیست چک های خرج شده مقدار نال موجود میباشد.");
                        continue;
                    }
                    result.AddReturnedValue(await item.CheckValidationAsync(system, this, isDeleteAction, token), ReturnedState.Successful);
                }

                // GetId2Async is awaited first, and its id is passed to the document check.
                result.AddReturnedValue(await CheckSanadValidationAsync(system, isDeleteAction, await GetId2Async(token, tranName), tranName, token,
                    relatedOrder), ReturnedState.Successful);
                // Account balance checks run only when the payment is not tied to a related order.
                if (system != EnSystem.Server_14 && system != EnSystem.Unknown && relatedOrder == null)
                {
                    // Builds the account changes this payment causes, keyed as a SanadKhazane
                    // document with this payment's Guid.
                    var lst = await GetLstHesabChangeAsync(system, token, tranName, isDeleteAction, new Tuple<Document, Guid>(Document.SanadKhazane, Guid));
                    result.AddReturnedValue(await Extensions.Hesab.CheckAccountAsync(lst, system, ContextGuid, token, tranName, Document.SanadKhazane,
                        isDeleteAction), ReturnedState.Successful);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The exception becomes an error in the result, and errors added before it are
                // kept, so callers get a result instead of a throw.
                result.AddReturnedValue(e);
            }
            return result;
        }

        /// <summary>
        /// Runs after the save's transaction ends: on success clears the cached copy, writes the
        /// cashier log and sends the payment (awaited with await4Sent). Exceptions are logged, never
        /// thrown.
        /// </summary>
        private async Task SaveTransactionDistinity(TaskCompletionSource<ReturnedSaveFuncInfo> transactionResult, EnSystem system,
            bool sendToServer, ENAction action, bool await4Sent, CancellationToken token, Priority priority,
            IMessageSender messageSender, bool autoCommit)
        {
            try
            {
                // A null transactionResult counts as a successful save, so the follow-up steps
                // still run.
                var ret = transactionResult == null ? new ReturnedSaveFuncInfo() : await transactionResult.Task;
                if (ret.HasError)
                    return;
                ChangeStatus = EntityChangeSt.EndSaveAndCommit;
                // Not awaited, so clearing the cached copy runs alongside the log and the send.
                _ = ClsCache.GetCache(ContextGuid).CacheRepository.IPardakht.ClearCachedItemAsync(Guid, token, "");
                // Runs before the send filters, so the log is written even when nothing is sent.
                CashiersLogBusiness.Logger(ContextGuid, system, sendToServer, EnLog.Pardakht, action, this, null, "", null, CancellationToken.None);
                // Temp payments, saves with sendToServer off and caches whose source is the server
                // never send from here.
                if (!sendToServer || IsTemp || ClsCache.GetCache(ContextGuid).Source == ENSource.Server)
                    return;
                // When the send is not awaited, Task.Run discards its returned info, and only
                // exceptions that Send2ServerAsync logs itself are recorded.
                if (await4Sent)
                    await Send2ServerAsync(token, system, priority);
                else
                    _ = Task.Run(() => Send2ServerAsync(token, system, priority));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Wakes the payments' resend loop of the web service, so unsent payments go at once.
        /// </summary>
        private void ForceToSendDataToServer(CancellationToken token)
        {
            // Does nothing once the token is cancelled. A missing cache, web service or Pardakht
            // sender is skipped through the null checks.
            if (!token.IsCancellationRequested)
                ClsCache.GetCache(ContextGuid)?.WebService?.Pardakht?.ForceToSendDataToServer();
        }

        /// <summary>
        /// Sends this payment as WebPardakht and stores the server's answer. A new send cancels the
        /// pending send of the same instance.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var cache = ClsCache.GetCache(ContextGuid);
                // Returns before touching _sendToken or the semaphore, so a pending send is not
                // cancelled when the cache is offline.
                if (cache == null || !cache.BufferEnable)
                    return ret.AddError(system, "کش آنلاین نیست");
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                // The guard receives both the caller's token and this send's own token. Its
                // dis.Token is checked after entry and handed to the waiter.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true,
                           nameof(PardakhtBusiness) + "/" + nameof(Send2ServerAsync), 60000, token, _sendToken.Token))
                {
                    // A newer send of this instance may have cancelled this one while it waited
                    // for the semaphore.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    var web = await PardakhtMapper.Instance.MapAsync(ContextGuid, this, new WebPardakht(), "", token);
                    // Created before the request is sent and keyed by this payment's Guid.
                    using var waiter = new PardakhtWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 60000);
                    ret.AddReturnedValue(await cache.SendData(WebPardakht.GenerateSaveRequest(new List<WebPardakht> { web }), priority));
                    // A failed send skips waiting for a reply.
                    if (ret.HasError)
                        return ret;
                    var msg = await waiter.WaitForSaveResponse(nameof(PardakhtWaiter));
                    ret.AddReturnedValue(msg);
                    // The server's answer is applied only when the reply has no error and carries
                    // a value.
                    if (!ret.HasError && msg?.value != null)
                        ret.AddReturnedValue(await SetSaveResultAsync(msg.value, token));
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is returned without being logged, unlike other exceptions.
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
        /// Instance form of the static method. It uses the contextGuid argument, not this
        /// instance's ContextGuid.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
            => ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);

        /// <summary>
        /// Sends every payment of this context that has not reached the server yet, one after
        /// another; a failed send is reported and the next one is tried.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token,
            string tranName = "", short maxparalelTask = 20)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var items = await ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.GetAllNotSentAsync(token, tranName);
                foreach (var item in items ?? new List<PardakhtBusiness>())
                {
                    // Checked between items, and results gathered so far stay in the returned
                    // info.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // Temp payments are skipped, the same rule SaveTransactionDistinity uses.
                    if (item == null || item.IsTemp)
                        continue;
                    // Each send is awaited before the next and uses the Client system and Normal
                    // priority. Every item goes through its own semaphore and token.
                    ret.AddReturnedValue(await item.Send2ServerAsync(token, EnSystem.Client, Priority.Normal));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A failure while loading the list ends the pass, and it is returned together with
                // any earlier send results.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
