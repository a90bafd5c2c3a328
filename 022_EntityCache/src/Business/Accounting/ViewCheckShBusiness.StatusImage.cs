/*
 * Holds one cheque record bound to a context key and moves it between that context's local
 * repository and the server. Saving runs under a static semaphore shared by every instance. When
 * no transaction name is passed it opens its own transaction, writes the record, deletes the
 * stored operations, saves the current OperationList, and finally hands the transaction and the
 * error flag to ClsCache.TransactionDestiny. Sending maps the record to a web model, queues it on
 * the cache, waits for the server's SaveResponse and writes that response back through
 * SetSaveResultAsync. ResendNotSentAsync walks the unsent keys, sends each eligible record with a
 * cap on concurrent tasks, and updates a shared progress object as it goes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Utilities;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Responses.Accounting;
using PacketParser.TransferLayer.BufferLayer;
using PacketParser.TransferLayer.Waiters.Accounting;
using Serilog;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Each instance keeps its own payment lookup, send semaphore and send token, so those apply
    /// per record. _databaseSemaphore is static and serializes database work across all records.
    /// </summary>
    public class ViewCheckShBusiness : BaseBusiness<ViewCheckShBusiness>, IViewCheckSh, IHasJustGuid, IHasStatus,
        ISyncFromClient2Server<ViewCheckShBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// Filled by GetPardakhtObjAsync; once it is non-null it is returned without another
        /// lookup.
        /// </summary>
        private PardakhtBusiness _pardakht;

        /// <summary>
        /// Resolves in two steps: first the PardakhtCheckSh link found by ContextGuid and
        /// GuidSanad, then the PardakhtBusiness whose key is that link's MasterGuid, using
        /// Guid.Empty when MasterGuid is null. A missing link gives null, and any exception is
        /// logged and also gives null, so callers cannot tell failure from absence. A null result
        /// is not kept, so the next call repeats both lookups.
        /// </summary>
        public async Task<PardakhtBusiness> GetPardakhtObjAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (_pardakht != null)
                    return _pardakht;
                var pardakht = await PardakhtCheckShBusiness.GetAsync(ContextGuid, GuidSanad, token, tranName);
                _pardakht = pardakht != null ? await PardakhtBusiness.GetAsync(ContextGuid, pardakht.MasterGuid ?? Guid.Empty, true, token, tranName) : null;

                return _pardakht;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return null;
            }
        }

        #region Properties

        public override string ContextGuid { get; set; }
        public Guid Guid { get; set; }
        public string Number { get; set; }
        public decimal Price { get; set; }
        public ENCheckSHStatus ChequeStatus { get; set; }
        /// <summary>
        /// Recomputed from DateSarresidM through Calendar.MiladiToShamsi on every read; it has no
        /// setter, so change DateSarresidM instead.
        /// </summary>
        public string DateSarresid => Calendar.MiladiToShamsi(DateSarresidM);
        public string BankName { get; set; }
        public Guid BankGuid { get; set; }
        public Guid? A2reMoeinGuid { get; set; }
        public Guid? A2reTafsilGuid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        /// <summary>
        /// Display text of ChequeStatus from PacketParser.Utilities.GetDisplay, recomputed on each
        /// access.
        /// </summary>
        public string ST => PacketParser.Utilities.GetDisplay(ChequeStatus);
        public string CustomerFullName { get; set; }
        public string PardakhtDate { get; set; }
        public Guid GuidSanad { get; set; }

        /// <summary>
        /// Looked up in ClsCache on each access, so ContextGuid must name a cache that exists
        /// whenever this is read.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        /// <summary>
        /// Explicit IHasStatus member that always returns true. It is separate from the public
        /// Status property of type ENCheckSHStatus; which one a caller sees depends on whether it
        /// holds the object as IHasStatus.
        /// </summary>
        bool IHasStatus.Status => true;

        public bool Aval2re { get; set; }
        public DateTime DateSarresidM { get; set; }
        public ENCheckSHStatus Status { get; set; }
        /// <summary>
        /// Built from Number and DateSarresid, so it also changes with DateSarresidM.
        /// </summary>
        public string AutoDescription => "چک پرداختنی(" + Number + ") سررسید(" + DateSarresid + ")";

        public string PardakhtDesc { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// ResendNotSentAsync skips a record when this is Sent or Delivery.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// Selects StatusImage: true gives ImageResourceManager.ChequeAvalDore, false gives
        /// ChequeDuringDore.
        /// </summary>
        public bool IsEnteghali { get; set; }
        public bool SayadiRegistered { get; set; }


        #endregion

        /// <summary>
        /// SaveAsync deletes every stored operation for Guid and then saves this list, so a null or
        /// empty list leaves the cheque with no stored operations. ResendNotSentAsync fills it from
        /// the repository before sending.
        /// </summary>
        public List<ChequeShOperationBusiness> OperationList { get; set; }

        public byte[] StatusImage => IsEnteghali ? ImageResourceManager.ChequeAvalDore : ImageResourceManager.ChequeDuringDore;
        public DateTime? DateUtc { get; set; }

        /// <summary>
        /// Sets only ContextGuid; every other member keeps its default, such as Guid.Empty for Guid
        /// and null for OperationList.
        /// </summary>
        public ViewCheckShBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Saves items one after another in list order. Each goes through SaveAsync with its own
        /// semaphore wait and, when tranName is empty, its own transaction, so a failure in one
        /// item does not undo the items already saved. Results accumulate in one
        /// ReturnedSaveFuncInfo, and a null or empty list returns an empty result. An exception
        /// thrown outside SaveAsync is only logged and is not added to the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, List<ViewCheckShBusiness> lst, EnSystem system, bool sendToServer, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // Holds the last step reached and goes into the log message, so a log entry points to
            // the stage that threw.
            var line = 0;
            try
            {
                if (lst == null || !lst.Any())
                {
                    line = 1;
                    return ret;
                }

                line = 2;
                foreach (var obj in lst)
                {
                    line = 3;
                    ret.AddReturnedValue(await obj.SaveAsync(system, sendToServer, token, tryCount: tryCount, tranName: tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, $"#Line_{line}");
            }
            return ret;
        }

        /// <summary>
        /// When tranName is empty, a new Guid string becomes the transaction name and this call
        /// owns that transaction: it begins it here and settles it in finally. When tranName is
        /// given, the caller owns the transaction and decides its outcome.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, CancellationToken token = default(CancellationToken),
            bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            // Set only after the begin step, so finally never settles an owned transaction that
            // was not requested.
            bool transactionHasBeenCreated = false;
            var line = 0;
            try
            {
                // Waits for the static semaphore with a 60000 timeout argument. The same semaphore
                // is also taken by SetSaveResultAsync and ForceUpdateChecqueStatusAsync.
                // awaitOnSemaphore is passed through unchanged to GaurdAsync.
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, nameof(ViewCheckShBusiness) + "/" + nameof(SaveAsync), 60000, token).ConfigureAwait(false))
                {
                    line = 1;
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    line = 2;
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Set even for a caller-owned transaction; finally also checks autoTran, so
                    // the flag only matters for owned ones.
                    transactionHasBeenCreated = true;

                    line = 3;
                    var cache = ClsCache.GetCache(ContextGuid);
                    // Loads the referenced Moein and Tafsil records and the bank Tafsil, mapping
                    // null keys to Guid.Empty for the lookup. The results are used only by the
                    // check below.
                    var creditMoein = await MoeinBusiness.GetAsync(ContextGuid, CreditMoeinGuid, tranName, token);
                    var creditTafsil = await TafsilBusiness.GetAsync(ContextGuid, system, CreditTafsilGuid ?? Guid.Empty, tranName, token);
                    var bankInfo = await TafsilBusiness.GetAsync(ContextGuid, system, BankGuid, tranName, token);
                    var a2reTafsil = await TafsilBusiness.GetAsync(ContextGuid, system, A2reTafsilGuid ?? Guid.Empty, tranName, token);
                    var a2reMoein = await MoeinBusiness.GetAsync(ContextGuid, A2reMoeinGuid ?? Guid.Empty, tranName, token);
                    // For AccPardakht on a Website-source cache, the save is skipped without error
                    // when the bank Tafsil is missing or any non-empty reference key finds no
                    // record. Example: A2reTafsilGuid is set but not found, so ret comes back
                    // empty and nothing is written.
                    if (system == EnSystem.AccPardakht && cache.Source == ENSource.Website)
                    {
                        if (bankInfo == null ||
                            ((A2reTafsilGuid ?? Guid.Empty) != Guid.Empty && a2reTafsil == null) ||
                            ((A2reMoeinGuid ?? Guid.Empty) != Guid.Empty && a2reMoein == null) ||
                            ((CreditTafsilGuid ?? Guid.Empty) != Guid.Empty && creditTafsil == null) ||
                            (CreditMoeinGuid != Guid.Empty && creditMoein == null))
                            return ret;
                    }

                    line = 4;
                    // Stops before any write when beginning the owned transaction reported an
                    // error.
                    if (ret.HasError)
                        return ret;

                    line = 5;
                    // Writes the cheque itself first; operations are replaced only after this
                    // write succeeds.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckShRepository.SaveAsync(this, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;

                    // Removing all stored operations before saving OperationList makes the saved
                    // list the complete set for this cheque.
                    ret.AddReturnedValue(await ChequeShOperationBusiness.RemoveRangeAsync(ContextGuid, Guid, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;

                    if (OperationList?.Any() == true)
                    {
                        // The result is added to ret, so an error here still reaches
                        // TransactionDestiny through ret.HasError.
                        ret.AddReturnedValue(await ChequeShOperationBusiness.SaveRangeAsync(OperationList, system, sendToServer, token, tranName));
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded without logging; other exceptions are logged with the
                // step number and also recorded.
                ret.AddReturnedValue(ex);
            }
            catch (Exception e)
            {
                Log.Error(e, $"#Line_{line}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Runs on every exit path, including the early returns inside the using block,
                // after the guard from GaurdAsync has been disposed.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        /// <summary>
        /// Passes the key list straight to the repository, with no semaphore and no transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid, List<Guid> eConnectionData, CancellationToken token = default(CancellationToken))
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.DeleteRangeAsync(eConnectionData, token: token);
        }

        /// <summary>
        /// The repository applies the status and date filters; the search text is applied
        /// afterwards in memory. The search is split on spaces, slashes, punctuation and similar
        /// separators. Each non-empty piece must match, ignoring case through StringComparisons, at
        /// least one of BankName, CustomerFullName, Number, Price as text, or PardakhtDesc, so the
        /// pieces combine with AND. Example: "bank 500" keeps rows where some field matches "bank"
        /// and some field matches "500". Exceptions are logged and rethrown.
        /// </summary>
        public static async Task<List<ViewCheckShBusiness>> GetAllAsync(string contextGuid, string search = null, CancellationToken token = default(CancellationToken), ENCheckSHStatus? status = null, DateTime? date1 = null, DateTime? date2 = null, string tranName = "")
        {
            try
            {
                var res = await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.GetAllAsync(status, date1, date2, token, tranName);
                var splits = search?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
                if (!string.IsNullOrEmpty(search))
                    foreach (var item in splits)
                        if (!string.IsNullOrEmpty(item))
                            res = res?.Where(p => p.BankName.StringComparisons(item, System.StringComparison.OrdinalIgnoreCase)
                                                || p.CustomerFullName.StringComparisons(item, System.StringComparison.OrdinalIgnoreCase)
                                                || p.Number.StringComparisons(item, System.StringComparison.OrdinalIgnoreCase)
                                                || p.Price.ToString().StringComparisons(item, System.StringComparison.OrdinalIgnoreCase)
                                                || p.PardakhtDesc.StringComparisons(item, System.StringComparison.OrdinalIgnoreCase));
                // Returns null rather than throwing when the token is cancelled after the load;
                // ToList is also where the deferred Where filters run.
                return token.IsCancellationRequested ? null : res?.ToList();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public static async Task<ViewCheckShBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "") =>
            await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.GetAsync(guid, token, tranName);

        /// <summary>
        /// Writes the server's SaveResponse into the repository under the static semaphore, owning
        /// the transaction only when tranName is empty. Send2ServerAsync calls this while holding
        /// only its per-instance send semaphore, so taking the static database semaphore here does
        /// not wait on itself.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default(CancellationToken), short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            try
            {
                using (await _databaseSemaphore.GaurdAsync(true, "ViewCheckSh/SetSaveResultAsync", 60000, token).ConfigureAwait(false))
                {
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckShRepository.SetSaveResult(item, token, tryCount, tranName));
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true).ConfigureAwait(false));
            }
            return ret;
        }

        /// <summary>
        /// Instance entry point that ignores this object's own fields and delegates to the static
        /// ResendNotSentAsync for the given context.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            return await ResendNotSentAsync(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// Sends every record that the repository reports as not sent. A cache whose source is
        /// AccUpdater returns an empty result at once. Records are read one at a time by key:
        /// missing ones are skipped, and ones already Sent or Delivery add an information message
        /// instead of being sent. Progress is written to the sync object for CheckSh.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentAsync(string contextGuid, CancellationToken inputToken = default(CancellationToken)
            , string tranName = "", short maxParalelTask = 20)
        {
            using var monitor = new JaegerMonitor();
            var line = 0;
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var cache = ClsCache.GetCache(contextGuid);
                if (cache.Source == ENSource.AccUpdater)
                    return ret;

                // Progress object reached through the cache's SendData2ServerInstance; it is
                // updated during the loop and given a final state in finally.
                var stateObject = cache?.SendData2ServerInstance?.ViewChequeSh;
                if (stateObject != null)
                {
                    stateObject.ShortMessage = "در حال ارسال عملیات چک های شخصی";
                    stateObject.Status = SyncStatus.send;
                    stateObject.FinalStatus = ret;
                    stateObject.Group = SyncPart.CheckSh;
                }
                if (inputToken.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (cache == null || cache.BufferCancellationToken.IsCancellationRequested)
                    return ret.AddError(EnSystem.AccPardakht, "کش آنلاین نیست!!!!");
                // Linking the tokens means that cancelling either the caller's token or the
                // cache's BufferCancellationToken stops the resend.
                var token = CancellationTokenSource.CreateLinkedTokenSource(inputToken, cache.BufferCancellationToken).Token;
                if (cache.CacheRepository.IViewCheckShRepository == null)
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.IViewCheckSh is null");
                // Returns keys only; each record is read again below so that its current
                // ServerStatus is checked just before sending.
                var pardakhtLst = await cache.CacheRepository.IViewCheckShRepository.GetAllNotSentAsync(token, tranName);
                line = 6;
                if (stateObject != null)
                    stateObject.TotalCount = pardakhtLst?.Count ?? 0;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // A null or empty list is reported as information rather than an error, so this
                // sync part ends as complete.
                if (pardakhtLst == null || !pardakhtLst.Any())
                    return ret.AddInformation(
                        $"چک های شخصی سینک هستند تعداد چک شخصی سینک شده:{pardakhtLst?.Count ?? 0}");
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // At most maxParalelTask sends run at once. When the list reaches the cap, the
                // first task to finish is awaited, its result is added and it is removed. Example:
                // with a cap of 20, adding the 20th send triggers a wait, so the 21st send starts
                // only after one of the first 20 has finished.
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var i = 0;
                var totalItems = (decimal)(pardakhtLst?.Count ?? 0);
                if (pardakhtLst != null && pardakhtLst.Any())
                    foreach (var guid in pardakhtLst)
                    {
                        // checked makes the counter throw on overflow instead of wrapping. i
                        // counts every key tried, including skipped ones, and feeds
                        // stateObject.Count.
                        i = checked(i + 1);
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        var chk = await GetAsync(contextGuid, guid, token, tranName);
                        if (chk == null)
                            continue;
                        line = 7;
                        if (stateObject != null)
                        {
                            stateObject.ShortMessage = "شماره: " + chk.Number + " دریافت کننده: " + chk.CustomerFullName;
                            stateObject.Count = i;
                        }

                        line = 8;
                        if (chk.ServerStatus == ServerStatusForClient.Sent || chk.ServerStatus == ServerStatusForClient.Delivery)
                        {
                            ret.AddInformation($"current status on database is delivered!\r\nEntityType: ViewCheckSh \r\n" +
                                $"EntityGuid:{chk.Guid}");
                            continue;
                        }
                        line = 4;
                        // The list is assigned only when the repository returns operations;
                        // otherwise OperationList stays as GetAsync produced it.
                        var opFilter = new ChequeShOperationFilter() { ChequeGuid = chk.Guid };
                        var operationlst = await ChequeShOperationBusiness.GetAllAsync(contextGuid, opFilter, token, tranName);
                        if (operationlst != null && operationlst.Any())
                            chk.OperationList = operationlst?.ToList();

                        line = 9;
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        // Each send runs on the thread pool. Each record has its own send
                        // semaphore, so these sends do not wait on each other there.
                        tasks.Add(Task.Run(() => chk.Send2ServerAsync(token, EnSystem.AccPardakht)));

                        if (tasks.Count >= maxParalelTask)
                        {
                            var finished = await Task.WhenAny(tasks);
                            var t = await finished;
                            ret.AddReturnedValue(t);

                            tasks.Remove(finished);
                        }
                    }
                // Collects the results of the sends still running when the loop ends.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception e)
            {
                Log.Error(e, $"Line:{line}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Reads the progress object from the cache again and sets Fail or Complete from
                // ret.HasError on every exit path, including the early returns for AccUpdater and
                // cancellation.
                line = 11;
                {
                    var stateObject = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.ViewChequeSh;
                    if (stateObject != null)
                    {
                        if (ret.HasError)
                        {
                            stateObject.ShortMessage = "با شکست مواجه شد";
                            stateObject.Status = SyncStatus.Fail;
                        }
                        else
                        {
                            stateObject.ShortMessage = "با موفقیت انجام شد.";
                            stateObject.Status = SyncStatus.Complete;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Pass-through to the repository summary for the optional date range.
        /// </summary>
        public static async Task<IEnumerable<ChequeSHSummaryViewModel>> GetSummaryAsync(string contextGuid, DateTime? date1 = null, DateTime? date2 = null, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.GetSummaryAsync(date1, date2, token, tranName);
        }

        /// <summary>
        /// Static, so only one guarded database operation runs at a time across all instances and
        /// all context keys in the process.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance, so only sends of the same object wait on each other.
        /// </summary>
        private readonly SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced by each Send2ServerAsync call after the previous source is cancelled. Its token
        /// is passed to GaurdAsync, so a newer send of the same object cancels the token held by an
        /// older one.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        /// <summary>
        /// Sends this record as a one-item save request and waits for the server's answer. The
        /// record is mapped to WebViewCheckSh, queued on the cache with the given priority, and a
        /// ViewCheckShWaiter keyed by Guid waits for the SaveResponse. The response is stored
        /// through SetSaveResultAsync only when no error has been collected and the response is
        /// non-null.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.High)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                CancellationToken semaphoreToken = _sendToken.Token;
                using (var dis = await _sendToServerSemaphore.GaurdAsync(true, "ViewCheckSh/Send2ServerAsync", 60000, token, semaphoreToken))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    var lst = new List<WebViewCheckSh>();
                    lst.Add(await ViewCheckShMapper.Instance.MapAsync(ContextGuid, this, new WebViewCheckSh(), token: token));
                    var objects = WebViewCheckSh.GenerateSaveRequest(lst);
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    using (var waiter = new ViewCheckShWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token))
                    {
                        ClsCache.GetCache(ContextGuid).SendData(objects, priority);

                        ReturnedSaveFuncInfoWithValue<SaveResponse> saveResult = await waiter.WaitForSaveResponse("viewCheckShBusinessWaiter");
                        ret.AddReturnedValue(saveResult);
                        if (!ret.HasError)
                            if (saveResult?.value != null)
                                ret.AddReturnedValue(await SetSaveResultAsync(saveResult.value, token));
                    }

                    if (!token.IsCancellationRequested)
                        ret.throwExceptionIfError();
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Returns the context's IViewCheckShRepository typed as IEditableDelivery, looked up again
        /// on each call.
        /// </summary>
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckShRepository;

        /// <summary>
        /// Sets the stored status of one cheque by key through the repository under the static
        /// semaphore. GaurdAsync gets null instead of token, so the semaphore wait is not tied to
        /// the caller's token, while the repository call still receives token. The transaction is
        /// owned only when tranName is empty, and the update is skipped when beginning that
        /// transaction reported an error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(string contextGuid, Guid chequeGuid, ENCheckSHStatus status, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(true, nameof(ViewCheckShBusiness) + "/" + nameof(ForceUpdateChecqueStatusAsync), 60000, null).ConfigureAwait(false))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    transactionHasBeenCreated = true;
                    if (ret.HasError)
                        return ret;
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckShRepository.ForceUpdateChecqueStatusAsync(chequeGuid, status, token, tranName));
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }

            return ret;
        }
    }
}
