/*
 * Records and syncs cheque-operation rows for a partial class. One method moves a cheque from
 * ENCheckSHStatus.OdatEnteghalEntezami to EkhrajWaitFromKhazeh by saving a new operation that
 * yields a sanad, then brings the cheque view, the sanad number and, for a TaminKonandeh source,
 * the cheque book into line with it. Other methods remove operations, save lists, apply server
 * save results, page through unsent operations to resend them, and send a single operation and
 * apply the reply. Most methods share one transaction pattern: an empty tranName makes the method
 * start its own transaction under a fresh Guid name and settle it in finally through
 * ClsCache.TransactionDestiny using ret.HasError. A non-empty tranName joins the caller's
 * transaction, which the caller must settle.
 */
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Cheque;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Utilities.DeepCopy;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using PacketParser.Entities;
using EntityCache.Business.Accounting.Khazane.Pardakht;
using EntityCache.Core;
using Newtonsoft.Json.Linq;
using Serilog;
using Newtonsoft.Json.Converters;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using PacketParser.Utilities.Extentions;
using PacketParser.Filters.Configs;
using PacketParser.EventArgs;

namespace EntityCache.Business.Accounting.Cheque;

public partial class ChequeShOperationBusiness : IChequeShOperation
{
    #region Public Methods

    #region call from CheckHandlerBusiness
    /// <summary>
    /// Returns the saved sanad in ret.value. Each step after the save runs only if nothing before
    /// it failed, so the view status and sanad number are never written for an operation that did
    /// not save. The passed config is modified in place: CashierGuid may be filled and SanadNo may
    /// be reset.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> OdatToPardakhtaniEntezamiAsync(string contextGuid, ChequeShOperationConfig config, CancellationToken token = default, string tranName = "")
    {
        var ret = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
        // An empty name means this call owns the transaction: it gets a new unique name here, is
        // begun below and is committed or rolled back in finally.
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
        {
            tranName = System.Guid.NewGuid().ToString();
        }
        // Becomes true only once the begin call has returned without throwing, so finally never
        // settles a transaction whose start threw.
        var transactionHasBeenCreated = false;
        try
        {
            int ordinal = 1;
            var source = ClsCache.GetCache(contextGuid).Source;
            if (autoTran)
            {
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
            }

            transactionHasBeenCreated = true;
            // The new ordinal is one past the cheque's last operation. For example, a last ordinal
            // of 3 gives 4, and with no earlier operation it stays 1; it is later cast to short.
            var lastOpe = await ChequeShOperationBusiness.GetLastOperationAsync(contextGuid, chequeGuid: config.ChequeGuid, token: token, tranName: tranName);
            if (lastOpe != null)
            {
                ordinal = lastOpe.Ordinal + 1;
            }
            // Only the Hesabdari system gets the current cashier filled in. Other systems must
            // supply CashierGuid, because CashierGuid.Value below throws when it is null and that
            // exception is returned in ret.
            if (!config.CashierGuid.HasValue && config.System == EnSystem.Hesabdari)
            {
                config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
            }

            // A negative number, or any number under the Daftar system, is stored as 0. For
            // example, SanadNo -5 becomes 0.
            if (config.SanadNo < 0 || config.System == EnSystem.Daftar)
            {
                config.SanadNo = 0;
            }


            // The entezami cheque record may be null, and the code below copes with that.
            // pardakhtCheque.Price is read directly, so a payment-cheque record must exist for
            // config.ChequeGuid, or the resulting exception is returned as an error.
            var cheque = await PardakhtChequeEntezamiBusiness.GetAsync(contextGuid, config.ChequeGuid,  token, tranName);
            var pardakhtCheque = await PardakhtCheckShBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
            // When the entezami record is null, credit and debit moein fall back to fixed default
            // codings and both tafsil guids stay null.
            var op = new ChequeShOperationBusiness(contextGuid)
            {
                CashierGuid = config.CashierGuid.Value,
                ChequeGuid = config.ChequeGuid,
                SanadNo = config.SanadNo,
                Guid = config.Guid ?? Guid.NewGuid(),
                ContextGuid = contextGuid,
                DateM = config.DateM,
                Modified = DateTime.Now,
                OldState = ENCheckSHStatus.OdatEnteghalEntezami,
                NewState = ENCheckSHStatus.EkhrajWaitFromKhazeh,
                Ordinal = (short)ordinal,
                SanadSt = SanadSt.AutomaticSaveFromOtherSystem,
                Status = true,
                CreditMoeinGuid = cheque?.CreditMoeinGuid ?? PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Ma,
                CreditTafsilGuid = cheque?.CreditTafsilGuid,
                SanadDescription = config.SanadDesc,
                StatusId = config.SanadStatusId,
                DebitMoeinGuid = cheque?.DebitMoeinGuid ?? PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein29995,
                DebitTafsilGuid = cheque?.DebitTafsilGuid,
                Price = pardakhtCheque.Price
            };


            // A description is built only when the caller gave none, from the cheque's Number,
            // BankInfo.Name and DateSarresidSh; a null part joins in as empty text.
            if (string.IsNullOrEmpty(op.SanadDescription))
            {
                op.SanadDescription = "خروج از عودت چک انتظامی (" + pardakhtCheque?.Number + ") " + pardakhtCheque?.BankInfo?.Name + " سررسید " + pardakhtCheque?.DateSarresidSh;
            }
            // Saves with sendToServer true and 10 tries inside the same transaction; the returned
            // value is the sanad created for the operation.
            var sanadRet = await op.SaveAsync(config.System, true, token, true, 10, tranName);
            ret.AddReturnedValue(sanadRet);
            if (ret.HasError)
            {
                return ret;
            }

            var sanad = sanadRet.value;
            ret.value = sanad;
            // Forces the cheque's status in the view to the operation's NewState, so the view
            // matches the operation just saved.
            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(config.ChequeGuid, ENCheckSHStatus.EkhrajWaitFromKhazeh, token, tranName));
            if (ret.HasError)
            {
                return ret;
            }

            // The sanad number is known only after the sanad is saved, so it is read from the
            // sanad and written onto the operation row by op.Guid.
            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token, tranName), token, tranName));
            if (ret.HasError)
            {
                return ret;
            }

            // Sources other than TaminKonandeh finish here, with ret.value already holding the
            // sanad.
            if (source != ENSource.TaminKonandeh)
            {
                return ret;
            }

            // Finds the cheque book by cheque number and bank tafsil. If one is found it is marked
            // IsSaderShode and saved in the same transaction; if none is found, nothing changes.
            var chequeBook = await ChequeBookBusiness.GetAsync(contextGuid, pardakhtCheque.Number, pardakhtCheque.BankTafsilGuid, token, tranName);
            if (chequeBook != null)
            {
                chequeBook.IsSaderShode = true;
                ret.AddReturnedValue(await chequeBook.SaveAsync(token, true, 10, tranName));
            }
        }
        catch (Exception ex)
        {
            // The exception is logged and added to ret, which sets HasError. finally still runs
            // before this return, so an owned transaction is rolled back.
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
            return ret;
        }
        finally
        {
            // TransactionDestiny receives the error flag to choose commit or rollback. Its own
            // result is merged into ret, so a failed commit also reaches the caller.
            if (autoTran && transactionHasBeenCreated)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
        }

        return ret;
    } 
    #endregion


    /// <summary>
    /// Deletes every operation row of the given cheque through the repository in one transaction,
    /// owned or joined, with tryCount passed through.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(string contextGuid, Guid chequeGuid,short tryCount = 10, CancellationToken token = default, string tranName = "")
    {
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
        {
            tranName = System.Guid.NewGuid().ToString();
        }
        var ret = new ReturnedSaveFuncInfo();
        var transactionHasBeenCreated = false;
        try
        {
            if (autoTran)
            {
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
            }

            transactionHasBeenCreated = true;
            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation.RemoveByChequeGuidAsync(chequeGuid, tryCount, token, tranName));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
            return ret;
        }
        finally
        {
            if (autoTran && transactionHasBeenCreated)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
        }

        return ret;
    }

    /// <inheritdoc/>
    public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
    {
        // Deletes this operation by Guid, then its Document.Cheque articles from
        // ViewSanadDetailCover. Articles are removed only after the row removal succeeds. In an
        // owned transaction, a failure in the second step rolls back the first.
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
        {
            tranName = System.Guid.NewGuid().ToString();
        }
        var ret = new ReturnedSaveFuncInfo();
        var transactionHasBeenCreated = false;
        try
        {
            if (autoTran)
            {
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
            }

            transactionHasBeenCreated = true;
            ret.AddReturnedValue(await ((IRepository<ChequeShOperationBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.ChequeShOperation).RemoveAsync(Guid, tryCount, token, tranName));
            if (ret.HasError)
            {
                return ret;
            }

            // When the cache has no ViewSanadDetailCover, only the operation row is removed.
            if (ClsCache.GetCache(ContextGuid)?.CacheRepository?.ViewSanadDetailCover != null)
            {
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ViewSanadDetailCover.RemoveArticlesAsync(Guid, Document.Cheque, token, tranName));
            }

            if (ret.HasError)
            {
                return ret;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
            return ret;
        }
        finally
        {
            if (autoTran && transactionHasBeenCreated)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
        }

        return ret;
    }

    /// <summary>
    /// دریافت سند از پایگاه داده
    /// </summary>
    /// <param name="contextGuid"></param>
    /// <param name="guid">شناسه سند</param>
    /// <param name="tranName"></param>
    /// <returns></returns>
    public static Task<ChequeShOperationBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        => ((IRepository<ChequeShOperationBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.ChequeShOperation).GetFromDatabaseAsync(guid, token, tranName);

    /// <summary>
    /// ذخیره چند سند
    /// </summary>
    /// <param name="lst"></param>
    /// <param name="system"></param>
    /// <param name="sendToServer"></param>
    /// <param name="tranName"></param>
    /// <returns></returns>
    internal async static Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<ChequeShOperationBusiness> lst, EnSystem system, bool sendToServer, CancellationToken token = default, string tranName = "")
    {
        // Saves items one by one and stops at the first error. It opens no transaction of its own,
        // so items saved before the failure stay saved unless the caller's transaction is rolled
        // back. A null or empty list returns success with nothing done.
        var res = new ReturnedSaveFuncInfo();
        try
        {
            if (lst != null && lst.Any())
            {
                foreach (var item in lst)
                {
                    // Every item is flagged Insert before saving, overwriting whatever
                    // ServerStatus it had.
                    item.ServerStatus = ServerStatusForClient.Insert;
                    res.AddReturnedValue(await item.SaveAsync(system, sendToServer, token, true, 10, tranName));
                    if (res.HasError)
                    {
                        return res;
                    }
                }
            }

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }

        return res;
    }

    /// <summary>
    /// اعمال تغییر اطلاعات حساب بعد از ثبت با موفقیت
    /// </summary>
    /// <param name="item"></param>
    /// <param name="tryCount"></param>
    /// <param name="tranName">کارهایی که با هم در یک تراکنش هستند نام مشترک اختیار کنند</param>
    /// <returns></returns>
    public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
    {
        // Applies the server's SaveResponse to this operation through the sync repository. There
        // is no created flag here: with autoTran, finally settles the transaction even when the
        // begin call threw.
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
        {
            tranName = System.Guid.NewGuid().ToString();
        }
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            if (autoTran)
            {
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
            }
            ret.AddReturnedValue(await ((ISyncRepository<ChequeShOperationBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.ChequeShOperation).SetSaveResult(item, token, tryCount, tranName));
        }
        catch (OperationCanceledException ex)
        {
            // Cancellation is recorded in ret without logging; other exceptions are also logged.
            ret.AddReturnedValue(ex);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
        }
        return ret;
    }


    /// <summary>
    /// Collects unsent operations page by page and then saves them all at once with Hesabdari and
    /// sendToServer true. A TaminKonandeh source raises NotImplementedException, which is caught
    /// and returned as an error. When not connected to the server it returns an empty success.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxparalelTask = 20)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            if (ClsCache.GetCache(contextGuid).Source == ENSource.TaminKonandeh)
            {
                throw new NotImplementedException("برای پذیرنده این کد نباید اجرا شود");
            }

            if (!ClsCache.IsConnectedToServer(contextGuid))
                return ret;

            List<ChequeShOperationBusiness> lstNotSent = new List<ChequeShOperationBusiness>();

            // Page size: each request returns at most 500 unsent rows.
            short count = 500;
            var lstNotSentInfo = await ClsCache.GetCache(contextGuid).CacheRepository.ViewChequeShOperationInfo.GetLastNotSentItemsToServer(token, tranName, count);
            ret.AddReturnedValue(lstNotSentInfo);
            if (ret.HasError)
            {
                return ret;
            }
            var remain = lstNotSentInfo.value ?? new();
            // At least one slot is always allowed. For example, maxparalelTask 0 gives 1, and 20
            // lets up to 20 loads run at once.
            var throttle = new SemaphoreSlim(Math.Max(1, (int)maxparalelTask));
            // The loop ends on an empty page or on a single row whose Guid is Guid.Empty, which is
            // treated as an end marker. Two rows, or one row with a real Guid, keep it going.
            while (remain.Results.Count > 1 || (remain.Results.Count == 1 && remain.Results[0].Guid != Guid.Empty))
            {
                await Task.WhenAll(remain.Results.Select(async x =>
                {
                    await throttle.WaitAsync(token);
                    try
                    {
                        // The operation is looked up in the cache first and read from the database
                        // only when the cache has no copy.
                        var ch = await ChequeShOperationBusiness.GetFromCacheOnlyAsync(contextGuid, x.Guid, token, tranName);
                        if (ch == null)
                        {
                            ch = await ChequeShOperationBusiness.GetFromDatabaseAsync(contextGuid, x.Guid, token, tranName);
                        }
                        // The lambdas run concurrently and List<T> is not thread-safe, so
                        // additions are serialised with a lock.
                        lock (lstNotSent)
                        {
                            lstNotSent.Add(ch);
                        }
                    }
                    finally
                    {
                        throttle.Release();
                    }
                }));
                // Requests the next page after the last Guid of the current page, so paging is
                // keyed on that Guid rather than an offset.
                lstNotSentInfo = await ClsCache.GetCache(contextGuid).CacheRepository.ViewChequeShOperationInfo.GetLastNotSentItemsToServer(token, tranName, count, remain.Results.LastOrDefault().Guid);
                ret.AddReturnedValue(lstNotSentInfo);
                if (ret.HasError)
                {
                    return ret;
                }
                remain = lstNotSentInfo.value;
            }

            // Everything gathered across all pages is saved in one pass under the passed tranName;
            // this method starts no transaction itself.
            ret.AddReturnedValue(await ChequeShOperationBusiness.SaveRangeAsync(lstNotSent, EnSystem.Hesabdari, true, token, tranName));
            if (ret.HasError)
            {
                return ret;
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

    /// <inheritdoc />
    public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask = 20)
        => ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);

    /// <inheritdoc/>
    public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, TaskCompletionSource<ReturnedSaveFuncInfo> transactionDistinityResult, Priority priority = Priority.Normal)
    {
        // Sends only this operation to the server and applies the reply. When
        // transactionDistinityResult is given, the method first waits for the local transaction's
        // outcome and sends nothing if it ended in error.
        var ret = new ReturnedSaveFuncInfo();
        using var monitor = new JaegerMonitor("Send2ServerAsync");
        try
        {
            if (ClsCache.GetCache(ContextGuid).Source == ENSource.TaminKonandeh)
            {
                throw new NotImplementedException("این کد برای حسابداری نباید اجرا شود");
            }

            if (transactionDistinityResult != null)
            {
                var x = await transactionDistinityResult.Task;
                if (x.HasError)
                {
                    return ret.AddError("خطا در ثبت عملیات");
                }
            }

            // Cancels any earlier send of this instance still in progress and replaces its token,
            // so a newer send supersedes an older one. The guard on _sendToServerSemaphore then
            // lets one send through at a time and observes both the caller's token and the send
            // token.
            _sendToken?.Cancel();
            _sendToken = new CancellationTokenSource();
            var sendToken = _sendToken.Token;
            using var x0 = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, tag: nameof(ChequeShOperationBusiness) + "/Send2ServerAsync", tokens: new[] { token, sendToken });

            // Checked here and again after mapping, so a superseded or cancelled send returns a
            // cancelled error before any data is transmitted.
            if (x0.Token.IsCancellationRequested)
            {
                return ret.AddErrorTokenIsCancelled();
            }

            List<WebChequeShOperation> lst = new();
            lst.Add(await ChequeShOperationMapper.Instance.MapAsync(ContextGuid, this, new WebChequeShOperation(), "", token));
            var reqSave = WebChequeShOperation.GenerateSaveRequest(lst, Guid.NewGuid(), 0);
            if (x0.Token.IsCancellationRequested)
            {
                return ret.AddErrorTokenIsCancelled();
            }

            // The waiter is created before SendData, so it is already keyed to this Guid and
            // listening when the request goes out.
            using var waiter = new ChequeShOperationWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, x0.Token);
            ClsCache.GetCache(ContextGuid).SendData(reqSave, priority);
            var recSave = await waiter.WaitForSaveResponse(nameof(ChequeShOperationWaiter));
            ret.AddReturnedValue(recSave);
            // The save result is applied only when the wait succeeded and a response value exists.
            // SetSaveResultAsync gets no tranName, so it runs in its own transaction.
            if (!ret.HasError)
            {
                if (recSave?.value != null)
                {
                    ret.AddReturnedValue(await SetSaveResultAsync(recSave.value, token));
                }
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

    #endregion
}
