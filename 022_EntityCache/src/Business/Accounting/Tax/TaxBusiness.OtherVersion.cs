/*
 * Holds a tax definition and its detail entries in memory, validates it and saves it through a
 * per-context repository and transaction, then optionally sends it to the server and writes the
 * server's answer back. Every repository, database manager and cache lookup goes through ClsCache
 * keyed by ContextGuid. Detail entries are owned by the tax: adding one subscribes to its
 * disposal, and disposing the tax disposes them. A static semaphore serialises local saves and
 * save-result writes across all instances, while a per-instance semaphore and token make a newer
 * send cancel an older one still waiting. ResendNotSentsAsync reloads unsent records and pushes
 * them through Send2ServerAsync with a cap on parallel sends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Filters;
using EntityCache.Mapping.BusinessMappers.Accounting.Tax;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tax;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;

namespace EntityCache.Business.Accounting.Tax
{
    /// <summary>
    /// Tax entity that also acts as its own business layer. Change events are raised on the
    /// context's shared instance returned by EventManager, not on the instance that changed.
    /// </summary>
    public class TaxBusiness : BaseBusiness<TaxBusiness>, ITax, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, ISyncFromClient2Server<TaxBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// Backing list for DetailList. It is created lazily and may hold null or disposed entries
        /// until the getter prunes them.
        /// </summary>
        private List<TaxDetailBusiness> _detailList;


        /// <summary>
        /// Set on the first Dispose call so later calls return at once.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Raised with the Guid of the detail that was added or removed.
        /// </summary>
        public event Func<object, Guid, Task> OnItemsChanged;

        /// <summary>
        /// Raised after a detail's disposal has been handled.
        /// </summary>
        public event Func<object, EventArgs, Task> OnItemDisposed;

        #region Properties

        public Guid Guid { get; set; }

        public string Name { get; set; }
        public string Slug { get; set; }

        public bool Status { get; set; }


        public DateTime Modified { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Key for every ClsCache lookup in this class, so it must be set before any repository,
        /// database or event member is used.
        /// </summary>
        public override string ContextGuid { get; set; }

        public short NextOrdinal
        {
            get
            {
                // One more than the highest detail ordinal, or 1 when there are no details. For
                // example, ordinals 1 and 3 give 4. The empty case never reaches Max.
                return (DetailList?.Any() ?? false) ? (short)((DetailList?.Max(p => p.Ordinal) ?? -1) + 1) : (short)1;
            }
        }


        public IReadOnlyCollection<TaxDetailBusiness> DetailList
        {
            get
            {
                // Created on first read so callers never receive null.
                if (_detailList == null)
                {
                    _detailList = new List<TaxDetailBusiness>();
                }

                // Each read prunes null and disposed details from the backing list itself, not
                // just from what it returns.
                _detailList.RemoveAll(q => q == null || q.IsDisposed);
                return _detailList;
            }
        }

        /// <summary>
        /// True if either this class or the base class has been disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Resolved on every access, so it follows whatever cache is registered for ContextGuid at
        /// that moment.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        /// <summary>
        /// Context-wide instance whose events this object raises.
        /// </summary>
        public TaxBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.TaxBusiness;

        #endregion Properties

        /// <summary>
        /// Static, so SaveAsync and SetSaveResultAsync wait for each other across every TaxBusiness
        /// in the process, not just within one entity.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Per instance: only one send of this entity runs at a time.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Replaced on each send. Cancelling the old source stops an earlier send that is still
        /// waiting on the semaphore or on the server response.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        /// <summary>
        /// A new entity gets a fresh Guid, is marked as new and active, and is stamped with the
        /// current time.
        /// </summary>
        public TaxBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            Guid = Guid.NewGuid();
            ChangeStatus = EntityChangeSt.New;
            Modified = DateTime.Now;
            Status = true;
        }

        public override void Dispose(bool disposing)
        {
            try
            {
                // Makes disposal idempotent. The flag is set before the details are disposed, so
                // their disposal callbacks see this tax as already disposed.
                if (_isDisposed) return;
                _isDisposed = true;
                
                #region DetailList

                // Takes a snapshot because each detail's disposal calls back into Det_OnDisposed,
                // which removes entries from _detailList while this loop runs.
                var tmpList = _detailList?.ToList() ?? new List<TaxDetailBusiness>();
                foreach (var entity in tmpList)
                {
                    entity?.Dispose();
                }
                #endregion DetailList

                // Calls the base parameterless Dispose after the details are released. Any
                // exception is logged and not rethrown.
                base.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #region ------------------------------- Child -------------------------------

        /// <summary>
        /// Attaches a detail to this tax: links it by MasterGuid, listens for its disposal and
        /// announces the change. A null detail is ignored, and adding the same detail twice is not
        /// prevented.
        /// </summary>
        public async Task AddDetailListAsync(TaxDetailBusiness detail, CancellationToken token = new CancellationToken())
        {
            try
            {
                if (detail == null)
                {
                    await Task.CompletedTask;
                    return;
                }

                #region Initialize

                if (_detailList == null)
                {
                    _detailList = new List<TaxDetailBusiness>();
                }

                #endregion Initialize

                detail.MasterGuid = Guid;
                // The subscription lets a disposed detail remove itself from this tax's list.
                detail.OnDisposed += Det_OnDisposed;
                _detailList.Add(detail);

                // Raised only when subscribers exist, and through the shared EventManager
                // instance.
                if (EventManager.OnItemsChanged != null) PacketParser.Utilities.RaiseEvent(EventManager.OnItemsChanged, this, detail.Guid, token);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Handles the disposal of a detail. Entries that are null, are the sender, or have the
        /// sender as Master are disposed and removed, then OnItemDisposed is raised. Unlike the
        /// other handlers, it rethrows after logging.
        /// </summary>
        private async Task Det_OnDisposed(object sender, EventArgs e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (_detailList?.Any() == true)
                    {
                        // Works on a copy because disposing an entry can re-enter this handler and
                        // change _detailList.
                        var lst = _detailList?.ToList();
                        foreach (var entity in lst
                        .Where(p => p == null || p.Master == sender || p == sender)
                        )
                        {
                            entity?.Dispose();
                        }
                    }

                    _detailList?.RemoveAll(p => p == null || p.Master == sender || p == sender);
                    if (EventManager.OnItemDisposed != null) PacketParser.Utilities.RaiseEvent(EventManager.OnItemDisposed, this, new EventArgs(), CancellationToken.None);

                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    throw;
                }
            }

            await Task.CompletedTask;
        }

        /// <summary>
        /// Removes the first detail with the given Guid and raises OnItemsChanged. If no detail
        /// matches, nothing happens and no event fires. The removed detail is not disposed here.
        /// </summary>
        public async Task RemoveDetailAsync(Guid detailGuid, CancellationToken token = new CancellationToken())
        {
            try
            {
                var tmp = _detailList?.FirstOrDefault(q => q.Guid == detailGuid);
                if (tmp == null) return;
                _detailList.Remove(tmp);

                if (EventManager.OnItemsChanged != null) PacketParser.Utilities.RaiseEvent(EventManager.OnItemsChanged, this, detailGuid, token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            await Task.CompletedTask;
        }

        #endregion ------------------------------- Child -------------------------------

        #region GetRepository

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.Tax;
        }

        /// <summary>
        /// An empty Guid returns a completed null result without reaching the repository.
        /// </summary>
        public static Task<TaxBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return guid == Guid.Empty ? Task.FromResult<TaxBusiness>(null) : ClsCache.GetCache(contextGuid).CacheRepository.Tax.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Instance entry point that forwards to the static resend with the same arguments.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
        {
            return await ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        }

        /// <summary>
        /// Finds records not yet delivered and sends each again, keeping at most maxParalelTask
        /// sends in flight. Cancellation at any check returns at once with a cancel error, without
        /// awaiting sends already started.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 5)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // Only a PlusExe source resends. Any other source returns an empty result.
                    if (ClsCache.GetCache(contextGuid).Source != ENSource.PlusExe) return ret;
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    // A missing or cancelled buffer token is treated as having no connection to
                    // the server, and the method returns an error.
                    if (ClsCache.GetCache(contextGuid) == null || ClsCache.GetCache(contextGuid).BufferCancellationToken == null || ClsCache.GetCache(contextGuid).BufferCancellationToken.IsCancellationRequested)
                    {
                        return ret.AddError(EnSystem.Local, "ارتباط با سرور برقرار نیست!");
                    }
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    var allIds = await ClsCache.GetCache(contextGuid).CacheRepository.Tax.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();

                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    // With nothing to send, it returns an information message that includes a
                    // count of 0.
                    if (allIds == null || !allIds.Any())
                    {
                        return ret.AddInformation($"مالیات کالاها سینک هستند تعداد سینک شده:{allIds?.Count ?? 0}");
                    }

                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    var toBeWaited = new List<Task<ReturnedSaveFuncInfo>>();
                    var sendedCount = 0;
                    var cntAll = allIds?.Count ?? 0;
                    if (allIds != null && allIds.Any())
                    {
                        foreach (var allId in allIds)
                        {
                            if (token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }

                            sendedCount = checked(sendedCount + 1);
                            var obj = await GetFromDatabaseAsync(contextGuid, allId, token, tranName);
                            if (token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }

                            // Ids that no longer load are skipped silently.
                            if (obj == null)
                                continue;
                            // Records already marked delivered in the database are logged as
                            // information and not sent again.
                            if (obj.ServerStatus == ServerStatusForClient.Delivered || obj.ServerStatus == ServerStatusForClient.DeliveredButNeedReSave)
                            {
                                ret.AddInformation($"current status on database is delivered!\r\n" +
                                                   $"EntityType: {nameof(TaxBusiness)} \r\n" +
                                                   $"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n" +
                                                   $"EntityDesc:{obj?.Name}");
                                continue;
                            }

                            if (token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }

                            var tsk = Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Local));
                            toBeWaited.Add(tsk);

                            // Throttle: when the pending count reaches the cap, it waits for the
                            // first send to finish, records its result and drops it. With a cap of
                            // 5, adding the fifth task waits and leaves 4, so no more than 5 run
                            // together.
                            if (toBeWaited.Count >= maxParalelTask)
                            {
                                var fTask = await Task.WhenAny(toBeWaited);
                                var retInfo = await fTask;
                                ret.AddReturnedValue(retInfo);
                                toBeWaited.Remove(fTask);
                            }
                        }
                    }

                    // Collects results from the sends that are still pending after the loop.
                    var wait = await Task.WhenAll(toBeWaited);
                    ret.AddReturnedValue(wait);
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    ret.AddReturnedValue(exception, "");
                }
                return ret;
            }
        }

        /// <summary>
        /// Stores the server's save response locally under the static database semaphore. When
        /// tranName is empty, it opens its own transaction and passes it, with the error flag, to
        /// ClsCache.TransactionDestiny. A caller-supplied transaction is left for the caller to
        /// settle.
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
                // Modified is updated before the lock is taken, even if the write later fails.
                Modified = DateTime.Now;
                using (await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "TaxBusiness/SetSaveResultAsync", 60000, token))

                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Tax.SetSaveResult(item, token, tryCount, tranName));
                }
            }
            catch (OperationCanceledException exception)
            {
                // Cancellation is recorded in the result but not logged.
                ret.AddReturnedValue(exception);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Maps this entity to a WebTax save request, sends it through the context cache and waits
        /// for the server's reply. A reply without errors and with a value is written back through
        /// SetSaveResultAsync in its own transaction. Unless the buffer is enabled and the source
        /// is PlusExe, it returns an empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Low)
        {
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var cache = ClsCache.GetCache(ContextGuid);
                    if (!(cache.BufferEnable && cache.Source == ENSource.PlusExe)) return ret;

                    // Cancels any earlier send of this entity still waiting, so only the most
                    // recent send goes through.
                    _sendToken?.Cancel();
                    _sendToken = new CancellationTokenSource();
                    var _clientTaskCancellationToken = _sendToken.Token;

                    // The guard observes both the caller's token and this send's token, so either
                    // one can end the wait.
                    using (var dispose = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "TaxBusiness/Send2ServerAsync", 60000, token, _clientTaskCancellationToken))
                    {
                        if (dispose.Token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        var completed = await TaxMapper.Instance.MapAsync(ContextGuid, this, new WebTax(), "", token);
                        var paks = WebTax.GenerateSaveRequest(new List<WebTax> { completed });

                        if (dispose.Token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        // The waiter is keyed on this entity's Guid and is created before SendData
                        // starts, so it is already waiting when the data goes out.
                        using (var waiter = new TaxWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dispose.Token))
                        {
                            // Fire-and-forget: the response comes back through the waiter, not
                            // through this task.
                            _ = Task.Run(() => cache.SendData(paks, priority), token);

                            var wr = await waiter.WaitForSaveResponse(nameof(TaxWaiter));
                            ret.AddReturnedValue(wr);
                            if (!ret.HasError)
                            {
                                if (wr?.value != null)
                                {
                                    ret.AddReturnedValue(await SetSaveResultAsync(wr.value, token));
                                }
                            }
                        }
                    }
                }
                catch (OperationCanceledException exception)
                {
                    ret.AddReturnedValue(exception);
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    ret.AddReturnedValue(exception);
                }

                return ret;
            }
        }

        #endregion GetRepository

        /// <summary>
        /// Loads by Guid through the cache repository and returns the full entity.
        /// </summary>
        public static Task<TaxBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Tax.GetAsync(guid, token, tranName);
        }


        /// <summary>
        /// Looks up by name and returns a report view. CheckValidationAsync uses it to find
        /// duplicate names.
        /// </summary>
        public static Task<TaxReportBusiness> GetAsync(string contextGuid, string name, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Tax.GetAsync(name, token, tranName);
        }

        /// <summary>
        /// Looks up by slug and returns a report view. Used to find duplicate slugs.
        /// </summary>
        internal static Task<TaxReportBusiness> GetBySlugAsync(string contextGuid, string slug, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Tax.GetBySlugAsync(slug, token, tranName);
        }

        /// <summary>
        /// Returns report views. By default the status filter is true.
        /// </summary>
        public static Task<IEnumerable<TaxReportBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Tax.GetAllReportAsync(status, token, tranName);
        }

        /// <summary>
        /// Saves entities one after another, stopping at the first cancellation check that fires.
        /// With an empty tranName, each entity commits its own transaction. With a given tranName,
        /// all saves share that transaction and it is left open.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, bool sendToServer, CancellationToken token, IEnumerable<TaxBusiness> lst, Priority priority = Priority.Low, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (lst == null || !lst.Any()) return ret;
                foreach (var entity in lst)
                {
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    ret.AddReturnedValue(await entity.SaveAsync(system, sendToServer, priority, token, awaitOnSemaphore: true, tranName: tranName));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            return ret;
        }
        /// <summary>
        /// Validates and saves under the static semaphore, settles its own transaction when none
        /// was passed in, and then optionally sends to the server. Sending happens in the finally
        /// block, after the semaphore is released, so a send that reaches SetSaveResultAsync can
        /// take that semaphore.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Low, CancellationToken token = new CancellationToken(), bool awaitOnSemaphore = true, bool await4Send = false, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var res = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // awaitOnSemaphore is passed to the guard, which controls how contention on the
                // shared semaphore is handled.
                using (var dispose = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "TaxBusiness/SaveAsync", 60000, token))
                {
                    if (dispose.Token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }

                    if (autoTran) res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Set only after the guard is acquired, so a failed wait never leads to
                    // settling a transaction that was not begun.
                    transactionHasBeenCreated = true;
                    // An active tax with no slug gets one derived from Name through Text.Negasht
                    // before validation.
                    if (string.IsNullOrEmpty(Slug) && Status) Slug = Text.Negasht(Name);
                    res.AddReturnedValue(await CheckValidationAsync(token, tranName));
                    // A validation failure returns early. The finally block still settles the auto
                    // transaction with the error flag set and skips the send.
                    if (res.HasError) return res;
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Tax.SaveAsync(this, 1, token, tranName));
                }
            }
            catch (OperationCanceledException exception)
            {
                res.AddReturnedValue(exception);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated) res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError));
                // Sends only on success, when asked to, and when the calling system is not
                // PlusExe. await4Send chooses between including the send result and a detached
                // send whose result is discarded.
                if (!res.HasError && sendToServer && system != EnSystem.PlusExe)
                {
                    if (await4Send)
                    {
                        res.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }
                    else
                    {
                        _ = Task.Run(() => Send2ServerAsync(token, system, priority));
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Runs every check and collects all the errors instead of stopping at the first one, so a
        /// single result can hold several messages.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                #region Check Properties

                if (string.IsNullOrEmpty(Name))
                {
                    await res.AddErrorAsync("لطفا عنوان را وارد نمایید");
                }

                if (string.IsNullOrEmpty(Slug))
                {
                    await res.AddErrorAsync("لطفا نامک را وارد نمایید");
                }


                // Text.IsPersianText on the slug adds an error, so the slug must be written in
                // Latin characters.
                if (Text.IsPersianText(Slug))
                {
                    await res.AddErrorAsync("نامک حتما باید لاتین باشد");
                }

                // Together with the next check, this requires exactly one detail: both zero and
                // more than one are errors.
                if (!DetailList.Any())
                {
                    await res.AddErrorAsync("هیچ درصدی وارد نشده است");
                }

                if (DetailList.Count() > 1)
                {
                    await res.AddErrorAsync("کاربر گرامی، درحال حاضر فقط یک مقدار را برای مالیات می توانید وارد نمایید");
                }
                // Each detail's own validation result is merged into this result.
                foreach (var entity in DetailList ?? new List<TaxDetailBusiness>())
                {
                    res.AddReturnedValue(await entity.CheckValidationAsync());
                }
                #endregion Check Properties

                #region Duplicated

                if (!string.IsNullOrEmpty(Name))
                {
                    // A match on name or slug counts as a duplicate only when it belongs to a
                    // different Guid, so saving an existing tax again does not clash with itself.
                    var duplicated = await GetAsync(ContextGuid, Name, token, tranName); ;
                    if (duplicated != null && duplicated.Guid != Guid)
                    {
                        await res.AddErrorAsync("عنوان " + Name + " تکراری می باشد");
                    }
                }

                if (!string.IsNullOrEmpty(Slug))
                {
                    var duplicated = await GetBySlugAsync(ContextGuid, Slug, token, tranName);
                    if (duplicated != null && duplicated.Guid != Guid)
                    {
                        await res.AddErrorAsync("نامک " + Slug + " تکراری می باشد");
                    }
                }

                #endregion Duplicated

                // Before a tax is deactivated, it looks for active products whose TaxClassGuid
                // points to it. If there are any, an error reports how many.
                if (!Status)
                {
                    var allProducts = await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.AccountingService, new ProductCompactFilter()
                    {
                        Status = true,
                        TaxClassGuid = this.Guid,
                        LoadJustParents = false
                    }, token, tranName);
                    if (allProducts != null && allProducts.Any())
                    {
                        await res.AddErrorAsync($"مالیات {this.Name} به دلیل ارتباط با {allProducts.Count()} کالا، قابل حذف نمی باشد");
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }

            return res;
        }
    }
}
