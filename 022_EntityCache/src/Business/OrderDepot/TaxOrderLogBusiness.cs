/*
 * Keeps one tax-result log entry for an order and moves it between the local database and the
 * server. SaveAsync writes the entry through the context's cache repository inside a transaction
 * it opens itself unless a transaction name is passed, and can then push it to the server with
 * Send2ServerAsync. Send2ServerAsync maps the entry to a web packet, waits for the server's reply
 * and stores that reply through SetSaveResultAsync. ResendNotSentsAsync replays unsent entries
 * with a bounded number of parallel sends. FixDataAsync rewrites success entries from another
 * entry with the same tax order id and then deletes those other entries. Every data access
 * resolves the cache for a context guid through ClsCache.GetCache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Order;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.TransferLayer.Waiters.Accounting.TaxService;
using Serilog;

namespace EntityCache.Business.OrderDepot
{
    /// <summary>
    /// A tax log entry that also carries its own persistence and client-to-server sync; all
    /// instance operations use the cache selected by ContextGuid, so ContextGuid must be set before
    /// any of them is called.
    /// </summary>
    public class TaxOrderLogBusiness : Core.BaseBusiness<TaxOrderLogBusiness>, ITaxOrderLog,ISyncFromClient2Server<TaxOrderLogBusiness>
    { 
        #region IDeliverable + IEditable
        public ServerStatusForClient ServerStatus { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public string BaseTaxOrderId { get; set; }
        #endregion
        #region Prop
        public Guid Guid { get; set; }
        public Guid OrderGuid { get; set; }
        public EnTaxResult OldState { get; set; }
        public EnTaxResult? NewState { get; set; }
        public DateTime? TaxSendDate { get; set; }
        public string TaxRefrenceNumber { get; set; }
        public DateTime? TaxDeliveryDate { get; set; }
        public string TaxResultErrorCode { get; set; }
        public string TaxResultMessage { get; set; }
        public string TaxUid { get; set; }
        public string TaxOrderId { get; set; }
        public EnTaxInvoiceSubject Subject { get; set; }
        public short Ordinal { get; set; }
        public override string ContextGuid { get; set; }
        /// <summary>
        /// Resolved through ClsCache on every access rather than stored, so it follows whatever
        /// cache is registered for ContextGuid at that moment.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        public bool Status { get; set; }
        public DateTime Modified { get; set; }
        public DateTime InsertDate { get; set; }
        public string InvoiceSeries { get; set; }
        public bool IsSystem { get; set; }
        #endregion


        #region Constructor
        /// <summary>
        /// Only the context is set here; every other property keeps its default until the caller or
        /// the repository fills it in.
        /// </summary>
        public TaxOrderLogBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region SaveAsync
        /// <summary>
        /// Per instance; each new Send2ServerAsync call on the same object cancels the source left
        /// by the previous call before replacing it.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Static, so a single SetSaveResultAsync at a time holds it across all instances in the
        /// process, not just per object.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1); 
        /// <summary>
        /// Per instance, so it serializes sends of this object only; different log objects can send
        /// concurrently.
        /// </summary>
        private readonly SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// When tranName is empty the method owns the transaction: it opens a new one, named with a
        /// fresh Guid, and ends it in finally. When a name is given, the caller's transaction is
        /// used and left open.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Low, bool await4Send = false,CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            {
                var autoTran = string.IsNullOrEmpty(tranName);
                if (autoTran)
                {
                    tranName = Guid.NewGuid().ToString();
                }
                try
                {
                    if (autoTran)
                        res.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName),
                            ReturnedState.TransactionBegin);
                    // Returning here still runs the finally block, so a failed begin is passed to
                    // TransactionDestiny with HasError true, and nothing is sent.
                    if (res.HasError)
                        return res;
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TaxOrderLog.SaveAsync(this, 1, token, tranName), ReturnedState.OperationPerformed);
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    res.AddReturnedValue(ex);
                }
                finally
                {
                    // The transaction is ended before any send starts, so the server sync works
                    // with the committed row rather than uncommitted data.
                    if (autoTran)
                        res.AddReturnedValue(
                            await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError),ReturnedState.TransactionEnd);
                    // Sending happens only after a save without errors, when the caller asked for
                    // it and the caller is not the web server. With await4Send false the send runs
                    // on its own task and its result is not added to res.
                    if (!res.HasError & sendToServer && system != EnSystem.WebServer)
                    {
                        if (await4Send)
                            res.AddReturnedValue(await Send2ServerAsync(token, system, priority),ReturnedState.RemoteOperationPerformed);
                        else
                            Task.Run(() => Send2ServerAsync(token, system, priority));
                    }
                }
                return res;
            }
        } 
        #endregion

        #region Remove
        /// <summary>
        /// Follows the same transaction pattern as SaveAsync, but is static and never sends
        /// anything to the server; FixDataAsync uses it to delete the entries it has folded into
        /// others.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> RemoveRangAsync(string contextGuid,List<Guid> lstGuid, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            {
                var autoTran = string.IsNullOrEmpty(tranName);
                if (autoTran)
                {
                    tranName = Guid.NewGuid().ToString();
                }
                try
                {
                    if (autoTran)
                        res.AddReturnedValue(
                            await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName),
                            ReturnedState.TransactionBegin);
                    if (res.HasError)
                        return res;
                    res.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).CacheRepository.TaxOrderLog
                            .RemoveRangAsync(lstGuid, token, tranName), ReturnedState.OperationPerformed);
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    res.AddReturnedValue(ex);
                }
                finally
                {
                    if (autoTran)
                        res.AddReturnedValue(
                            await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError),
                            ReturnedState.TransactionEnd);
                }
                return res;
            }
        } 
        #endregion

        #region Repository Actions
        /// <summary>
        /// Thin static pass-throughs to the repository for the given context; filtering, ordering
        /// and null handling are left to the repository.
        /// </summary>
        public static Task<IEnumerable<TaxOrderLogBusiness>> GetAllAsync(string contextGuid, TaxOrderLogFilter filter,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TaxOrderLog.GetAllAsync(filter, token, tranName);
        }

        public static Task<IEnumerable<TaxOrderLogReportBusiness>> GetAllReportAsync(string contextGuid, Guid orderGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TaxOrderLog.GetAllReportAsync(orderGuid, token, tranName);
        }

        /// <summary>
        /// For each order, entries are taken in InsertDate order. Each Success entry not already
        /// queued for removal copies state from the earliest other entry in that order that shares
        /// its TaxOrderId. It then records OldState as Success, is marked Untreated, is saved with
        /// sending enabled, and the entry it copied from is queued for deletion.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, EnSystem system, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // No filter is passed, so every log entry the repository returns for this context
                // is examined.
                var data = await GetAllAsync(contextGuid, null, token);
                if (data == null || !data.Any())
                    return res;
                List<Guid> removedLogGuidList = new();
                var list = data.OrderBy(q => q.InsertDate).GroupBy(q => q.OrderGuid).Select(q => q).ToList();
                foreach (var item in list)
                {
                    if (item == null)
                        continue;
                    var data1 = item.Select(w => w).OrderBy(q => q.InsertDate).ToList();
                    if (data1 is not { Count: > 0 })
                        continue;
                    foreach (var taxOrderLogBusiness in data1)
                    {
                        // Example: order entries A then B, both with TaxOrderId "X", where A has
                        // an error state and B has Success. A is skipped; B takes A's NewState,
                        // delivery date, error code and message, gets OldState Success, and A is
                        // queued for removal.
                        if (taxOrderLogBusiness?.NewState == EnTaxResult.Success && !removedLogGuidList.Contains(taxOrderLogBusiness.Guid))
                        {
                            var lastSuccsess = data1.FirstOrDefault(q => q.TaxOrderId == taxOrderLogBusiness.TaxOrderId && q.Guid != taxOrderLogBusiness.Guid);
                            if (lastSuccsess != null)
                            {
                                taxOrderLogBusiness.OldState = EnTaxResult.Success;
                                taxOrderLogBusiness.NewState = lastSuccsess.NewState;
                                taxOrderLogBusiness.TaxDeliveryDate = lastSuccsess.TaxDeliveryDate;
                                taxOrderLogBusiness.TaxResultErrorCode = lastSuccsess.TaxResultErrorCode;
                                taxOrderLogBusiness.TaxResultMessage = lastSuccsess.TaxResultMessage;
                                taxOrderLogBusiness.ServerStatus = ServerStatusForClient.Untreated;
                                // Each save runs in its own transaction, and the first failing
                                // save stops the loop before any removal happens.
                                res.AddReturnedValue(await taxOrderLogBusiness.SaveAsync(system, true, token: token));
                                if (res.HasError)
                                    return res;
                                removedLogGuidList.Add(lastSuccsess.Guid);
                            }
                        }
                    }
                }
                // Removal runs once at the end, in one call, only when every save succeeded and at
                // least one entry was queued.
                if (res.HasError || removedLogGuidList is not { Count: > 0 })
                    return res;
                res.AddReturnedValue(await RemoveRangAsync(contextGuid, removedLogGuidList, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Delegates the ordinal calculation for an order's next log entry to the repository,
        /// optionally inside the caller's transaction.
        /// </summary>
        internal static Task<short> GetNextOrdinalAsync(string contextGuid, Guid orderGuid, CancellationToken token = default,
            string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.TaxOrderLog.GetNextOrdinalAsync(orderGuid, token, tranName);
        } 
        #endregion

        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.TaxOrderLog ;
        /// <summary>
        /// An empty guid short-circuits to a completed null result without touching the repository.
        /// </summary>
        public static Task<TaxOrderLogBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid == Guid.Empty)
                return Task.FromResult((TaxOrderLogBusiness)null);
            return ClsCache.GetCache(contextGuid).CacheRepository.TaxOrderLog.GetFromDatabaseAsync(guid, token, tranName);
        }
        /// <summary>
        /// Instance entry point that uses none of this object's state; it only forwards its
        /// arguments to the static ResendNotSentsAsync.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token,string tranName, short maxparalelTask)
        {
            return  ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask); 
        }
        /// <summary>
        /// Runs only on a client-side cache and needs a buffer cancellation token in that cache. It
        /// returns an informational result when nothing is unsent, and checks the token between
        /// every awaited step so cancellation ends the run early with a cancelled error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "",short maxParalelTask = 5)
        {
            var res = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            {
                try
                {
                    if (ClsCache.GetCache(contextGuid).Source != ENSource.Client)
                        return res; 
                    if (token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();
                    if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                        return res.AddError(EnSystem.Client, "ارتباط با سرور برقرار نیست!");
                    if (token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();
                    var all = await ClsCache.GetCache(contextGuid).CacheRepository.TaxOrderLog
                        .GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                    if (token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();
                    if (all is not { Count: > 0 })
                        return res.AddInformation($"گزارش سامانه مودیان سینک هستند تعداد سینک شده:{all?.Count ?? 0}");
                    if (token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();
                    var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    var currenttry = 0;
                    decimal total = all?.Count ?? 0;
                    if (all is { Count: > 0 })
                        foreach (var guid in all)
                        {
                            if (token.IsCancellationRequested)
                                return res.AddErrorTokenIsCancelled();
                            currenttry++;
                            // Each entry is reloaded by guid so its current ServerStatus decides
                            // whether it still needs sending; entries that no longer exist are
                            // skipped.
                            var obj = await GetFromDatabaseAsync(contextGuid, guid, token, tranName);
                            if (token.IsCancellationRequested)
                                return res.AddErrorTokenIsCancelled();
                            if (obj == null)
                                continue;
                            // Entries already delivered or delivered and confirmed are not resent;
                            // each one only adds an information line naming its guid and reference
                            // number.
                            if (obj.ServerStatus == ServerStatusForClient.Delivered ||
                                obj.ServerStatus == ServerStatusForClient.DeliveryAndConfirm)
                            {
                                res.AddInformation("current status on database is delivered!\r\n" +
                                                   "EntityType: TaxBusiness \r\n" +
                                                   $"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n" +
                                                   "EntityDesc:" + obj?.TaxRefrenceNumber);
                                continue;
                            }
                            if (token.IsCancellationRequested)
                                return res.AddErrorTokenIsCancelled();
                            tasks.Add(Task.Run(() => obj.Send2ServerAsync(token,EnSystem.Client,Priority.Low)));
                            // Caps in-flight sends. With the default of 5, after the fifth task is
                            // added the loop awaits whichever finishes first and collects its
                            // result before loading the next guid. With a cap of 0 or 1, the loop
                            // waits after every add, so sends run one at a time.
                            if (tasks.Count >= (int)maxParalelTask)
                            {
                                var task = await Task.WhenAny(tasks);
                                res.AddReturnedValue(await task);
                                tasks.Remove(task);
                            }
                        }
                    // Collects the results of the sends still running after the last guid has been
                    // queued.
                    res.AddReturnedValue(await Task.WhenAll(tasks));
                    if (token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }
        /// <summary>
        /// Stores the server's reply for this log through the repository while holding the
        /// process-wide database semaphore, with a 60000 timeout value and the caller's token. The
        /// transaction is begun inside the guard, but it is committed or rolled back in finally,
        /// after the guard has been released.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            try
            {
                // Modified is stamped on this object before the semaphore is taken, so it is set
                // even when waiting for the guard fails or is cancelled.
                Modified = DateTime.Now;
                using (await _databaseSemaphore.GaurdAsync(true, "TaxOrderLogBusiness/SetSaveResultAsync", 60000, token))
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TaxOrderLog.SetSaveResult(item,token, tryCount, tranName));
                }
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is recorded in the result without being logged, unlike other
                // exceptions.
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(
                    await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }

            return ret;
        }
        /// <summary>
        /// Does nothing unless the cache has buffering enabled and is client-side. The guard
        /// combines the caller's token with a fresh per-instance token, so a later send of the same
        /// object cancels this one while it waits for the semaphore or for a reply.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Low)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            {
                try
                {
                    var cache = ClsCache.GetCache(ContextGuid);
                    if ( !cache.BufferEnable || cache.Source != ENSource.Client)
                        return ret;
                    _sendToken?.Cancel(); 
                    _sendToken = new CancellationTokenSource();
                    var newToken = _sendToken.Token;
                    using var _ = await _sendToServerSemaphore.GaurdAsync(true, "TaxOrderLogBusiness/Send2ServerAsync", 60000, token, newToken);
                    // The guard's token is checked because it reflects both cancellation sources,
                    // not just the caller's token.
                    if (_.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    var item = await TaxOrderLogMapper.Instance.MapAsync(ContextGuid, this,
                        new WebTaxOrderLog(), token: token);
                    // Builds the save request for a single-item list; the second argument is
                    // passed unchanged to GenerateSaveRequest.
                    var paks = WebTaxOrderLog.GenerateSaveRequest(new List<WebTaxOrderLog>() { item }, 0);
                    if (_.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // The waiter, keyed on this log's Guid and bound to the guard's token, is
                    // created before the packets are handed to SendData. SendData runs on a
                    // separate task that is not awaited here; only the waiter's response is
                    // awaited.
                    using (TaxOrderLogWaiter waiter = new TaxOrderLogWaiter(
                               WebContextHolder.GetWebContextHolder(ContextGuid), Guid,
                               _.Token))
                    {
                        Task.Run(() => cache.SendData(paks,priority), token);
                        var response = await waiter.WaitForSaveResponse("TaxOrderLogBusinessWaiter");
                        ret.AddReturnedValue(response);
                        // The reply is persisted only when it carries no error and has a value, so
                        // an error reply or an empty reply leaves the local row's stored result
                        // unchanged.
                        if (!ret.HasError)
                        {
                            if (response?.value != null)
                            {
                                ret.AddReturnedValue(await SetSaveResultAsync(response?.value, token));
                            }
                        }
                    }
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                }
                catch (Exception e)
                {
                    Log.Error(e,"");
                    ret.AddReturnedValue(e);
                }

                return ret;
            }
        }
    }
}
