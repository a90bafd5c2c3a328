/*
 * Stores and syncs the last price of a product for one tafsil, within the cache selected by a
 * context guid. Saves run validation first, then a repository write inside a named transaction,
 * all under a semaphore shared by every instance. A successful save can then send the entity to
 * the server, either awaited or in the background. The server's reply is awaited through a
 * LastPriceWaiter and written back with SetSaveResultAsync. ResendNotSentsAsync finds records not
 * yet delivered and resends them, with a cap on how many sends run at once, while reporting
 * progress on the cache's sync status object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using EntityCache.Core;
using EntityCache.Interfaces.Sync;

using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.CompositeKeys;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;

namespace EntityCache.Business
{
    /// <summary>
    /// Each entity is identified by its product and tafsil pair (LastPriceCompositeKey). The Guid
    /// property is only filled in when it is empty at save time.
    /// </summary>
    public class LastPriceBusiness : ILastPrice, IHasModified, IHasJustGuid, IHasStatus, IHasContext
    {
        /// <summary>
        /// Static, so saves from every instance in the process go through this one-slot semaphore
        /// and run one at a time, whatever their context.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public string ContextGuid { get; set; }
        /// <summary>
        /// The context guid picks which ClsCache instance (repository, database manager, buffer)
        /// every instance method uses.
        /// </summary>
        public LastPriceBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Collects every failed rule into the result instead of stopping at the first one. For
        /// example, an empty PrdGuid and a Price of -5 give two errors. A Price of zero passes.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (PrdGuid == Guid.Empty)
                {
                    ret.AddError(system, "Product guid is Empty", nameof(PrdGuid));
                }
                if (TafsilGuid == Guid.Empty)
                {
                    ret.AddError(system, "Tafsil guid is Empty", nameof(TafsilGuid));
                }
                if (Price < 0)
                {
                    ret.AddError(system, $"value({Price}) is not valid for price", nameof(Price));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(exception: ex);
            }
            // Nothing here awaits, so the result is wrapped with Task.FromResult to fit the async
            // signature.
            return await Task.FromResult(ret);
        }
        /// <summary>
        /// When tranName is empty, this call owns a new transaction and finishes it in finally.
        /// When the caller passes a name, the write joins that transaction and the caller must
        /// finish it. Validation errors are turned into an exception under the lock, so they
        /// surface through the catch and mark the result as failed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token, Priority priority, bool awaitOnSemaphore = true, bool sendToServer = true, bool awaitOnSend = false, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            // Validation runs before the semaphore is taken, but its errors are acted on only
            // after the lock and the transaction are in place.
            ReturnedSaveFuncInfo ret = await CheckValidationAsync(system);
            bool transactionHasBeenCreated = false;
            try
            {
                if (Guid == Guid.Empty)
                {
                    Guid = Guid.NewGuid();
                }
                // Sending is dropped when the cache buffer is disabled, even if the caller asked
                // for it.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
                // Everything after this point is serialized with every other SaveAsync. Passing
                // awaitOnSemaphore through lets a caller control whether the guard waits, with
                // 60000 as its wait argument.
                using var gurad = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "LastPriceBusiness/SaveAsync", 60000, token);
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
                }
                // Set after the begin call, so a failure while getting the guard or starting the
                // transaction skips TransactionDestiny in finally. It is also set when the caller
                // supplied the transaction, but finally checks autoTran as well.
                transactionHasBeenCreated = true;
                if (gurad.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (!token.IsCancellationRequested)
                {
                    // Skipped when the token is already cancelled. In that case the repository
                    // save below still receives the token and decides itself how to react.
                    ret.throwExceptionIfError();
                }
                ret.AddReturnedValue(await ((INoGuidRepository<LastPriceBusiness>)ClsCache.GetCache(ContextGuid).CacheRepository.LastPriceRepository).SaveAsync(this, tryCount, token, tranName));
                
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(exception: ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(exception: ex);
            }
            finally
            {
                // The transaction is finished before any send, so the server only sees data whose
                // local write is settled. ret.HasError decides the transaction's outcome.
                if (autoTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
                // Any error from validation, the write or the transaction stops the send.
                if (sendToServer && !ret.HasError)
                {
                    if (awaitOnSend)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }
                    else
                    {
                        // Fire and forget: the send result is not merged into ret, and SaveAsync
                        // returns without waiting for the server.
                        Task.Run(() => Send2ServerAsync(token, system, priority));
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns every stored last price for the context, read through the repository in its
        /// no-guid interface.
        /// </summary>
        public static async Task<IEnumerable<LastPriceBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return await ((INoGuidRepository<LastPriceBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.LastPriceRepository).GetAllAsync(token, tranName);
        }
        /// <summary>
        /// Looks up one record by its product and tafsil composite key. The record may be null when
        /// nothing is stored for the pair, which ResendNotSentsAsync checks for.
        /// </summary>
        public static async Task<LastPriceBusiness> GetAsync(string contextGuid, Guid prdGuid, Guid tafsilGuid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.LastPriceRepository.GetAsync(new LastPriceCompositeKey { ProductGuid = prdGuid, TafsilGuid = tafsilGuid }, token, tranName);
        }
        /// <summary>
        /// Saves items one by one in list order, each through SaveAsync with the default
        /// awaitOnSemaphore, so each item takes the shared semaphore in turn. A non-empty tranName
        /// puts all items in the caller's transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, Priority priority, List<LastPriceBusiness> lstLastprice, bool sendToServer, bool flush = false, short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // Deferred query: each Count() below re-runs it over the list.
                var dists = from p in lstLastprice
                            select $"{p.PrdGuid}/{p.TafsilGuid}";
                // Rejects the whole batch before any save when two items share a product and
                // tafsil pair. For example, three items where two have the same pair give
                // items(3)//Distinct(2). The thrown exception is logged and added to ret, and
                // nothing is saved.
                if (dists.Distinct().Count() != dists.Count())
                {
                    throw new Exception($"items({dists.Count()})//Distinct({dists.Distinct().Count()})");
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                foreach (var en in lstLastprice)
                {
                    // Results from every item are merged, so one failed item shows in ret but does
                    // not stop later items.
                    ret.AddReturnedValue(await en.SaveAsync(system, token, priority, tryCount: tryCount, tranName: tranName, sendToServer: sendToServer));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(exception: ex);
            }
            return ret;
        }
        /// <summary>
        /// Writes the server's save response for this key into the repository. With no tranName it
        /// opens its own transaction, as SaveAsync does. It takes no semaphore.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse<LastPriceCompositeKey> item, CancellationToken token= default(CancellationToken),  short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName,60000));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.LastPriceRepository.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(exception: ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(exception: ex);
            }
            finally
            {
                if (autoTran)
                {
                    // Unlike SaveAsync, there is no created flag here, so TransactionDestiny is
                    // called even when BeginTransactionAsync threw.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }

        /// <summary>
        /// Does not use this instance: it forwards to the static resend with EnSystem.Customer.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token,  string tranName ="", short maxParalelTask = 20)
        {
            return await ResendNotSentsAsync(contextGuid, EnSystem.Customer, token, tranName, maxParalelTask);
        }
        /// <summary>
        /// Only does work when the cache source is ENSource.Customer. Other sources fall straight
        /// to finally. sd is the progress object for this sync part. Its status, counts and
        /// messages are updated through the run, and finally sets Success or Failed from
        /// ret.HasError.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, EnSystem system, CancellationToken token = default(CancellationToken), string tranName = "", short maxParalelTask = 20)
        {
            using var jaeger = new JaegerMonitor();
            // Progress marker only: the catch logs it, which shows how far the run got when an
            // exception was thrown.
            int line = 0;
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            ISendData2Server sd = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.LastPrice;
            try
            {
                if (ClsCache.GetCache(contextGuid).Source == ENSource.Customer)
                {
                    if (sd != null)
                    {
                        sd.ShortMessage = "در حال ارسال آخرین قیمت کالاها";
                        sd.Status = SyncStatus.Syncing;
                        sd.FinalStatus = ret;
                        sd.Group = SyncPart.LastPrice;
                    }
                    if(token.IsCancellationRequested)
                    { return ret.AddErrorTokenIsCancelled();
                    }
                    // A null BufferCancellationToken is treated as the cache being offline, and
                    // the run stops with an error.
                    if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    {
                        return ret.AddError(system, "کش آنلاین نیست!!!!");
                    }
                    line = 5;
                    if(token.IsCancellationRequested)
                    { return ret.AddErrorTokenIsCancelled();
                    }
                    if (ClsCache.GetCache(contextGuid).CacheRepository.LastPriceRepository == null)
                    {
                        throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.LastPriceRepository is null");
                    }
                    // A null result from the repository becomes an empty list, so the checks below
                    // never see null.
                    List<LastPriceCompositeKey> lstNotSents = await ClsCache.GetCache(contextGuid).CacheRepository.LastPriceRepository.GetAllNotSentAsync(token, tranName) ?? new List<LastPriceCompositeKey>();
                    if (sd != null)
                    {
                        sd.TotalCount = lstNotSents?.Count ?? 0;
                    }
                    line = 60;
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    line = 61;
                    // With nothing to send, the run ends with an information message that reports
                    // the count, which is 0 here.
                    if (! (lstNotSents?.Any()??false))
                    {
                        return ret.AddInformation($"آخرین قیمت کالاها سینک هستند تعداد سینک شده:{lstNotSents?.Count()??0}");
                    }
                    line = 62;
                    var lstSendTask = new List<Task<ReturnedSaveFuncInfo>>();
                    var i = 0;
                    line = 63;
                    if (lstNotSents?.Any()??false)
                    {
                        foreach (var item in lstNotSents)
                        {
                            line = 70;
                            if (token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }
                            i++;
                            // The stored record is read again for each key, because the not-sent
                            // list only holds keys. Its current ServerStatus may have changed
                            // since the list was built.
                            var obj = await GetAsync(contextGuid, item.ProductGuid, item.TafsilGuid, token, tranName);
                            if(sd != null)
                            {
                                sd.ShortMessage = "";
                                sd.Count = i;
                            }
                            if (token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }
                            line = 720;
                            if (obj == null)
                                continue;
                            // Records already Sent or Recieved are skipped and reported as
                            // information, not as errors.
                            if (obj.ServerStatus == ServerStatusForClient.Sent || obj.ServerStatus == ServerStatusForClient.Recieved)
                            {
                                line = 75;
                                ret.AddInformation($"current status on database is delivered!\r\nEntityType: LastPrice \r\n" +
                                    $"Product guid:{obj?.PrdGuid ?? Guid.Empty}" +
                                    $"Tafsil guid: {obj?.TafsilGuid ?? Guid.Empty}");
                                line = 76;
                                continue;
                            }
                            line = 80;
                            if (token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }
                            line = 81;
                            // Uses Send2ServerAsync's default priority. Each send runs on its own
                            // task, and the lambda captures this iteration's obj.
                            lstSendTask.Add(Task.Run(() => obj.Send2ServerAsync(token, system)));
                            line = 82;
                            // Throttle: once maxParalelTask sends are pending, the loop waits for
                            // one to finish, merges its result and removes it. With the default of
                            // 20, at most 20 sends are in flight at once.
                            if (lstSendTask.Count >= maxParalelTask)
                            {
                                line = 83;
                                var complete = await Task.WhenAny(lstSendTask);
                                var result = complete;
                                line = 84;
                                ret.AddReturnedValue(await result);
                                lstSendTask.Remove(result);
                                line = 85;
                            }
                            line = 86;
                        }
                        line = 87;
                        // Collects the results of the sends that are still pending once the loop
                        // ends.
                        ret.AddReturnedValue(await Task.WhenAll(lstSendTask));
                        line = 88;
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(exception: ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{line}");
                ret.AddReturnedValue(exception: ex);
            }
            finally
            {
                if (sd != null)
                {
                    if (ret.HasError)
                    {
                        sd.ShortMessage = "با شکست مواجه شد";
                        sd.Status = SyncStatus.Failed;
                    }
                    else
                    {
                        sd.ShortMessage = "با موفقیت انجام شد.";
                        sd.Status = SyncStatus.Success;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Sends this single entity and waits for the server's reply for its key. It returns an
        /// empty result when the buffer is disabled. When the reply carries a value, the reply is
        /// stored through SetSaveResultAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = default)
        {
            using var jaeger = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                {
                    return ret;
                }
                // A newer send on the same instance cancels the token source of any earlier one.
                // The earlier send's guard was given that token, so an earlier send still waiting
                // on it can be cancelled.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var tokenSend = _sendToken.Token;
                // A per-instance semaphore, so sends of different entities do not block each
                // other. Sends of this entity queue up here.
                using var gurad = await _sendToServerSemaphore.GaurdAsync(true, "LastPriceBusiness/Send2ServerAsync", 60000,  token, tokenSend);
                if (gurad.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                var wEnts = new List<WebLastPrice>() { await LastPriceMapper.Instance.MapAsync(ContextGuid,this, new WebLastPrice(), "", token) };
                var paks = WebLastPrice.GenerateSaveRequest( wEnts);
                if (gurad.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                var whc = WebContextHolder.GetWebContextHolder(ContextGuid);
                // The waiter is keyed by this entity's product and tafsil pair and uses the
                // guard's token. It is created before the packets are dispatched on the next line.
                using var waiter = new LastPriceWaiter(whc, new LastPriceCompositeKey() { TafsilGuid = TafsilGuid, ProductGuid = PrdGuid }, gurad.Token);
                // Dispatch is not awaited. The reply comes back through the waiter, not through
                // this task.
                _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token).ConfigureAwait(false);
                var recievedEnts = await waiter.WaitForSaveResponse();
                ret.AddReturnedValue(recievedEnts);
                if (!ret.HasError)
                {
                    if (recievedEnts?.value != null)
                    {
                        // Runs in its own transaction, because no tranName is passed, and retries
                        // up to 10 times.
                        ret.AddReturnedValue(await SetSaveResultAsync(recievedEnts.value, token, 10));
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(exception: ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(exception: ex);
            }
            return ret;
        }

        /// <summary>
        /// Returns the last prices that match the product, tafsil and document type, read straight
        /// from the repository.
        /// </summary>
        public static Task<IEnumerable<LastPriceBusiness>> GetAllAsync(string contextGuid, Guid productGuid, Guid tafsilGuid, Document asType, CancellationToken token, string tranName)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.LastPriceRepository.GetAllAsync(productGuid, tafsilGuid, asType, token, tranName);
        }

        #region IHasModified
        /// <summary>
        /// Starts at local construction time. Nothing in this class updates it.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        #endregion

        #region ILastPrice
        public DateTime Date { get; set; }
        public decimal Price { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid PrdGuid { get; set; }

        public Guid Guid { get; set; }

        public Guid AsGuid { get; set; }

        public Document AsType { get; set; }

        public bool Invalidated { get; set; }


        /// <summary>
        /// Read by ResendNotSentsAsync to skip records the server already has.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public bool Status { get; set; }
        #endregion

        #region
        /// <summary>
        /// Per instance, unlike the static database semaphore, so only sends of the same object are
        /// serialized.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call after the previous source is cancelled.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        #endregion

    }
}
