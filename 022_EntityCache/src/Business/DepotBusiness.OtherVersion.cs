/*
 * Manages one depot record held in a per-context cache: it validates it, writes it to the cache
 * repository inside a named transaction, and can push it to the server and store the server's
 * reply. A save runs SaveAsync, then CheckValidationAsync, then the repository save, then
 * TransactionDestiny, and last an optional Send2ServerAsync. Send2ServerAsync maps the depot to a
 * WebDepot packet, waits on a DepotWaiter and records the reply through SetSaveResultAsync. The
 * static database semaphore is shared by every instance, so saves in all contexts go one at a
 * time. ResendNotSentsAsync replays unsent depots with a cap on parallel sends, and
 * ApplyAccessAsync limits reads by cashier access.
 */
#nullable disable
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities.SyncRelated;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.TransferLayer.Communication.Interfaces;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Every repository, cache and transaction call is resolved through ClsCache using ContextGuid,
    /// so ContextGuid must name a live cache before any instance method runs.
    /// </summary>
    public class DepotBusiness : BaseBusiness<DepotBusiness>, IDepot
    {
        #region Props

        public Guid Guid { get; set; }

        /// <summary>
        /// The manager is looked up again on each access. Its result is not null-checked, so a
        /// missing cache for ContextGuid fails here.
        /// </summary>
        public override EntityCache.Core.IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                // Assigning null stores an empty string. Until the first assignment the getter
                // returns null, which is why CheckValidationAsync tests Name with a
                // null-conditional.
                _description = value?.FixString() ?? "";
            }
        }

        /// <summary>
        /// Marked obsolete with error set to true, so any compile-time use of this property fails
        /// the build; NegativeAmount carries this setting now.
        /// </summary>
        [Obsolete("Use NegativeAmount",true)]
        public bool Manfi { get; set; }

        public ReturnedState NegativeAmount { get; set; }
        private string _name;
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Same rule as Description: null becomes an empty string after FixString.
                // CheckValidationAsync compares names after this normalization.
                _name = value?.FixString() ?? "";
            }
        }
        public bool Status { get; set; }
        /// <summary>
        /// Defaults to the local clock at construction. Nothing in this class refreshes it on save.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public override string ContextGuid { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        #region Semaphore

        /// <summary>
        /// One slot, static, so it is shared across all instances and all contexts. SaveAsync
        /// acquires it through GaurdAsync with a 60-second limit.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance, so sends of different depots can run side by side while sends of the same
        /// object queue up.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call after the previous source is cancelled. The
        /// cancelled token is passed to GaurdAsync, so a newer send cancels an older one waiting on
        /// the same instance.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        #endregion

        #region ctors

        public DepotBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion

        #region Logic

        #region Validate

        /// <summary>
        /// Collects problems into the returned result instead of throwing. Errors are only rethrown
        /// when the context cache is gone or disposed. It runs inside SaveAsync under the database
        /// semaphore and the caller's transaction.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                #region CheckKalaNotExists
                // Only an inactive depot is checked for stock. Deactivating a depot whose product
                // relations hold any non-zero Amount adds the "ListKala" error.
                if(!this.Status)
                {
                    var depRels = await PrdAnbarRelationBusiness.GetAllAsync(ContextGuid, system, null, this.Guid, token, "");
                    if(depRels != null)
                    {
                        if(depRels.Any(p=>p.Amount!=0))
                        {
                            ret.AddError(system,"انبار دارای کالای می باشد در چنین حالتی ابتدا موجودی انبار را تعیین وضعیت نمایید", "ListKala");
                            // Lists at most five relations as information, taken in enumeration
                            // order from all relations, including ones with zero Amount. With
                            // seven relations, five product lines are added and then the trailing
                            // "etc." line.
                            var indx = 0;
                            foreach (var depRel in depRels)
                            {
                                indx++;
                                // The product name comes from ProductCompactBusiness for each
                                // relation. A product that is not found shows an empty name in the
                                // message.
                                ret.AddInformation($"کالا {(await ProductCompactBusiness.GetAsync(ContextGuid,depRel.PrdGuid, system,null,"",token, true))?.Name} با تعداد {depRel.Amount} در این انبار موجود است");
                                if (indx == 5) 
                                {
                                    ret.AddInformation("و غیره ...");
                                    break;
                                }
                            }
                        }
                    }
                }
                #endregion
                if (string.IsNullOrEmpty(Name?.Trim()))
                {
                    ret.AddError(system, "وارد کردن نام انبار الزامی است");
                }
              
                // Loads only active depots, filtered by ApplyAccessAsync for this system, and
                // looks for another active depot with exactly the same name. For non-back-office
                // systems this filter narrows the search to what the current cashier can see.
                var d = (await GetAllAsync(ContextGuid, system, true, "", token))?.FirstOrDefault(p => p.Name == Name && p.Status && p.Guid != this.Guid);
                if (d != null)
                {
                    // On CacheService the clash is resolved rather than reported. The other depot
                    // is deactivated and renamed with a suffix from 1 to 9, e.g. "Main" becomes
                    // "Main_4". It is saved in the same transaction with awaitOnSemaphore false,
                    // because this path runs while the outer SaveAsync already holds the static
                    // semaphore. Validation then recurses to catch a further clash.
                    if (system == EnSystem.CacheService) 
                    {
                        d.Status = false;
                        d.Name = $"{d.Name}_{new Random().Next(1,10)}";
                        ret.AddReturnedValue(await d.SaveAsync(system, token, true, Priority.p0_Normal, false, false, 10, tranName));
                        ret.AddReturnedValue(await CheckValidationAsync(system, token, tranName));
                    }
                    else
                        ret.AddError(system, $"انباری با همین نام ({this.Name}) در حال استفاده است\r\n"+
                            $"CuurentDepotGuid:{this.Guid}\r\n"+
                            $"existsDepotGuid:{d.Guid}");
                }

            }
            catch (Exception exc)
            {
                // When the context cache is missing or disposed, the exception is rethrown after a
                // warning. Otherwise it is logged and folded into the result.
                if (ClsCache.GetCache(ContextGuid)?.IsDisposed ?? true)
                {
                    Log.Warning(exc, "");
                    throw;
                }
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            return ret;
        }

        #endregion


        #region Sav eAsync

        /// <summary>
        /// Returns a result object rather than throwing for most failures. Validation errors throw,
        /// and are therefore caught, logged and rolled back, for every system except ClientService,
        /// which gets the result back directly.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token,  bool sendToServer,
                Priority priority = Priority.p0_Normal, bool await4Send = false, bool awaitOnSemaphore = true, short tryCount = 10,string tranName="")
        {
            // An empty tranName means this call owns the transaction: it begins it under a fresh
            // Guid name and settles it in finally. A caller-supplied name leaves begin and commit
            // to the caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Sending is skipped unless the context's BufferEnable is on, whatever the caller
                // asked for.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;

                // The 60000 ms limit and the token go to GaurdAsync. The inner check catches a
                // guard that ended by cancellation or timeout.
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "DepotBusiness/SaveAsync", 60000, token))
                {
                    if(dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    
                        
                    // Set only after the semaphore is held, so a failure while waiting skips
                    // TransactionDestiny in finally.
                    transactionHasBeenCreated = true;
                        
                    ret.AddReturnedValue(await CheckValidationAsync(system, token, tranName));
                    // For ClientService the early return still passes through finally, which rolls
                    // back because HasError is true.
                    if (ret.HasError)
                    {
                        if (system != EnSystem.ClientService)
                            ret.throwExceptionIfError();
                        else
                            return ret;
                    }
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDepot.SaveAsync(this, tryCount, token, tranName));
                    
                }
            }
            catch (OperationCanceledException exc)
            {
                // Cancellation is recorded without logging. The general catch below also logs.
                ret.AddReturnedValue(exc);
            }
            catch (Exception exc)
            {
                Log.Error(exc,"");
                ret.AddReturnedValue(exc);
            }
            finally
            {
                // TransactionDestiny receives HasError, so any error collected so far, including
                // one from validation, decides between commit and rollback.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            // Sending starts only after the transaction is settled and the semaphore released.
            // With await4Send false the send runs unobserved and its result never reaches ret.
            if (!ret.HasError && sendToServer)
            {
                if (await4Send)
                    ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                else
                    Task.Run(() => Send2ServerAsync(token, system, priority));
            }
            return ret;
        }

        #endregion


        #region DbCountAsync
        /// <summary>
        /// The status filter is passed straight to the repository; null is forwarded as is.
        /// </summary>
        public static Task<int> DbCountAsync(string contextGuid, bool? status = null, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IDepot.DbCountAsync(status, token, tranName);

        #endregion

        #region RemoveAsync

        /// <summary>
        /// Removes by Guid with no validation and without the static semaphore, using the same
        /// own-or-join transaction rule as SaveAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync( short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue( await ClsCache.GetCache(ContextGuid).CacheRepository.IDepot.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue( await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion

        #region KeepRangeAsync

        /// <summary>
        /// Hands the Guid list to the repository's KeepRangeAsync inside a transaction. When
        /// tranName is empty the method begins the transaction and settles it itself.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> KeepRangeAsync(string contextGuid, IEnumerable<Guid> items, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue( await ClsCache.GetCache(contextGuid).CacheRepository.IDepot.KeepRangeAsync(items, tryCount, token, tranName));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }
            return ret;

        }

        #endregion


        #region GetAsync

        /// <summary>
        /// Reads through the cache repository. Unlike GetAllAsync, none of these lookups applies
        /// ApplyAccessAsync.
        /// </summary>
        public static Task<DepotBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IDepot.GetAsync(guid, token, tranName);

        public static DepotBusiness Get(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IDepot.Get(guid, token, tranName);

        public static Task<DepotBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IDepot.GetByNameAsync(name, token, tranName);

        #endregion

        #region SaveRangeAsync
        /// <summary>
        /// Saves items one after another with awaitOnSemaphore true and await4Send false. A failing
        /// item does not stop the loop, because SaveAsync reports errors in its result. With an
        /// empty tranName each item gets its own transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<DepotBusiness> Lst, bool send2Server,
                 Priority priority = Priority.p0_Normal, short tryCount = 10, string tranName = "", CancellationToken token = default, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                // An empty or null list returns early, but finally still sends a 0 of 0 progress
                // report.
                if (Lst == null || !Lst.Any())
                    return ret;

                var current = 0;
                foreach (var item in Lst)
                {
                    current++;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(system, token, send2Server, priority, false, true, tryCount, tranName));
                    // Progress is reported on the calling flow after each item, with a fresh
                    // 60-second token, after cancelling the previous one. With three items the
                    // reports are 1, 2 and 3 of 3, then the final report from finally.
                    if (percentCompleted != null)
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;
                        // Lst.Count() enumerates the sequence again on every report.
                        percentCompleted(new PercenteCompletedEventArgs(Lst.Count(), current, item.Name, invokeTkn));
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    // The final report runs on the thread pool and is not awaited, so it can
                    // arrive after the method has returned.
                    Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(Lst?.Count() ?? 0, Lst?.Count() ?? 0, "", invokeTkn)));
                }
            }
            return ret;
        }

        #endregion

        #region GetAllAsync
        /// <summary>
        /// Repository results are filtered by the caller's system and the current cashier; see
        /// ApplyAccessAsync.
        /// </summary>
        public static async Task<IEnumerable<DepotBusiness>> GetAllAsync(string contextGuid, EnSystem system, bool? status = true, string tranName = "", CancellationToken token = default)
            => await ApplyAccessAsync(contextGuid, await ClsCache.GetCache(contextGuid).CacheRepository.IDepot.GetAllAsync(status, token, tranName), system, token);


        /// <summary>
        /// Guid.Empty is returned when there is no current cashier.
        /// </summary>
        public static async Task<Guid> GetDefaultDepotGuidAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return (await CashierBusiness.GetCurrentCashierAsync(contextGuid, token))?.DepotGuid??Guid.Empty;
        }
        #endregion

        /// <summary>
        /// Exposes the depot repository as the delivery store used by the base class.
        /// </summary>
        public override IEditableDelivery GetRepository()
            => ClsCache.GetCache(ContextGuid).CacheRepository.IDepot;


        #region SetSaveResultAsync
        
        /// <summary>
        /// Writes the server's save response to the repository. Send2ServerAsync calls it without a
        /// tranName, so it normally runs in its own transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(PacketParser.EventArgs.SaveResponse item, CancellationToken token, short tryCount=10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDepot.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException exc)
            {
                ret.AddReturnedValue(exc);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }

        #endregion
        #region GetFromDatabaseAsync

        /// <summary>
        /// Guid.Empty returns a completed null result without touching the repository.
        /// </summary>
        public static Task<DepotBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => guid == Guid.Empty ? Task.FromResult<DepotBusiness>(null) : ClsCache.GetCache(contextGuid).CacheRepository.IDepot.GetFromDatabaseAsync(guid, token, tranName);

        #endregion
        /// <summary>
        /// Forwards the contextGuid argument rather than this instance's ContextGuid.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask)
            => ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        #region ResendNotSentsAsync

        /// <summary>
        /// Replays every record the repository lists as not sent, keeping at most maxParalelTask
        /// sends in flight. When the context has a Depot sync-status object, progress and the final
        /// status are written to it.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "",
            short maxParalelTask = 20)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            var count = 0;
            var ret = new ReturnedSaveFuncInfo();
            // The null-conditional chain leaves sendData2Server null when the cache or status
            // object is absent; every status update below checks for that.
            var sendData2Server = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Depot;
            try
            {
                if (sendData2Server != null)
                {
                    sendData2Server.ShortMessage = "در حال ارسال انبارها";
                    sendData2Server.Status = SyncStatus.Syncing;
                    // FinalStatus points at the same result object, so later additions to ret are
                    // visible through it.
                    sendData2Server.FinalStatus = ret;
                    sendData2Server.Group = SyncPart.Depot;
                }
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (ClsCache.GetCache(contextGuid) == null)
                    return ret.AddError(EnSystem.BackOffice, "ارتباط با سرور برقرار نیست!");

                // count is a progress marker written into the error log, showing how far the
                // method got before an exception.
                count = 5;
                #region await-propmt
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                if (ClsCache.GetCache(contextGuid).CacheRepository.IDepot == null)
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.IDepot is null");
                var notSents = await ClsCache.GetCache(contextGuid).CacheRepository.IDepot.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();

                if (sendData2Server != null)
                    sendData2Server.TotalCount = notSents?.Count() ?? 0;

                #endregion
                count = 6;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // Nothing to send is reported as information, not as an error, so the final status
                // becomes Done.
                if (notSents == null || !notSents.Any())
                    return ret.AddInformation($"انبارها سینک هستند تعداد انبار سینک شده:{notSents?.Count() ?? 0}");

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                #region await-run
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var current = 0;

                foreach (var notSent in notSents)
                {
                    var id = notSent;
                    current++;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // Each record is reloaded from the database by Guid. Missing records are
                    // skipped after the progress counter moves on.
                    var obj = await GetFromDatabaseAsync(contextGuid, id, token,tranName);
                    if (sendData2Server != null)
                    {
                        sendData2Server.ShortMessage = $"انبار جاری:{obj?.Name}";
                        sendData2Server.Count = current;
                    }
                    if (obj == null)
                        continue;
                    // Records already marked Normal or DeliverFailed in the database are skipped
                    // with an information entry instead of being sent again.
                    if (obj.ServerStatus == ServerStatusForClient.Normal || obj.ServerStatus == ServerStatusForClient.DeliverFailed)
                    {
                        ret.AddInformation($"current status on database is delivered!\r\n" +
                            $"EntityType: Depot \r\n" +
                            $"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n" +
                            $"EntityName:{obj?.Name}");
                        continue;
                    }
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.BackOffice, Priority.p0_Normal), token));
                    // Once the in-flight count reaches the cap, the first task to finish is
                    // collected and removed. With a cap of 20, at most 20 sends are pending; a cap
                    // of 1 or less makes sends effectively sequential.
                    if (tasks.Count >= maxParalelTask)
                    {
                        var t = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await t);
                        tasks.Remove(t);
                    }

                }

                // Results of the sends still pending are gathered after the loop.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
                #endregion
            }
            catch (OperationCanceledException exc)
            {
                ret.AddReturnedValue(exc);
            }
            catch (Exception exc)
            {
                Log.Error(exc, $"Line:{count}");
                ret.AddReturnedValue(exc);
            }
            finally
            {
                // The sync status reflects HasError on the accumulated result, including errors
                // from individual sends.
                if (sendData2Server != null)
                {
                    sendData2Server.ShortMessage = ret.HasError ? "با شکست مواجه شد" : "با موفقیت انجام شد.";
                    sendData2Server.Status = ret.HasError ? SyncStatus.Failed : SyncStatus.Done;
                }
            }
            return ret;
        }

        #endregion

        #region Send2ServerAsync

        /// <summary>
        /// Cancels any earlier send token of this instance, then sends one depot and waits for the
        /// server's save response. On success the response is stored through SetSaveResultAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority=Priority.p0_Normal)
        {
            using (var monitor = new PacketParser.Entities.JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    _sendToken?.Cancel();
                    _sendToken = new CancellationTokenSource();
                    var sendToken = _sendToken.Token;
                    using (var dis = await _sendToServerSemaphore.GaurdAsync(true, "DepotBusiness/Send2ServerAsync", 60000, token, sendToken))
                    {
                        if (dis.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        var lst = new List<PacketParser.Entities.WebDepot>();
                        // The mapper converts this depot into a single WebDepot, and
                        // GenerateSaveRequest builds the packets from that one-item list.
                        lst.Add(await DepotMapper.Instance.MapAsync(ContextGuid, this, new PacketParser.Entities.WebDepot(), "", token));
                        var paks = PacketParser.Entities.WebDepot.GenerateSaveRequest(lst);
                        if (dis.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        // The waiter is created before the packets go out, so a reply that arrives
                        // quickly is not missed. It listens with the guard's token, keyed by this
                        // Guid.
                        using (var waiter = new DepotWaiter(PacketParser.Entities.WebContextHolder.GetWebContextHolder(ContextGuid), this.Guid, dis.Token))
                        {
                            // The send is started on the thread pool and not awaited. Only the
                            // waiter's result is checked.
                            Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                            var t = await waiter.WaitForSaveResponse("DepotBusinessWaiter");
                            ret.AddReturnedValue(t);
                            if (!ret.HasError)
                                ret.AddReturnedValue(await SetSaveResultAsync(t.value, token));
                        }
                    }
                }
                catch (OperationCanceledException exc)
                {
                    ret.AddReturnedValue(exc);
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    ret.AddReturnedValue(exc);
                }
                return ret;
            }
        }

        #endregion

        #region HelperFuncs

        #region ApplyAccess

        /// <summary>
        /// BackOffice, ApiJsonServer and CacheService see every depot, and so does any system when
        /// there is no current cashier. A cashier without AllDepotsAccess sees only its own
        /// DepotGuid.
        /// </summary>
        private static async Task<IEnumerable<DepotBusiness>> ApplyAccessAsync(string contextGuid, IEnumerable<DepotBusiness> items, EnSystem system, CancellationToken token)
        {
            try
            {
                if (system == EnSystem.BackOffice ||
                    system == EnSystem.ApiJsonServer ||
                    system == EnSystem.CacheService)
                    return items;
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (currentCashier is null)
                    return items;
                if (currentCashier.AllDepotsAccess == false)
                    items = items?.Where(p => p.Guid == currentCashier.DepotGuid);
                // Cancellation returns null rather than throwing, so callers such as
                // CheckValidationAsync see a null list.
                if (token.IsCancellationRequested)
                    return null;
                // Materialises the Where filter so that the cashier comparison runs here and not
                // on later enumeration.
                items = items?.ToList();
                if (token.IsCancellationRequested)
                    return null;
                return items;

            }
            catch (Exception exc)
            {
                // Errors are logged and rethrown, unlike most public methods here, which fold them
                // into a result.
                Log.Error(exc, "");
                throw;
            }
        }

        private static async Task<DepotBusiness> ApplyAccessAsync(string contextGuid, DepotBusiness item, EnSystem systen, CancellationToken token)
        {
            // Wraps the single item in a list. The result is null when access filtering removes it
            // or cancellation occurs.
            return (await ApplyAccessAsync(contextGuid, new List<DepotBusiness>() { item }, systen, token))?.SingleOrDefault();
        }

        #endregion
        #endregion

        #endregion

    }
}
