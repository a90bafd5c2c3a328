/*
 * Holds a customer title that saves itself through the cache repository of its context and syncs
 * with a server. SaveAsync takes a semaphore shared by every instance and opens its own
 * transaction unless the caller passes a name for one. It then runs CheckValidationAsync, which
 * can rename the title to get past an empty or duplicate name, saves, and settles the transaction
 * through ClsCache.TransactionDestiny according to whether errors were recorded. Send2ServerAsync
 * maps the title to a web packet, queues it, waits on a CusTitleWaiter for the reply and stores
 * that reply through SetSaveResultAsync. ResendNotSentsAsync finds titles not yet delivered and
 * sends them with a bounded number in flight. Failures are mostly collected into
 * ReturnedSaveFuncInfo rather than thrown.
 */
using EntityCache.Baskets;
using EntityCache.Backgrounds;
using EntityCache.Cache;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.Customer;
using EntityCache.Systema.BackgroundAssignUtil;
using EntityCache.Systema.BackgroundAssignUtil.ActionManager;
using EntityCache.Systema.ChangeNotifier;
using EntityCache.Systema.Dependency;
using EntityCache.Systema.Dependency.Node;
using EntityCache.Systema.Dependency.Tracker;
using EntityCache.Systema.RelationModify;
using EntityCache.Systema.Tracker;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Logger;
using PacketParser.Models.BaseInfos;
using PacketParser.Models.TafsiliModels;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Entities.CheqPack;
using IDatabaseManager = EntityCache.Core.IDatabaseManager;

namespace EntityCache.Business
{
    /// <summary>
    /// Each instance is bound to one cache context through ContextGuid, and every repository,
    /// database manager and sender lookup goes through ClsCache.GetCache(ContextGuid).
    /// </summary>
    public class CusTitleBusiness : EntityCache.Business.Core.BaseBusiness<CusTitleBusiness>, ICusTitle, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, ISyncFromClient2Server<CusTitleBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// Resolved on each access, so it follows whatever database manager the context's cache
        /// currently holds.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        public override string ContextGuid { get; set; }
        public static Guid Default
           => Guid.Parse("6db9aa94-1a33-4a0a-dfd8-8f30a23fb3ff");
        /// <summary>
        /// Static, so every CusTitleBusiness instance in every context shares this one gate, and
        /// SaveAsync calls run one at a time process-wide.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #region Ctor
        public CusTitleBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion
        #region Properties
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public ServerStatusForClient ServerStatus { get; set; } = ServerStatusForClient.NotSent;       
        [DefaultValue(true)]
        public bool Status { get; set; } = true;       
        public DateTime? DeliveryDate { get; set; } = null;      
        public int DeliveryId { get; set; } = 0;     
        public string? DeliveryMessage { get; set; } = null;     
        public string? DeliveryShortMessage { get; set; } = null;      
        public string? HostRefrenced { get; set; } = null;      
        public DateTime Modified { get; set; } = DateTime.Now;


        #endregion
        #region Methods
        /// <summary>
        /// Per-instance gate that keeps two sends of the same title from overlapping.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call; the previous source is cancelled first, so an
        /// older send still waiting on the gate is told to stop.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Returns null on a disposed instance, which callers such as SaveRangeAsync pass straight
        /// to AddReturnedValue. An empty tranName means this call owns a fresh transaction: it
        /// begins it, settles it, and may send to the server. With a caller-supplied tranName the
        /// caller owns the transaction and no send happens here.
        /// </summary>
        public new async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, short autoFixValidationCount, bool sendToServer, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, bool await4Send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            if (IsDisposed)
                return null;
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard is disposed when the try block ends, which is before the finally block
                // settles the transaction and sends.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CusTitleBusiness/SaveAsync", 60000, token);
                // A send is only attempted when the context's buffer is enabled, whatever the
                // caller asked.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
                // Returning here leaves transactionHasBeenCreated false, so the finally block
                // settles no transaction and, because ret now has an error, sends nothing.
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Set even when the caller owns the transaction; the finally block also checks
                // autoTran, so only a transaction begun here is settled.
                transactionHasBeenCreated = true;

                ret.AddReturnedValue(await CheckValidationAsync(system, autoFixValidationCount));
                // A validation error is turned into an exception here, so the repository save
                // below is skipped and the catch block records the failure.
                ret.throwExceptionIfError();

                // On a client, each save marks the title as not sent, so ResendNotSentsAsync will
                // pick it up until a server result is stored.
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.Client)
                    ServerStatus = ServerStatusForClient.NotSent;//Status Should be Modify , until set server Result.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerTitle.SaveAsync(this, tryCount, token, tranName));
            }
            catch (OperationCanceledException opex)
            {
                ret.AddReturnedValue(opex);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // ret.HasError tells TransactionDestiny how to settle the transaction, so any
                // error recorded above, including one from validation, decides the outcome.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));

                // Under a caller-supplied tranName nothing is sent here; the title stays for the
                // resend pass.
                if (!ret.HasError && sendToServer && autoTran)
                {
                    // With await4Send the send result is merged into ret. Otherwise the send runs
                    // detached and its result is not seen by this caller.
                    if (await4Send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        Task.Run(() => Send2ServerAsync(token, system, priority));
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns null on a disposed instance. The local item only records how far the method got,
        /// for the error log. Each auto-fix spends one unit of autoFixValidationCount and
        /// re-validates recursively, and the nested result is merged into this one. For example, an
        /// empty name with a count of 2 becomes "-" and is checked with a count of 1. If "-"
        /// belongs to another Guid it becomes "-_" and is checked with a count of 0. If that also
        /// clashes, an error is added.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, short autoFixValidationCount, CancellationToken token = default)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            int item = 0;
            if (IsDisposed)
                return null;
            try
            {
                #region Null Check
                // With no fixes left, an empty name adds an error but does not return, so the
                // duplicate lookup below still runs.
                if (string.IsNullOrEmpty(Name))
                {
                    if (autoFixValidationCount > 0)
                    {
                        item = 1;
                        Name += "-";
                        ret.AddInformation($"autoFix({autoFixValidationCount})=>set name=>name+'-'");
                        item = 5;
                        return ret.AddReturnedValue(await CheckValidationAsync(system, (short)(autoFixValidationCount - 1), token));
                    }
                    else
                        ret.AddError(system, "وارد کردن عنوان الزامی است");
                }
                #endregion
                item = 10;
                // On the server, an inactive title skips the duplicate-name check.
                if (system == EnSystem.Server && !Status)
                    return ret;
                // Looks the title up by name; a match counts as a duplicate only when it belongs
                // to a different Guid, so saving an existing title under its own name passes.
                var lServerEntity = await GetAsync(ContextGuid, Name, token);
                item = 11;

                if (lServerEntity != null && lServerEntity.Guid != Guid)
                {
                    if (autoFixValidationCount > 0)
                    {
                        var lstName = Name;
                        item = 15;
                        Name += "_";
                        ret.AddInformation($"CusTitleBusiness=> autoFix({autoFixValidationCount})=>set {lstName}=>{Name}");
                        ret.AddInformation($"autoFix({autoFixValidationCount})=>set name=>name+'_'");
                        item = 20;
                        return ret.AddReturnedValue(await CheckValidationAsync(system, (short)(autoFixValidationCount - 1), token));
                    }
                    else
                        ret.AddError(system, $"عنوان {Name} تکراری می باشد \r\nGuid:{lServerEntity.Guid}");
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, $"Line:{item}/data:{Json.ToStringJson(this, false)}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Errors are logged here only outside the server.
                if (ret.HasError && system != EnSystem.Server)
                    Serilog.Log.Error("CusTitle Validation Has Error:" + ret.GetErrorMessage());
            }
            return ret;
        }
        /// <summary>
        /// Saves items one after another through SaveAsync, each waiting on the shared gate and
        /// using the same tranName. A failing item is recorded and the loop goes on, since
        /// SaveAsync catches its own errors. A null or empty list returns an empty result with no
        /// progress report. When percentCompleted is given, each call gets a fresh token with a
        /// one-minute timeout, and the previous token is cancelled first.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<CusTitleBusiness> lst, short autoFixValidationCount, bool send2Server, Priority priority = Priority.None, bool awit4Send = false, short tryCount = 10, string tranName = "", CancellationToken token = default, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();

            try
            {
                // Returning here inside the try still reaches the finally block, which then sends
                // one report with both counts at 0.
                if (!(lst?.Any() ?? false))
                    return ret;
                var current = 0;
                foreach (var item in lst)
                {
                    current++;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(system, autoFixValidationCount, send2Server, priority, true, awit4Send, tryCount, tranName, token));

                    if (percentCompleted != null)
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                        var invokeTkn = invokeToken.Token;
                        // lst.Count() is re-evaluated on every report. For three items the reports
                        // carry (3,1), (3,2) and (3,3) with the item's name.
                        percentCompleted(new PercenteCompletedEventArgs(lst.Count(), current, item.Name, invokeTkn));
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs after success, cancellation or an exception alike. It sends a detached
                // report whose current equals the total and whose name is empty.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                    CancellationToken invokeTkn = invokeToken.Token;
#pragma warning disable CS4014
                    Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)));
#pragma warning restore CS4014
                }
            }
            return ret;
        }       
        /// <summary>
        /// Sorted by Name. A null repository result stays null instead of becoming an empty list.
        /// </summary>
        public static async Task<IEnumerable<CusTitleBusiness>> GetAllAsync(string contextGuid,bool? status = true, CancellationToken token = default, string tranName = "")
            => (await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle.GetAllAsync(status, token, tranName))?.OrderBy(p => p.Name)?.ToList();
        public static Task<CusTitleBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle.GetAsync(guid, token, tranName);
        public static Task<int> DbCountAsync(string contextGuid, bool? status = null, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle.DbCountAsync(status, token, tranName);
        /// <summary>
        /// An empty Guid returns null without touching the repository.
        /// </summary>
        public static CusTitleBusiness Get(string contextGuid,Guid guid, CancellationToken token = default, string tranName = "")
            => guid == Guid.Empty ? null : ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle.Get(guid, token, tranName);
        /// <summary>
        /// The name passes through FixString before the lookup; CheckValidationAsync uses this
        /// overload for its duplicate check.
        /// </summary>
        public static Task<CusTitleBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
             => ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle.GetAsync(name.FixString(), token, tranName);
        #endregion
        #region Syncer
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerTitle;
        /// <summary>
        /// Stores a server SaveResponse through the repository. As in SaveAsync, an empty tranName
        /// makes this call open and settle its own transaction. Returns null on a disposed
        /// instance.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            if (IsDisposed)
                return null;

            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerTitle.SetSaveResult(item, token,tryCount,tranName));
            }
            catch (OperationCanceledException opex)
            {
                ret.AddReturnedValue(opex);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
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
        /// Ignores the instance's own state and forwards to the static ResendNotSentsAsync.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }
        /// <summary>
        /// An empty Guid yields a completed task holding null.
        /// </summary>
        public static Task<CusTitleBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid,CancellationToken token = default, string tranName = "")
             => guid == Guid.Empty ? Task.FromResult((CusTitleBusiness)null) : ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle.GetFromDatabaseAsync(guid, token, tranName);
        /// <summary>
        /// Reads the Guids of titles not yet sent, reloads each one from the database and sends
        /// those still pending. No more than maxParalelTask sends are kept in flight. Progress and
        /// the final result go to the context's CustomerTitle invoker when it exists. A null cache
        /// buffer token is reported as the cache not being online.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 20)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            int item = 0;
            var ret = new ReturnedSaveFuncInfo();
            var invoker = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.CustomerTitle;
            try
            {
                if (invoker != null)
                {
                    invoker.ShortMessage = "در حال ارسال عناوین اشخاص";
                    invoker.Status = SyncStatus.InProgress;
                    // The invoker holds a reference to the same ret that is filled below, and the
                    // finally block assigns it again.
                    invoker.FinalStatus = ret;
                    invoker.Group = SyncPart.Tafsilis;
                }
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    return ret.AddError(EnSystem.Client, "کش آنلاین نیست");
                item = 5;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle == null)
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.ICustomerTitle is null");
                // A null result from the repository becomes an empty list, so the count and the
                // early return below still work.
                var lst = await (ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle as ISyncRepository<CusTitleBusiness>).GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                if (invoker != null)
                    invoker.TotalCount = (int)(lst?.Count ?? 0);
                item = 61;
                // Nothing pending returns an informational, error-free result, and the finally
                // block then marks the invoker successful.
                if (!(lst?.Any() ?? false))
                    return ret.AddInformation($"عناوین اشخاص سینک هستند. تعداد عنوان سینک شده:{(lst?.Count ?? 0)}");
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                item = 62;
                var lstTasks = new List<Task<ReturnedSaveFuncInfo>>();
                item = 63;
                var current = 0;
                item = 64;
                decimal lstCount = (decimal)(lst?.Count ?? 0);
                item = 65;
                if (lst != null && lst.Any())
                    foreach (var guid in lst)
                    {
                        item = 68;
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        item = 69;
                        current++;
                        item = 71;
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        item = 72;
                        // The title is reloaded rather than taken from the cache, so its stored
                        // ServerStatus decides whether it is still pending.
                        var obj = await GetFromDatabaseAsync(contextGuid,guid,token,tranName);
                        item = 73;
                        if (invoker != null)
                        {
                            invoker.ShortMessage = "عنوان جاری:" + obj?.Name;
                            invoker.Count = current;
                        }
                        if (obj == null)
                            continue;
                       
                        // Titles whose stored status is Received or NotSaved are skipped with an
                        // informational note and are not sent again.
                        if (obj.ServerStatus == ServerStatusForClient.Received || obj.ServerStatus == ServerStatusForClient.NotSaved)
                        {
                            item = 76;
                            ret.AddInformation("current status on database is delivered!\r\nEntityType: CusTitle \r\n"
                           + $"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n"
                                + "EntityName:" + obj?.Name);
                            item = 77;
                            continue;
                        }
                        {
                            item = 78;
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();
                            item = 79;
                            // Each send runs on the thread pool; the shared token also stops tasks
                            // that have not started yet.
                            lstTasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Client, Priority.None), token));
                        }

                        item = 80;
                        // After each add, one finished send is collected once the list reaches the
                        // limit. With 20 the list grows to 20, shrinks to 19, and never holds more
                        // than 20. With a limit of 1 or less, every send is awaited before the
                        // next one starts.
                        if (lstTasks.Count >= maxParalelTask)
                        {
                            item = 81;
                            Task<ReturnedSaveFuncInfo> fid = await Task.WhenAny(lstTasks);
                            item = 82;
                            ret.AddReturnedValue(await fid);
                            item = 83;
                            lstTasks.Remove(fid);
                            item = 84;
                            fid = null;
                        }
                        item = 85;
                    }
                item = 86;
                // Collects the results of the sends still in flight after the loop.
                ret.AddReturnedValue(await Task.WhenAll(lstTasks));
                lstTasks = null;
            }
            catch (OperationCanceledException opex)
            {
                ret.AddReturnedValue(opex);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, $"Line:{item}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The invoker's final status follows ret.HasError, so a single failed send or an
                // early cancellation marks the whole pass failed.
                if (invoker != null)
                    if (ret.HasError)
                    {
                        invoker.ShortMessage = "با شکست مواجه شد";
                        invoker.Status = SyncStatus.Failed;
                    }
                    else
                    {
                        invoker.ShortMessage = "با موفقیت انجام شد.";
                        invoker.Status = SyncStatus.Success;
                    }
                if (invoker != null)
                    invoker.FinalStatus = ret;
            }
            return ret;
        }
        #endregion
        #region Send Async
        /// <summary>
        /// In Client=>send data to sarver(send function)
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.None)
        {
            // Returns null on a disposed instance. Calls for one instance are serialised by
            // _sendToServerSemaphore. A server reply with no error and a value is written back
            // through SetSaveResultAsync in its own transaction.
            ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (IsDisposed)
                    return null;

                // Cancelling the previous source signals an older call still waiting in GaurdAsync
                // for this instance, and the newest call takes its place.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                CancellationToken sendTkn = _sendToken.Token;
                using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "CusTitelBusiness/Send2ServerAsync", 60000, token, sendTkn);

                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                var lst = new List<WebCusTitle>();
                // A single-item list is mapped and wrapped by WebCusTitle.GenerateSaveRequest.
                lst.Add(await CusTitleMapper.Instance.MapAsync(ContextGuid, this, new WebCusTitle(), "", token));
                var paks = WebCusTitle.GenerateSaveRequest(lst);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // The waiter is keyed by this title's Guid and is created before the packets are
                // queued on the next line. Queuing is not awaited, so the response wait starts at
                // once.
                using (CusTitleWaiter waiter = new CusTitleWaiter(WebContextHolder.GetWebContextHolder(ContextGuid),Guid, dis.Token))
                {
                    //---Send
                    _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);

                    //---wait for server response for 5 minute
                    var res = await waiter.WaitForSaveResponse("CusTitleBusinessWaiter");
                    // The SetSaveResultAsync step below only runs if nothing recorded so far in
                    // ret, including the waiter's result, is an error.
                    ret.AddReturnedValue(res);
                    if (!ret.HasError)
                        if (res?.value != null)
                            ret.AddReturnedValue(await SetSaveResultAsync(res.value, token));
                }
            }
            catch (OperationCanceledException opex)
            {
                ret.AddReturnedValue(opex);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
     
        #endregion
    }
}
