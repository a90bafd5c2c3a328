/*
 * Keeps one customer role (name, WordPress name, price type, status, metadata) and moves it
 * between a context's cache repository, a database transaction and the server. The static lookups
 * and SaveAsync all reach the repository through
 * ClsCache.GetCache(ContextGuid).CacheRepository.CustomerRole. SaveAsync wraps the repository save
 * in a transaction that it opens and closes itself when no tranName is given, then may call
 * Send2ServerAsync. Send2ServerAsync maps the role to a WebCustomerRole, queues the packet and
 * waits for the reply, which it hands to SetSaveResultAsync to record. ResendNotSentsAsync reloads
 * each not-sent role from the database and sends them with bounded parallelism, and FixDataAsync
 * creates a role for each listed price type that has none.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.MetaData.Customer;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting.Hesab;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.WordPress;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Customers
{
    public class CustomerRoleBusiness : BaseBusiness<CustomerRoleBusiness>, ICustomerRole, ISyncFromClient2Server<CustomerRoleBusiness>
    {
        #region Property
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public string WordPressName { get; set; }
        public string Description { get; set; }
        public EnPriceType PriceType { get; set; }
        /// <summary>
        /// Read-only text for the grid or UI, computed on each read from PriceType, so it never
        /// goes stale after PriceType changes.
        /// </summary>
        public string PriceTypeForDisplay
        {
            get
            {
                return PriceType.GetDisplay();
            }
        }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Dictionary<string, string> MetaData { get; set; }
        /// <summary>
        /// Every cache, repository and database lookup in this class goes through this value, so an
        /// instance must have it set before any save or send.
        /// </summary>
        public override string ContextGuid { get; set; }

        #region ISyncFromClient2Server
        /// <summary>
        /// These delivery fields are written back through SetSaveResultAsync from the server reply;
        /// ResendNotSentsAsync reads ServerStatus to skip roles that were already delivered.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; } = ServerStatusForClient.Default;
        public DateTime? DeliveryDate { get; set; } = null;
        public int DeliveryId { get; set; } = 0;
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion
        #endregion
        /// <summary>
        /// Resolved on each access, so it follows whatever database manager the context's cache
        /// holds at that moment.
        /// </summary>
        public override IDatabaseManager DatabaseManager { get => ClsCache.GetCache(ContextGuid).AccDatabaseManager; }

        #region Constructor
        public CustomerRoleBusiness(string contextGuid) => this.ContextGuid = contextGuid;
        #endregion
        #region Semaphore
        /// <summary>
        /// Per-instance lock with its own token source, so two sends of the same role run one after
        /// another while sends of different roles do not block each other.
        /// </summary>
        SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// The static semaphores are shared by every CustomerRoleBusiness instance: database saves
        /// are serialized across all roles, and only one resend pass runs at a time.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Starts with one free slot and allows up to ten, so callers of SetSaveResultAsync go one
        /// at a time unless the count is raised by releases elsewhere.
        /// </summary>
        static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);
        static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        #endregion
        #region Pointer
        public static async Task<CustomerRoleBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole.GetAsync(guid, token, tranName);
        }

        public static async Task<CustomerRoleBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole.GetAsync(name, token, tranName);
        }

        public static async Task<CustomerRoleBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // An empty Guid returns null without a repository call, which ResendNotSentsAsync
            // treats as nothing to send.
            if (guid != Guid.Empty)
                return await ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole.GetFromDatabaseAsync(guid, token, tranName);
            else
                return null;
        }

        /// <summary>
        /// The status filter is passed to the repository unchanged; the default of true is the only
        /// filtering this method does itself.
        /// </summary>
        public static async Task<IEnumerable<CustomerRoleBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole.GetAllAsync(status, token, tranName);
        }
        #endregion
        #region Save
        /// <summary>
        /// نرخ جدید حساب مدیریت میکند ثبت آیتم
        /// </summary>
        /// <param name="token">توکن</param>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system,
                                                           CancellationToken token,
                                                           bool send2Server,
                                                           bool await4Send = false,
                                                           Priority priority = Priority.Normal,
                                                           bool awaitOnSemaphore = true,
                                                           string tranName = "",
                                                           bool awaitOnSend = false)
        {
            // With no tranName the method owns the transaction: it creates a fresh name here and
            // ends the transaction in finally. With a caller's tranName it only joins it and
            // leaves commit or rollback to the caller.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // The send is dropped up front when the context buffer is disabled, so finally
                // never starts one in that case.
                send2Server = send2Server && ClsCache.GetCache(ContextGuid).BufferEnable;
                // The shared database semaphore is taken for the whole begin-transaction and save,
                // and disposing dis releases it even on the early returns inside.
                using (SemaphoreUtil dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, token: token, func: $"{nameof(CustomerRoleBusiness)}/SaveAsync"))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // The flag is set even if BeginTransactionAsync reported an error, so finally
                    // still calls TransactionDestiny with HasError true and the transaction is
                    // rolled back.
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    transactionHasBeenCreated = true;
                    if (ret.HasError)
                        return ret;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CustomerRole.SaveAsync(this, token: token, tranName: tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs only when this call opened the transaction and got past the cancellation
                // check. TransactionDestiny gets ret.HasError, so the transaction is committed on
                // success and rolled back otherwise.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                // The send starts only after the transaction has been closed and only when nothing
                // failed. With await4Send false it runs on the thread pool without being awaited,
                // so its result never reaches ret.
                if (!ret.HasError && send2Server)
                {
                    if (await4Send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        Task.Run(() => Send2ServerAsync(token, system, priority));
                }
            }
            return ret;
        }

        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<CustomerRoleBusiness> lst, bool send2Server, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            CancellationTokenSource invokeToken = new CancellationTokenSource();
            try
            {
                // A null or empty list returns at once, but finally still reports one final
                // progress event with a total of 0 and a current of 0.
                if (!(lst?.Any() ?? false))
                    return ret;
                int current = 0;
                foreach (var item in lst)
                {
                    current++;
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // No tranName is passed, so each item opens and commits its own transaction. A
                    // failing item adds its error to ret and the loop moves on to the next item.
                    ret.AddReturnedValue(await item.SaveAsync(system, token, send2Server));
                    if (percentCompleted != null)
                    {
                        // Each progress event gets a fresh token that expires after 60 seconds,
                        // and the previous event's token is cancelled. With 4 items the callback
                        // sees (4,1), (4,2), (4,3) and (4,4), each with the item's name.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;
                        percentCompleted(new PercenteCompletedEventArgs(lst.Count(), current, item.Name, invokeTkn));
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
                // The closing event always reports current equal to total with an empty name. It
                // is queued on the thread pool and not awaited, so it may arrive after this method
                // has returned.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    _ = Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)));
                }
            }
            return ret;
        }

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.CustomerRole;
        }
        #endregion
        #region Sync
        /// <summary>
        /// Records the server's reply for this role through the repository's SetSaveResult, with
        /// tryCount passed through. Like SaveAsync, it owns the transaction only when tranName is
        /// empty.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, Int16 tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool semaphoreHasBeenTaken = false;
            try
            {
                // Taken without the token, so cancellation cannot interrupt this wait; the flag
                // makes sure finally releases only a slot that was actually acquired.
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CustomerRole.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException canEx)
            {
                ret.AddReturnedValue(canEx);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Commits or rolls back on ret.HasError. A caught OperationCanceledException is
                // added to ret as well, so cancellation also leads to a rollback.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }
            return ret;
        }

        /// <summary>
        /// این متد زمانی استفاده می شود که تمام تنظیمات لازم انجام شده باشد لازم نیست موردی بررسی شود و فقط ارسال هم به سرور انجام میشود
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxparalelTask = 20)
        {
            // Instance shortcut that ignores this object's own data and resends every pending role
            // of the given context for the Accounting system.
            return ResendNotSentsAsync(contextGuid, EnSystem.Accounting, token, tranName, maxparalelTask);
        }

        /// <summary>
        /// این متد زمانی استفاده می شود که تمام تنظیمات لازم انجام شده باشد لازم نیست موردی بررسی شود و فقط ارسال هم به سرور انجام میشود
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(
            string contextGuid,
            EnSystem system,
            CancellationToken token = default,
            string tranName = "",
            short maxParalelTask = 10)
        {
            using JaegerMonitor jaegerMonitor = new JaegerMonitor(millisecondTimeOut: 60000);
            var ret = new ReturnedSaveFuncInfo();
            bool semaphoreHasBeenTaken = false;
            try
            {
                // Only one resend pass runs at a time across all instances. A cancelled token
                // throws here before the flag is set, so finally does not release a semaphore it
                // never took.
                await _resendToServerSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                ClsCache cache = ClsCache.GetCache(contextGuid);
                // A cache without a buffer cancellation token is treated as offline, and the pass
                // stops with an error before any database read.
                if (cache == null || cache.BufferCancellationToken == null)
                {
                    return ret.AddError("کش آنلاین نیست!!");
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole == null)
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole is null");
                // A null result from the repository is replaced with an empty list, so the empty
                // check below ends the pass with no error.
                var lst = await ClsCache.GetCache(contextGuid).CacheRepository.CustomerRole.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (lst == null || !lst.Any())
                    return ret;

                var futures = new List<Task<ReturnedSaveFuncInfo>>()
;
                if (lst?.Any() ?? false)
                    foreach (var itemGuid in lst)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        var obj = await GetFromDatabaseAsync(contextGuid, itemGuid, token, tranName);
                        if (obj != null)
                        {
                            // The database copy may already be marked delivered or edited by the
                            // time it is reloaded. Such rows are reported as information and are
                            // not sent again.
                            if (obj.ServerStatus == ServerStatusForClient.SavedAndMessageDelevered || obj.ServerStatus == ServerStatusForClient.SavedAndMessageEdited)
                            {
                                ret.AddInformation($"current status on database is delivered!\r\n" +
                                    $"EntityType: CustomerRole \r\n" +
                                    $"EntityGuid:{obj?.Guid ?? Guid.Empty} \r\n" +
                                    $"EntityName: {obj?.Name}");
                                continue;
                            }
                            // Each send runs on the thread pool using the copy freshly read from
                            // the database, not a cached instance.
                            futures.Add(Task.Run(() => obj.Send2ServerAsync(token, system), token));
                            // Keeps at most maxParalelTask sends in flight. With the default of 10
                            // and 25 pending roles, the 10th start waits for one send to finish,
                            // leaving 9 in flight, and every later start does the same; the last 9
                            // are drained by the loop below.
                            if (futures.Count >= maxParalelTask)
                            {
                                var waitit = await Task.WhenAny(futures);
                                var waited = waitit;
                                ret.AddReturnedValue(await waited);
                                futures.Remove(waited);
                            }
                        }
                    }

                // Waits for the remaining sends one by one so that each result, including each
                // error, is added to ret.
                while (futures?.Any() ?? false)
                {
                    var waitit = await Task.WhenAny(futures);
                    var waited = waitit;
                    ret.AddReturnedValue(await waited);
                    futures.Remove(waited);
                }
                ret.AddReturnedValue(await Task.WhenAll(futures));
            }
            catch (OperationCanceledException canEx)
            {
                ret.AddReturnedValue(canEx);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _resendToServerSemaphore.Release();
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new JaegerMonitor(millisecondTimeOut: 60000);
            try
            {
                // With the buffer disabled this returns an empty, successful result, so callers
                // see no error and nothing is sent.
                if (ClsCache.GetCache(ContextGuid).BufferEnable == false)
                    return ret;
                // A new send on the same instance cancels the token of the previous send, so an
                // older send that is still waiting for the lock or for the reply gives up in favor
                // of the newer one.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();

                var sendTkn = _sendToken.Token;
                // The lock is held until the server replies or the wait is cancelled, either by
                // the caller's token or by a newer send on this instance.
                using (SemaphoreUtil dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, token: new[] { token, sendTkn }, func: $"{nameof(CustomerRoleBusiness)}/{nameof(Send2ServerAsync)}"))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    System.Collections.Generic.List<WebCustomerRole> lstWebModels = new List<WebCustomerRole>();
                    // The role is mapped to its web model and wrapped as a one-item list, because
                    // GenerateSaveRequest builds packets from a list.
                    lstWebModels.Add(await global::EntityCache.Mapping.BusinessMappers.Customer.CustomerRoleMapper.Instance.MapAsync(ContextGuid, this, new WebCustomerRole(), token: token));
                    var paks = WebCustomerRole.GenerateSaveRequest(lstWebModels);
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // The waiter for this role's Guid is created before the packet is queued. The
                    // send itself runs on the thread pool and is not awaited, so the outcome comes
                    // from the waiter's result.
                    using (var waiter = new CustomerRoleWaiter(WebContextHolder.GetWebContextHolder(this.ContextGuid), this.Guid, dis.Token))
                    {
                        _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                        var t = await waiter.WaitForSaveResponse(nameof(CustomerRoleWaiter));
                        ret.AddReturnedValue(t);
                        if (!ret.HasError)
                        {
                            // The save result is recorded only when the reply reported no error
                            // and carries a value; otherwise ret holds the waiter's result as it
                            // is.
                            if (t?.value != null)
                            {
                                ret.AddReturnedValue(await SetSaveResultAsync(t.value, token));
                            }
                        }
                        return ret;
                    }
                }
            }
            catch (OperationCanceledException canEx)
            {
                ret.AddReturnedValue(canEx);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion
        #region FixData
        /// <summary>
        /// Makes sure each price type in the list has a role whose name is that price type's
        /// display text, and creates one where the lookup finds none.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, List<EnPriceType> list, EnSystem system, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (!(list?.Any() ?? false))
                    return res;

                foreach (var item in list)
                {
                    // Existing roles are matched by name, so a role already stored under this
                    // display text is left as it is, whatever its PriceType.
                    var existItem = await GetAsync(contextGuid, item.GetDisplay(), token);
                    if (existItem == null)
                    {
                        existItem = new CustomerRoleBusiness(contextGuid)
                        {
                            ChangeStatus = EntityChangeSt.LightSave,
                            ContextGuid = contextGuid,
                            Description = "",
                            Guid = System.Guid.NewGuid(),
                            MetaData = null,
                            Modified = DateTime.Now,
                            Name = item.GetDisplay(),
                            PriceType = item,
                            ServerStatus = ServerStatusForClient.Default,
                            Status = true,
                            WordPressName = item.GetDisplay()
                        };
                        // The new role is only stored locally here; send2Server is false, so
                        // nothing goes to the server as part of this step.
                        res.AddReturnedValue(await existItem.SaveAsync(system, token, send2Server: false));
                        if (!res.HasError)
                        {
                            // Runs only while res has no error so far, and passes the new role's
                            // Guid to CusBusiness.UpdateRoleGuidAsync together with the price
                            // type. Once an earlier item has failed, later new roles are still
                            // saved but this update is skipped.
                            res.AddReturnedValue(await CusBusiness.UpdateRoleGuidAsync(contextGuid, item, existItem.Guid, token: token));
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
        #endregion
    }
}
