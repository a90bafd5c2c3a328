/*
 * Holds a customer title (Guid, name, active flag, delivery fields) that checks itself, stores
 * itself through the context's cache repository inside a database transaction, and sends itself to
 * a server. SaveAsync lets one save run at a time across all instances through a static semaphore
 * and runs CheckValidationAsync before the repository save. When the caller gives no transaction
 * name, it opens a transaction, settles it through ClsCache.TransactionDestiny and may then call
 * Send2ServerAsync. Send2ServerAsync maps the title to a WebCusTitle packet, sends it through the
 * cache, waits for the save response and stores that response through SetSaveResultAsync.
 * ResendNotSentsAsync walks the ids the repository reports as not sent and sends them with a
 * bounded number of concurrent tasks, writing progress into the context's sync model.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using EntityCache.Core;
using PacketParser;
using PacketParser.Entities;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using EntityCache.Business.Core;
using System.Linq;
using PacketParser.Entities.Interfaces;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;

namespace EntityCache.Business
{
    public class CusTitleBusiness : BaseBusiness<CusTitleBusiness>, ICusTitle, ISyncFromClient2Server<CusTitleBusiness>, IEditableDelivery, IHasGuid
    {
        #region properties
        /// <summary>
        /// Static, so saves are serialized across every CusTitleBusiness instance in the process,
        /// whatever their context.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance: sends of the same object wait for each other, while different objects can
        /// send in parallel, as ResendNotSentsAsync does.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced by each Send2ServerAsync call; the previous source is cancelled first, and its
        /// token was the one handed to that earlier call's guard.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Looked up from the context cache on every access rather than stored, so ContextGuid must
        /// be set before any database work.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        public override string ContextGuid { get; set; }
        public static Guid Default => Guid.Parse("6db9aa94-1a33-4a0a-dfd8-8f30a23fb3ff");

        #endregion

        #region ctor
        /// <summary>
        /// Only the context is set here; Status starts as true and Modified as the construction
        /// time through their initializers.
        /// </summary>
        public CusTitleBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region Save
        /// <summary>
        /// With the default empty tranName, a new GUID names a transaction that is opened and
        /// settled inside this method. With a caller's tranName, the caller owns commit or rollback
        /// and nothing is sent. Returns null on a disposed object.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, short autoFixValidationCount, bool sendToServer, Priority priority = Priority.Low, bool awaitOnSemaphore = true, bool await4Send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            if (IsDisposed) return null;
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard takes the static semaphore with a 60 000 ms timeout. Because it is
                // declared inside the try block, it is released when the try ends, before the
                // finally settles the transaction or starts a send.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "CusTitleBusiness/SaveAsync", 60_000, token);
                // A send needs both the caller's request and the cache's BufferEnable flag.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled(nameof(CusTitleBusiness));
                if (autoTran)
                    ret.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Set even when no transaction was opened here; the finally also checks autoTran,
                // so only a transaction begun by this call is settled there.
                transactionHasBeenCreated = true;

                // Validation may change Name by appending '-' or '_', so the stored name can
                // differ from the one the caller set.
                ret.AddReturnedValue(await CheckValidationAsync(system, autoFixValidationCount));
                // Validation errors stop the try here; the catch records them, the repository save
                // is skipped, and HasError is passed to TransactionDestiny.
                ret.throwExceptionIfError();
                //------------------------------
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.Accounting)
                {
                    ServerStatus = ServerStatusForClient.Pending;//چون قبل از ثبت کردمش و بعد به سرور می فرستم باید پندینگ باشه
                }

                // For the Accounting source the row is stored as Pending, so the resend pass can
                // later find it as not yet delivered.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerTitle.SaveAsync(this, tryCount, token, tranName));
            }
            catch (OperationCanceledException exp)
            {
                // Cancellation is recorded without logging; any other exception is logged first.
                ret.AddReturnedValue(exp);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                // Sending runs in finally, after the transaction is settled, so the server only
                // ever receives a title whose save was committed. A failed validation or save sets
                // HasError, and then nothing is sent. Under a caller-supplied tranName nothing is
                // sent here; the title stays for the resend pass.
                if (!ret.HasError && sendToServer && autoTran)
                {
                    // With await4Send, the caller waits for the server round trip and its result
                    // is merged into ret. Otherwise the send runs in the background and its result
                    // is dropped.
                    if (await4Send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        _ = Task.Run(() => Send2ServerAsync(token, system, priority));
                }
            }

            return ret;
        }
        /// <summary>
        /// Each auto-fix lowers the counter and validates again by recursion. Example: a duplicate
        /// name "A" with count 2 becomes "A_"; if that is also taken it becomes "A__" with count 0,
        /// and a further clash adds an error. An empty name with count 1 becomes "-" and is then
        /// checked for duplicates with count 0.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(
            EnSystem system,
            short autoFixValidationCount, CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor(nameof(CheckValidationAsync));
            var ret = new ReturnedSaveFuncInfo();
            var line = 0;
            if (IsDisposed) return null;
            try
            {
                if (string.IsNullOrEmpty(Name))
                {
                    if (autoFixValidationCount > 0)
                    {
                        line = 1;
                        Name = Name + "-";
                        ret.AddInformation($"autoFix({autoFixValidationCount})=>set name=>name+'-'");
                        line = 5;
                        return ret.AddReturnedValue(await CheckValidationAsync(system, --autoFixValidationCount, token));
                    }
                    ret.AddError(system, "وارد کردن عنوان الزامی است");

                }
                line = 10;
                // For a client-side check, an inactive title skips the duplicate search; an
                // empty-name error added above is still returned.
                if (system == EnSystem.Client && !Status)
                    return ret;

                // Name is looked up after FixString. A match with another Guid is a duplicate; a
                // match with this title's own Guid is the same record and passes.
                var item = await GetAsync(ContextGuid, Name, token);
                line = 11;
                if (item != null && item.Guid != Guid)
                {
                    if (autoFixValidationCount > 0)
                    {
                        var lastTitle = Name;
                        line = 15;
                        Name = Name + "_";
                        ret.AddInformation($"CusTitleBusiness=> autoFix({autoFixValidationCount})=>set {lastTitle}=>{Name}");
                        ret.AddInformation($"autoFix({autoFixValidationCount})=>set name=>name+'_'");
                        line = 20;
                        return ret.AddReturnedValue(await CheckValidationAsync(system, --autoFixValidationCount, token));
                    }
                    ret.AddError(system, $"عنوان {Name} تکراری می باشد \r\nGuid:{item.Guid}");
                }

            }
            catch (Exception exp)
            {
                // line holds the last checkpoint reached before the failure, and the title is
                // serialized into the log.
                Log.Error(exp, $"Line:{line}/data:{Json.ToStringJson(this)}");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                // Errors found on the client system are returned but not logged here.
                if (ret.HasError && system != EnSystem.Client)
                    Log.Error("CusTitle Validation Has Error:" + ret.GetErrorMessage());
            }

            return ret;
        }

        /// <summary>
        /// Items are saved one after another, each waiting on the static semaphore. A shared
        /// tranName puts every item in that transaction and suppresses sending. A failing item is
        /// merged into ret and the loop goes on. Example with 3 items: reports (3,1), (3,2), (3,3),
        /// then a final (3,3,"") in the background.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<CusTitleBusiness> lst, short autoFixValidationCount, bool send2Server, Priority priority = Priority.High, bool awit4Send = false, short tryCount = 10, string tranName = "", CancellationToken token = default, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            CancellationTokenSource invokeToken = new CancellationTokenSource();
            try
            {
                // An empty or null list returns at once, but the finally still fires a final
                // progress report of 0 of 0.
                if (lst?.Any() != true) return ret;
                var current = 0;
                foreach (var item in lst)
                {
                    current++;
                    // Cancellation is checked only between items, never during a running save.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled(nameof(CusTitleBusiness));
                    ret.AddReturnedValue(await item.SaveAsync(system, autoFixValidationCount, send2Server, priority, true, awit4Send, tryCount, tranName, token));
                    if (percentCompleted != null)
                    {
                        // Each report gets a fresh token that cancels itself after 60 000 ms, and
                        // the previous report's token is cancelled, so only the newest report's
                        // token stays live.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;
                        percentCompleted?.Invoke(new PercenteCompletedEventArgs(lst.Count(), current, item.Name, invokeTkn));
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;

                    // The closing report has current equal to total and an empty name, and runs on
                    // the thread pool so the caller does not wait for the handler.
                    _ = Task.Run(() => percentCompleted?.Invoke(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)));
                }
            }

            return ret;
        }
        #endregion

        #region properties


        public Guid Guid { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// DefaultValue is only metadata; the initializer is what makes a new title active.
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;
        public DateTime Modified { get; set; } = DateTime.Now;
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        #region getter
        /// <summary>
        /// Results are sorted by Name in memory; a null result from the repository stays null.
        /// </summary>
        public static async Task<IEnumerable<CusTitleBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return (await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle.GetAllAsync(status, token, tranName))
                ?.OrderBy(p => p.Name).ToList();
        }

        public static Task<CusTitleBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle.GetAsync(guid, token, tranName);
        }
        public static Task<int> DbCountAsync(string contextGuid, bool? status = default, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle.DbCountAsync(status, token, tranName);
        }
        /// <summary>
        /// Guid.Empty returns null without touching the repository, unlike the async Guid overload.
        /// </summary>
        public static CusTitleBusiness Get(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid == Guid.Empty) return null;
            return ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle.Get(guid, token, tranName);
        }

        public static Task<CusTitleBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle.GetAsync(name.FixString(), token, tranName);
        }

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerTitle;
        }
        #endregion

        #region PacketHandler

        /// <summary>
        /// Stores a server save response. It opens and settles its own transaction when no tranName
        /// is given, and does not take the database semaphore.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            if (IsDisposed) return null;
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(
                                await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerTitle.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException exp)
            {
                ret.AddReturnedValue(exp);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion

        #region ResendNotSents
        /// <summary>
        /// Instance wrapper over the static method; it uses the passed context, not this object's
        /// fields.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 20)
        {
            using var monitor = new JaegerMonitor(nameof(ResendNotSentsAsync));
            var line = 0;
            var ret = new ReturnedSaveFuncInfo();
            // The progress model may be absent, so every update to it is null-guarded.
            var send2ServerModel = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.CustomerTitle;
            if (send2ServerModel != null)
            {
                send2ServerModel.ShortMessage = "در حال ارسال عناوین اشخاص";
                send2ServerModel.Status = SyncStatus.Syncing;
                // FinalStatus points at the live result during the run and is assigned again in
                // the finally.
                send2ServerModel.FinalStatus = ret;
                send2ServerModel.Group = SyncPart.Customer;
            }
            try
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled(nameof(ResendNotSentsAsync));
                // A default buffer token means the cache is not online, so nothing is attempted.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == default)
                    return ret.AddError(EnSystem.Server, "کش آنلاین نیست");
                line = 5;

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled(nameof(ResendNotSentsAsync));
                if (ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle == null)
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.ICustomerTitle is null");
                // The repository returns the ids of unsent titles; a null result is replaced by an
                // empty list.
                var all = await ClsCache.GetCache(contextGuid).CacheRepository
                    .ICustomerTitle.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();

                if (send2ServerModel != null)
                    send2ServerModel.TotalCount = all?.Count ?? 0;
                line = 61;

                // With nothing to send, only information is added, and the finally marks the sync
                // as a success.
                if (all?.Any() != true)
                    return ret.AddInformation($"عناوین اشخاص سینک هستند. تعداد عنوان سینک شده:{all?.Count ?? 0}");
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled(nameof(ResendNotSentsAsync));
                line = 62;
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                line = 63;
                var index = 0;
                line = 64;

                line = 65;
                if (all?.Any() == true)
                    foreach (var item in all)
                    {
                        line = 68;

                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled(nameof(ResendNotSentsAsync));
                        line = 69;

                        index++;

                        line = 71;
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled(nameof(ResendNotSentsAsync));
                        line = 72;

                        // Each title is reloaded from the database so its stored ServerStatus is
                        // used. A missing row is skipped, but the progress count still advances.
                        var obj = await GetFromDatabaseAsync(contextGuid, item, token, tranName);
                        line = 73;
                        if (send2ServerModel != null)
                        {
                            send2ServerModel.ShortMessage = "عنوان جاری:" + obj?.Name;
                            send2ServerModel.Count = index;
                        }
                        if (obj == null)
                            continue;

                        // Titles already Delivered or Canceled are skipped with an information
                        // note rather than resent.
                        if (obj.ServerStatus == ServerStatusForClient.Delivered || obj.ServerStatus == ServerStatusForClient.Canceled)
                        {
                            line = 76;
                            ret.AddInformation(
                                $"current status on database is delivered!\r\nEntityType: CusTitle \r\n" +
                                $"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n" +
                                $"EntityName:{obj?.Name}"
                                );
                            line = 77;
                            continue;
                        }
                        line = 78;
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled(nameof(ResendNotSentsAsync));
                        line = 79;
                        // Each send runs on the thread pool with the Server system and High
                        // priority. With maxParalelTask 20, once 20 are pending the loop waits for
                        // one, merges its result, drops it and continues. A value of 1 or less
                        // makes the sends effectively one at a time.
                        tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Server), token));
                        line = 80;
                        if (tasks.Count >= maxParalelTask)
                        {
                            line = 81;
                            var completed = await Task.WhenAny(tasks);
                            line = 82;
                            ret.AddReturnedValue(await completed);
                            line = 83;
                            tasks.Remove(completed);
                            line = 84;
                            completed = null;
                        }
                        line = 85;
                    }

                line = 86;
                // Sends still pending after the loop are awaited together and all their results
                // are merged.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (OperationCanceledException exp)
            {
                ret.AddReturnedValue(exp);
            }
            catch (Exception exp)
            {
                Log.Error(exp, $"Line:{line}");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                if (send2ServerModel != null)
                {

                    // Any single failed send or error marks the whole sync as failed.
                    if (ret.HasError)
                    {
                        send2ServerModel.ShortMessage = "با شکست مواجه شد";
                        send2ServerModel.Status = SyncStatus.Fail;
                    }
                    else
                    {
                        send2ServerModel.ShortMessage = "با موفقیت انجام شد.";
                        send2ServerModel.Status = SyncStatus.Success;
                    }

                    send2ServerModel.FinalStatus = ret;
                }
            }

            return ret;
        }
        #endregion

        #region GetFromDatabaseAsync
        /// <summary>
        /// Guid.Empty gives a completed null task without calling the repository.
        /// </summary>
        public static Task<CusTitleBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return guid == Guid.Empty ? Task.FromResult<CusTitleBusiness>(null) : ClsCache.GetCache(contextGuid).CacheRepository.ICustomerTitle.GetFromDatabaseAsync(guid, token, tranName);
        }
        #endregion

        #region Send2Server
        /// <summary>
        /// Returns null on a disposed object. The flow is: map to a one-item packet list, start the
        /// send in the background, wait up to 300 000 ms for the save response, then store a
        /// successful response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.High)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(nameof(Send2ServerAsync));
            if (IsDisposed) return null;
            try
            {
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var sendTkn = _sendToken.Token;
                // Waits on this instance's send semaphore with a 60 000 ms timeout, observing both
                // the caller's token and this call's sendTkn.
                using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "CusTitelBusiness/Send2ServerAsync", 60_000, token, sendTkn);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled(nameof(CusTitleBusiness));
                var lst = new List<WebCusTitle>();
                lst.Add(await CusTitleMapper.Instance.MapAsync(ContextGuid, this, new WebCusTitle(), "", token));
                var paks = WebCusTitle.GenerateSaveRequest(lst, 0);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled(nameof(CusTitleBusiness));
                // The waiter for this Guid exists before the packets go out, so a quick response
                // can still be caught.
                using var waiter = new CusTitleWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300_000);
                // SendData is not awaited; the outcome reaches this method only through the
                // waiter.
                _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                var res = await waiter.WaitForSaveResponse("CusTitleBusinessWaiter");
                ret.AddReturnedValue(res);
                // Only an error-free response with a value is written back through
                // SetSaveResultAsync.
                if (!ret.HasError && res?.value != null)
                    ret.AddReturnedValue(await SetSaveResultAsync(res.value, token));
            }
            catch (OperationCanceledException exp)
            {
                ret.AddReturnedValue(exp);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }

            return ret;
        }
        #endregion
    }
}
