/*
 * Records a cheque moving from the approved holding-account (entezami) state to the returned
 * (odat) entezami state. It builds a ChequeShOperationBusiness row, saves it together with its
 * accounting voucher (sanad), forces the cheque view status, writes the voucher number back, and
 * in the Hesabdari source marks the matching cheque-book leaf as issued. The other methods remove
 * operations, save lists, store server save responses, and push unsent operations to the server
 * with bounded concurrency. Most methods open their own transaction under a fresh guid when
 * tranName is empty and settle it in finally through ClsCache.TransactionDestiny, passing
 * HasError; SaveRangeAsync and the send path open none. Errors collect in the returned result
 * instead of being thrown.
 */
using EntityCache.Core.Repository.Accounting.Cheque;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.EventArgs;
using PacketParser.Filters.Configs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Utilities;
using EntityCache.Core;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeShOperationBusiness : IChequeShOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeShOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {
        #region Funcs

        /// <summary>
        /// Returns the saved voucher in value. When tranName is supplied, all writes join the
        /// caller's transaction and the caller must settle it; otherwise the method owns the
        /// transaction and settles it in finally.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> OdatToPardakhtaniEntezamiAsync(
            string contextGuid,
            ChequeShOperationConfig config,
            CancellationToken token = default,
            string tranName = ""
            )
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            // An empty name means no caller transaction exists, so a new guid names the one this
            // method opens and later settles.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            // Stays false if an exception is thrown before the try reaches the begin step, so
            // finally does not try to settle a transaction that was never opened.
            bool transactionHasBeenCreated = false;
            ChequeShOperationBusiness lastSendingInfo = null;
            ReturnedSaveFuncInfoWithValue<SanadBusiness> savedSanad;
            try
            {
                var ordinal = 1;
                var source = ClsCache.GetCache(contextGuid).Source;

                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.FromFunction);
                }

                transactionHasBeenCreated = true;

                // The new row's Ordinal continues from the cheque's latest operation. For example,
                // a last ordinal of 3 gives 4, and a cheque with no earlier operation starts at 1.
                lastSendingInfo = await ChequeShOperationBusiness.GetLastOperationAsync(contextGuid, config.ChequeGuid, null, token, tranName);
                if (lastSendingInfo != null)
                {
                    ordinal = lastSendingInfo.Ordinal + 1;
                }

                // Only TaminEjtemai fills a missing cashier from the current one. For other
                // systems config.CashierGuid must already be set, because the initializer below
                // reads .Value and a null would throw into the catch as an error result.
                if (config.CashierGuid == null && config.System == EnSystem.TaminEjtemai)
                {
                    config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                }

                // A negative number or the Hooshmand system both store 0 as the voucher number.
                if (config.SanadNo < 0 || config.System == EnSystem.Hooshmand)
                {
                    config.SanadNo = 0;
                }

                // Either lookup may return null. The initializer then uses default moein accounts,
                // and the description shows blanks for the missing cheque fields.
                var cheque = await EntityCache.Business.Accounting.Khazane.Pardakht.PardakhtChequeEntezamiBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

                var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);

                // OldState and NewState are fixed to ApprovedEntezami and OdatEntezami. The
                // accounts come from the entezami cheque when it is found, and fall back to the
                // ParentDefaults moein codes when it is not.
                var op = new ChequeShOperationBusiness(contextGuid)
                {
                    CashierGuid = config.CashierGuid.Value,
                    ChequeGuid = config.ChequeGuid,
                    SanadNo = config.SanadNo,
                    Guid = config.Guid ?? Guid.NewGuid(),
                    ContextGuid = contextGuid,
                    DateM = config.DateM,
                    Modified = DateTime.Now,

                    OldState = ENCheckSHStatus.ApprovedEntezami,
                    NewState = ENCheckSHStatus.OdatEntezami,

                    Ordinal = (short)ordinal,
                    SanadSt = SanadSt.Done,
                    Status = true,

                    CreditMoeinGuid = cheque?.CreditMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Ma,
                    CreditTafsilGuid = cheque?.CreditTafsilGuid,
                    SanadDescription = config.SanadDesc,
                    StatusId = config.SanadStatusId,

                    DebitMoeinGuid = cheque?.DebitMoeinGuid ?? ParentDefaults.MoeinCoding.CLSMoein29995,
                    DebitTafsilGuid = cheque?.DebitTafsilGuid,
                };

                // A caller-supplied description wins. Otherwise one is composed from the cheque
                // number, the bank name and the due date.
                if (string.IsNullOrEmpty(op.SanadDescription))
                {
                    op.SanadDescription = $"خروج از عودت چک انتظامی ({pardakhtCheque?.Number}) {pardakhtCheque?.BankInfo?.Name} سررسید {pardakhtCheque?.DateSarresidSh}";
                }

                // Saves the operation and its voucher inside tranName. The returned value carries
                // the created SanadBusiness, which the later steps depend on.
                savedSanad = await op.SaveAsync(config.System, true, token, true, 10, tranName);
                res.AddReturnedValue(savedSanad);
                // Each step stops at the first error. When the method owns the transaction,
                // finally then receives HasError = true for everything already written.
                if (res.HasError)
                {
                    return res;
                }

                var sanad = savedSanad.value;
                res.value = sanad;

                // Forces the cached cheque view to OdatEntezami regardless of its current state.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, ENCheckSHStatus.OdatEntezami, token, tranName));
                if (res.HasError)
                {
                    return res;
                }

                // The voucher number is read back from the saved voucher rather than taken from
                // config.SanadNo. This covers the case where 0 was passed and a number was
                // assigned during save.
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
                if (res.HasError)
                {
                    return res;
                }

                // Sources other than Hesabdari are done at this point and do not touch the cheque
                // book.
                if (source != ENSource.Hesabdari)
                {
                    return res;
                }

                // Finds the cheque-book leaf by cheque number and bank tafsil; when none matches,
                // nothing is changed.
                var chequeBook = await ChequeBookBusiness.GetAsync(contextGuid, pardakhtCheque.Number, pardakhtCheque.BankTafsilGuid, token, tranName);
                if (chequeBook != null)
                {
                    chequeBook.IsSaderShode = true;
                    res.AddReturnedValue(await chequeBook.SaveAsync(token, true, 10, tranName));
                }
            }
            catch (Exception exp)
            {
                // Any exception becomes an error entry, so an owned transaction is settled with
                // HasError = true.
                Log.Error(exp, "");
                res.AddReturnedValue(exp, "");
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true), ReturnedState.FromFunction);
                }
            }

            return res;
        }

        /// <summary>
        /// Deletes every operation row of one cheque in a single repository call. tryCount is
        /// passed through to the repository.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid,
            Guid chequeGuid, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.FromFunction);
                }

                transactionHasBeenCreated = true;

                // Unlike the other steps, no HasError check follows this call, because it is the
                // only step.
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.RemoveByChequeGuidAsync(chequeGuid, tryCount, token, tranName), ReturnedState.FromFunction);

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp, "");
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true), ReturnedState.FromFunction);
                }
            }

            return ret;
        }

        /// <summary>
        /// Deletes this operation by its Guid, then the voucher articles registered under
        /// Document.Cheque for the same Guid, so both go in one transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.FromFunction);
                }

                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ChequeShOperation.RemoveAsync(Guid, tryCount, token, tranName), ReturnedState.FromFunction);
                if (ret.HasError)
                {
                    return ret;
                }

                // The article cleanup runs only when the cache exposes a ViewSanadDetailCover
                // repository; without one, only the operation row is removed.
                if (ClsCache.GetCache(ContextGuid)?.CacheRepository?.ViewSanadDetailCover != null)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ViewSanadDetailCover.RemoveArticlesAsync(Guid, Document.Cheque, token, tranName), ReturnedState.FromFunction);
                }

                if (ret.HasError)
                {
                    return ret;
                }


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp, "");
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), ReturnedState.FromFunction);
                }
            }

            return ret;
        }

        #endregion
        #region GetFromDatabase

        /// <summary>
        /// Reads straight through the repository's database path for one guid; no transaction is
        /// opened here.
        /// </summary>
        public static Task<ChequeShOperationBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.GetFromDatabaseAsync(guid, token, tranName);
        }

        #endregion
        #region SaveRange

        /// <summary>
        /// Opens no transaction of its own and relies on tranName from the caller. Each item is
        /// flagged ServerStatusForClient.Insert before saving, and the loop stops at the first
        /// failure, leaving the earlier items saved within that transaction.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<ChequeShOperationBusiness> lst, EnSystem system, bool sendToServer, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // A null or empty list returns an empty, successful result.
                if (!(lst?.Any() ?? false))
                {
                    return res;
                }

                foreach (var item in lst)
                {
                    item.ServerStatus = ServerStatusForClient.Insert;
                    res.AddReturnedValue(await item.SaveAsync(system, sendToServer, token, true, 10, tranName));
                    if (res.HasError)
                    {
                        return res;
                    }
                }


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                res.AddReturnedValue(exp, "");
            }

            return res;
        }

        /// <summary>
        /// Stores the server's SaveResponse for this operation through the repository.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item,
            CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                {
                    // Unlike the other methods, no created-flag guards finally here, so an owned
                    // transaction is settled even when an exception is thrown before the begin
                    // step.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.FromFunction);
                }

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ChequeShOperation.SetSaveResult(item, token, tryCount, tranName), ReturnedState.FromFunction);


            }
            catch (OperationCanceledException exp)
            {
                ret.AddReturnedValue(exp, "");
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp, "");
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), ReturnedState.FromFunction);
                }
            }

            return ret;
        }

        #endregion


        #region ResendNotSents

        /// <summary>
        /// Loads every operation whose guid the repository reports as not sent, drops guids that no
        /// longer resolve, and sends them with at most maxparalelTask sends in flight. Each send
        /// waits on the previous send's completion source, so an earlier failure is passed down the
        /// chain.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid,
            CancellationToken token = default, string tranName = "", short maxparalelTask = 20)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var repo = ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation;
            // A null guid list is treated as empty. Lookups run in parallel through Task.WhenAll,
            // and null entities are filtered out, so ten guids with two missing rows yield eight
            // items.
            var list = (await Task.WhenAll((await repo.GetAllNotSentAsync(token, tranName) ?? new List<Guid>()).Select(g => repo.GetAsync(g, token, tranName)))).Where(q => q != null).ToList();

            if (!list.Any())
            {
                return res;
            }

            EventWaitHandle waitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);
            var taskList = new List<Task>();
            TaskCompletionSource<ReturnedSaveFuncInfo> lastTaskCompletion = null;
            TaskCompletionSource<ReturnedSaveFuncInfo> preTaskCompletion = null;
            using (var semaphoreUtil = new SemaphoreSlim(maxparalelTask))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // When every slot is taken, awaits the first task to finish. The double await
                    // rethrows that task's exception here instead of hiding it.
                    if (semaphoreUtil.CurrentCount == 0)
                    {
                        await await Task.WhenAny(taskList);
                    }
                    await semaphoreUtil.WaitAsync(token);
                    waitHandle.Reset();
                    // Each iteration gets a fresh completion source. The task marks it finished
                    // with the shared result once its send returns, and then publishes it as
                    // preTaskCompletion for the next task.
                    lastTaskCompletion = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                    // Drops finished tasks so WhenAny above only waits on sends still running.
                    taskList.RemoveAll(x => x.IsCompleted);
                    var item = list[i];
                    var b = Task.Factory.StartNew(
                          new Func<Task>(
                            async () =>
                            {
                                try
                                {

                                    // All tasks add into the same res object, so a failure in one
                                    // send is visible to the HasError check in the loop.
                                    res.AddReturnedValue(await item.Send2ServerAsync(token, EnSystem.None, preTaskCompletion));
                                    lastTaskCompletion.SetResult(res);
                                    preTaskCompletion = lastTaskCompletion;
                                }
                                finally
                                {
                                    // Releasing in finally frees the slot even when the send
                                    // throws. Otherwise the loop would eventually block in
                                    // WaitAsync.
                                    semaphoreUtil.Release();
                                    waitHandle.Set();
                                }
                                return;
                            }
                              ), token)
                        .Unwrap();
                    taskList.Add(b);
                    if (res.HasError)
                    {
                        return res;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Instance wrapper over the static method; the instance's own state is not used.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token,
            string tranName, short maxparalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        }

        #endregion
        #region Send2Server

        /// <summary>
        /// Sends this single operation to the server and waits for its save response.
        /// transactionDistinityResult, when not null, is a predecessor that must finish without
        /// errors first.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system,
            TaskCompletionSource<ReturnedSaveFuncInfo> transactionDistinityResult, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {

                // This path is only valid for non-Hesabdari sources; otherwise it throws, and the
                // throw is caught below as an error result.
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.Hesabdari)
                {
                    throw new NotImplementedException("این کد برای حسابداری نباید اجرا شود");
                }

                // Blocks until the predecessor completes. A predecessor with errors turns this
                // call into an error without sending anything.
                if (transactionDistinityResult != null)
                {
                    if ((await transactionDistinityResult.Task).HasError)
                    {
                        return ret.AddError("خطا در ثبت عملیات");
                    }
                }

                // Cancels any earlier send still pending on this same instance, so only the latest
                // send can finish waiting.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                CancellationToken t2 = _sendToken.Token;
                // Serializes sends through _sendToServerSemaphore with a 60000 ms wait. The
                // returned guard's Token reflects cancellation from either token.
                using (var dis = await _sendToServerSemaphore.GaurdAsync(true, nameof(ChequeShOperationBusiness) + "/" + nameof(Send2ServerAsync), 60000, token, t2))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled("");
                    }
                    // Maps this entity to its web form and wraps it as a one-item save request
                    // under a new request guid.
                    var lst = new List<WebChequeShOperation>() { await ChequeShOperationMapper.Instance.MapAsync(ContextGuid, this, new WebChequeShOperation(), "", token) };
                    var req = WebChequeShOperation.GenerateSaveRequest(lst, Guid.NewGuid(), 0);
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled("");
                    }

                    // The waiter is created before SendData, so it is already listening for this
                    // Guid when the response arrives.
                    using var waiter = new ChequeShOperationWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token);

                    ClsCache.GetCache(ContextGuid).SendData(req, priority);

                    var msg = await waiter.WaitForSaveResponse(nameof(ChequeShOperationWaiter));
                    ret.AddReturnedValue(msg);
                    // The server response is stored locally only when waiting succeeded and
                    // actually returned a value.
                    if (!ret.HasError)
                    {
                        if (msg?.value != null)
                        {
                            ret.AddReturnedValue(await SetSaveResultAsync(msg.value, token));
                        }
                    }

                }

            }
            catch (OperationCanceledException exp)
            {
                ret.AddReturnedValue(exp, "");
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp, "");
            }

            return ret;

        }

        #endregion
    }
}
