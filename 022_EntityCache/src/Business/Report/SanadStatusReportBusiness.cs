/*
 * Defines a document-status entity and the static helpers around it, all reaching storage through
 * the cache that ClsCache resolves from a context string. SaveAsync writes the entity inside its
 * own or a caller's transaction and then optionally pushes it to the server through
 * Send2ServerAsync, which maps it with ToWebItemAsync and waits for the reply. ResendNotSentsAsync
 * reloads every unsent status from the database and sends them with bounded parallelism while
 * updating a shared progress descriptor. The two CheckValidationAsync overloads check allowed
 * status transitions and the definition's own title and numbering range. GetSanadStatusIdAsync
 * picks a document's next status id from the current user's per-document-type defaults, and
 * ApplySanadStatusIdAsync writes that id onto the document.
 */
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Models;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.MetaData;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Product;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using EntityCache.Interfaces;
using System.Threading;
using PacketParser.Access.SanadStatusAccess.DefautAccess.BaseClasses;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Access.SanadStatusAccess.DefautAccess;

namespace EntityCache.Business.Report
{
    public partial class SanadStatusReportBusiness : BaseBusiness<SanadStatusReportBusiness>, IHasContext, ISanadStatusReport, IDeliverableEntity
    {
        /// <summary>
        /// Backing field for Name; it holds the value after the setter has run it through
        /// PacketParser.Text.FixString.
        /// </summary>
        private string _name;
        public Guid Guid { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Reads trim only leading whitespace, so trailing spaces kept by FixString still reach the
        /// case-insensitive title comparisons in CheckValidationAsync.
        /// </summary>
        public string Name
        {
            get { return _name?.TrimStart(); }
            set { _name = PacketParser.Text.FixString(value); }
        }
        /// <summary>
        /// Document type this status belongs to; CheckValidationAsync uses it to limit the title
        /// and range checks to statuses of the same type.
        /// </summary>
        public Document AsType { get; set; }
        /// <summary>
        /// Computed on every read from AsType, so it always matches the current type and is never
        /// stored separately.
        /// </summary>
        public string AsTypeName => PacketParser.Utilities.GetDisplay<Document>(AsType);
        public string Description { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Active flag: the instance CheckValidationAsync returns right after the title check when
        /// it is false, and CheckStatusVisibility asks the repository for status true.
        /// </summary>
        public bool Status { get; set; }
        /// <summary>
        /// Key for every ClsCache.GetCache call in this class, so it must be set before any
        /// instance method that touches storage or sending is called.
        /// </summary>
        public override string ContextGuid { get; set; }
        /// <summary>
        /// Its NextNodes list gives the status ids this status may move to, and the static
        /// CheckValidationAsync reads it.
        /// </summary>
        public SanadStatusReportMetaData MetaData { get; set; }
        public int WarningMinutes { get; set; }
        public int ErrorMinutes { get; set; }
        /// <summary>
        /// ResendNotSentsAsync skips any entity whose stored value is Resolved or Delivered instead
        /// of sending it again.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        // The voucher-number range, days without activity, status to move to and voucher the
        // status rule applies to, as its table stores them.
        public long? Id2From { get; set; }
        /// <summary>
        /// Both bounds are inclusive in the overlap check, so ranges 100-200 and 200-300 conflict
        /// because they share 200.
        /// </summary>
        public long? Id2To { get; set; }
        public int InactivityDays { get; set; }
        public int TargetStatusId { get; set; }
        public Guid SanadGuid { get; set; }
        /// <summary>
        /// Excluded from Json.NET and XmlSerializer output, so it never leaves the process with the
        /// serialized entity.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public bool IsChecked { get; set; }

        /// <summary>
        /// Resolved on every read from the cache for ContextGuid, giving the accounting database
        /// manager rather than the global one.
        /// </summary>
        public override IDatabaseManager DatabaseManager
        {
            get { return ClsCache.GetCache(ContextGuid).AccDatabaseManager; }
        }

        /// <summary>
        /// Fixed Id given to the in-memory placeholder status that GenerateNotDeterminedAsync
        /// builds.
        /// </summary>
        public static int NotDeterminedId { get { return 9999; } }

        /// <summary>
        /// Per-instance gate with one slot, so only one Send2ServerAsync call for this entity
        /// builds and sends a request at a time.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced by each Send2ServerAsync call after the old source is cancelled; the previous
        /// call passed the old token into its guard and waiter, so a newer send cuts short an older
        /// one still waiting.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        #region Constructors

        /// <summary>
        /// A new instance gets a fresh Guid and is marked New; Id stays 0, so the first SaveAsync
        /// asks the repository for the next id.
        /// </summary>
        public SanadStatusReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            Guid = Guid.NewGuid();
            ChangeStatus = EntityChangeSt.New;
        }

        /// <summary>
        /// Looks the status up by numeric Id in the cache repository; the static
        /// CheckValidationAsync calls it with status ids, so Id is the status id.
        /// </summary>
        public static Task<SanadStatusReportBusiness> GetAsync(string contextGuid, int id, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetAsync(id, token, tranName);
        }

        /// <summary>
        /// Same lookup keyed by Guid instead of Id.
        /// </summary>
        public static Task<SanadStatusReportBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// SaveAsync calls this under the same tranName, so the id is drawn inside the transaction
        /// that saves the row.
        /// </summary>
        public static Task<int> GetNextIdAsync(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetNextIdAsync(token, tranName);
        }

        #endregion Constructors

        /// <summary>
        /// With an empty tranName this method names its own transaction and opens it on both the
        /// accounting and the global database managers, then ends both in finally based on
        /// ret.HasError; with a tranName the caller owns the transaction. The whole write runs
        /// under the static _databaseSemaphore. An optional file record is saved first and its
        /// errors stop the save. The server push runs only after the transaction has been ended and
        /// only when nothing failed; it is either awaited or started in the background.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, FileInfoBusiness fileInfo = null, bool await4send = false, CancellationToken token = default(CancellationToken), short tryCount = 10, string tranName = "")
        {
            // An empty or null tranName means this call owns the transaction; a caller passing its
            // own name must commit or roll back itself.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Stays false if cancellation or an exception comes before the transactions begin, so
            // finally never ends a transaction that was never opened.
            bool transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, nameof(SanadStatusReportBusiness) + "/" + nameof(SaveAsync), token: token))
                {
                    // Checked before any transaction is opened, so a cancelled wait returns with
                    // nothing to undo.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    transactionHasBeenCreated = true;
                    // Only a non-positive Id is replaced. For example, a fresh instance with Id 0
                    // gets the repository's next id, while the placeholder with NotDeterminedId
                    // keeps 9999.
                    if (this.Id <= 0)
                    {
                        this.Id = await GetNextIdAsync(ContextGuid, token, tranName);
                    }
                    if (fileInfo != null)
                    {
                        // The file record is marked NotSet before its own save, and it is saved
                        // under the same tranName so it commits or rolls back together with this
                        // status.
                        fileInfo.ServerStatus = ServerStatusForClient.NotSet;
                        ret.AddReturnedValue(await fileInfo.SaveAsync(system, 10, sendToServer, Priority.Low, true, tryCount: tryCount, tranName: tranName, await4send: false, token: token));
                        if (ret.HasError)
                            return ret;
                    }

                    // When fileInfo is null, this is where errors returned by the two
                    // BeginTransactionAsync calls stop the repository save.
                    if (ret.HasError)
                        return ret;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.SanadStatusReport.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in the result without logging, while the general catch
                // below also logs the exception.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Both ending calls receive ret.HasError, so an error from any earlier step,
                // including the file save, decides the outcome for this transaction name.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
                // Sending needs both a clean result and sendToServer; with a caller-supplied
                // tranName the send can start before the caller has committed.
                if (!ret.HasError && sendToServer)
                {
                    if (await4send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token, system));
                    }
                    else
                    {
                        // The background task is not awaited, so its returned result is dropped,
                        // and only failures that Send2ServerAsync logs itself leave a trace.
                        Task.Run(() => Send2ServerAsync(token, system));
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Passes the optional type and active filters straight to the repository query.
        /// </summary>
        public static Task<IEnumerable<SanadStatusReportBusiness>> GetAllAsync(string contextGuid, Document? asType, bool? status, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetAllAsync(asType, status, token, tranName);
        }

        /// <summary>
        /// Returns true only when the repository returns at least two statuses for asType null and
        /// status true; zero or one gives false. Exceptions are logged and then rethrown, not
        /// turned into false.
        /// </summary>
        public static async Task<bool> CheckStatusVisibility(string contextGuid, CancellationToken token = default(CancellationToken))
        {
            try
            {
                var data = await GetAllAsync(contextGuid, null, true, token);
                if (data == null || !data.Any())
                    return false;
                // The empty case returned above, so this branch is reached by exactly one status.
                if (data.Count() <= 1)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Records a server save response for this entity through the repository. When tranName is
        /// empty it opens its own transaction on the accounting database manager only and always
        /// ends it in finally. Errors are returned in the result, never thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            try
            {
                // Set in memory from local time before the guard is taken, so it changes even if
                // the wait is cancelled or the write fails.
                Modified = DateTime.Now;
                using (await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, nameof(SanadStatusReportBusiness) + "/" + nameof(SetSaveResultAsync), token: token))
                {
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.SanadStatusReport.SetSaveResult(item, token, tryCount, tranName));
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
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }

        /// <summary>
        /// Instance shortcut that forwards to the static ResendNotSentsAsync; nothing from this
        /// instance is used.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
        {
            return await ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        }

        /// <summary>
        /// Static, so SaveAsync and SetSaveResultAsync calls on every instance and in every context
        /// take turns on this one slot.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Guid.Empty gives a completed null task without a repository call; ResendNotSentsAsync
        /// skips null results.
        /// </summary>
        public static Task<SanadStatusReportBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            if (guid!= Guid.Empty)
            {
                return ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetFromDatabaseAsync(guid, token, tranName);
            }
            return Task.FromResult((SanadStatusReportBusiness?)null);  
        }

        /// <summary>
        /// بول کردن درخواست های ناموفق به سرور
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <param name="maxParalelTask">حداکثر تسک های پاراللی</param>
        /// <returns></returns>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 5)
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(ResendNotSentsAsync));
            // Assigned to sm.FinalStatus below, so whatever reads the progress descriptor sees
            // this same result object fill up.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // May be null when the cache or its sender is missing; every progress update below
            // checks for null first.
            var sm = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Desc;
            try
            {
                if (sm != null)
                {
                    sm.ShortMessage = "در حال ارسال وضعیت اسناد";
                    sm.Status = SyncStatus.Sending;
                    sm.FinalStatus = ret;
                    sm.Group = SyncPart.EntitySync;
                }
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // A missing buffer cancellation token for the context returns an error result
                // here, before the repository is read.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                {
                    return ret.AddError(EnSystem.Accounting, "ارتباط با سرور برقرار نیست!");
                }
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport == null)
                    throw new NullReferenceException("repo");
                // A null list from the repository becomes an empty list, so the count and
                // emptiness checks below need no null case.
                var data = await ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                if (sm != null)
                {
                    sm.TotalCount = data?.Count ?? 0;
                }

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // When nothing is unsent, an information entry with count 0 is returned, and
                // finally then marks the progress descriptor as done.
                if (data == null || !data.Any())
                    return ret.AddInformation(string.Format("وضعیت اسناد سینک هستند تعداد سینک شده:{0}", data?.Count ?? 0));
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                int indx = 0;
                if (data != null && data.Any())
                {
                    foreach (var item in data)
                    {
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        indx++;
                        // Each Guid is reloaded from the database rather than the cache. Rows that
                        // come back null are skipped, but indx has already counted them, so the
                        // progress count includes skipped rows.
                        var obj = await GetFromDatabaseAsync(contextGuid, item, token, tranName);
                        if (obj == null)
                            continue;
                        if (sm != null)
                        {
                            sm.ShortMessage = "داده جاری:" + obj.Name;
                            sm.Count = indx;
                        }
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        // Already delivered or resolved rows get an information entry, not an
                        // error, and are not sent.
                        if (obj.ServerStatus == ServerStatusForClient.Resolved || obj.ServerStatus == ServerStatusForClient.Delivered)
                        {
                            ret.AddInformation(
                                "current status on database is delivered!\r\n" +
                                "EntityType: SanadStatusReport \r\n" +
                                $"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n" +
                                "EntityDesc:" + obj?.Name
                                );
                            continue;
                        }
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // Each send runs on the thread pool as its own Send2ServerAsync call, so
                        // each goes through that instance's own gate.
                        tasks.Add(Task.Run(async () => await obj.Send2ServerAsync(token, system: EnSystem.Accounting)));
                        // Caps the number of sends in flight. With maxParalelTask 5, adding the
                        // fifth task makes the loop wait for any one to finish, record it and
                        // remove it, so at most five run at once. A value of 0 or 1 makes sends
                        // run one at a time.
                        if (tasks.Count >= maxParalelTask)
                        {
                            var t = await Task.WhenAny(tasks);
                            ret.AddReturnedValue(await t);
                            tasks.Remove(t);
                        }
                    }
                }
                // Awaits every send still running and merges their results before returning.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                tasks = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Early returns inside try also pass through here, so the final state shown
                // follows whatever ret holds at that moment.
                if (sm != null)
                {
                    if (ret.HasError)
                    {
                        sm.ShortMessage = "با شکست مواجه شد";
                        sm.Status = SyncStatus.Failed;
                    }
                    else
                    {
                        sm.ShortMessage = "با موفقیت انجام شد.";
                        sm.Status = SyncStatus.Done;
                    }
                }
            }
            return ret;
        }

        #region Implementation of BaseBusiness

        /// <summary>
        /// Hands the base class the same repository that every static helper here uses for this
        /// entity.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.SanadStatusReport;
        }

        /// <summary>
        /// Pushes this one entity to the server and waits for the matching save response. It does
        /// nothing and returns an empty result when the context's buffer is disabled. The wait and
        /// the waiter observe the caller's token, the timeout value passed to the guard and the
        /// per-instance send token, so a newer send on the same instance cancels this one.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Low)
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(Send2ServerAsync));
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                {
                    return ret;
                }
                // Cancelling before the source is replaced reaches an older call's guard or waiter
                // that still holds the previous token.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var taskInfoCancelationToken = _sendToken.Token;
                using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, nameof(SanadStatusReportBusiness) + "/" + nameof(Send2ServerAsync), 60000, token, taskInfoCancelationToken);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                var item = new List<WebEntitySync>();
                // The request is built from a list holding this single mapped item.
                item.Add(await ToWebItemAsync());
                var request = WebEntitySync.GenerateSaveRequest(item);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // The waiter is keyed by this entity's Guid and created before SendData, so it is
                // already in place when the response for this Guid arrives.
                using var waiter = new EntitySyncWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token);
                // The request is queued at the given priority; by default this is Priority.Low.
                ClsCache.GetCache(ContextGuid).SendData(request, priority);
                ret.AddReturnedValue(await waiter.WaitForSaveResponse(nameof(EntitySyncWaiter)));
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

        /// <summary>
        /// Maps this entity into a new WebEntitySync through the mapper singleton. It passes a
        /// token that is never cancelled, so mapping cannot be aborted. Failures are logged and
        /// rethrown, and Send2ServerAsync's catch turns them into result entries.
        /// </summary>
        public async Task<WebEntitySync> ToWebItemAsync()
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(ToWebItemAsync));
            CancellationToken token = new CancellationToken();
            try
            {
                return await SanadStatusReportMapper.Instance.MapAsync(ContextGuid, this, new WebEntitySync(), "", token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion Implementation of BaseBusiness

        #region Utility

        /// <summary>
        /// Checks moving a document from status oldStatus to newStatus, both looked up by Id.
        /// newStatus must exist. When oldStatus exists, newStatus must appear in its
        /// MetaData.NextNodes; when oldStatus is not found, any existing newStatus passes. For
        /// example, old NextNodes {4,5} with new 6 returns an error naming both statuses. A null
        /// MetaData throws inside try and is added to the result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CheckValidationAsync(string contextGuid, int oldStatus, int newStatus, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var oldItem = await GetAsync(contextGuid, oldStatus, token, tranName);
                var newItem = await GetAsync(contextGuid, newStatus, token, tranName);
                if (newItem == null)
                    return res.AddError("وضعیت نامعتبر");
                if (oldItem != null)
                {
                    if (!oldItem.MetaData.NextNodes.Contains(newStatus))
                        return res.AddError("تغییر وضعیت از " + oldItem.Name + " به " + newItem.Name + " مجاز نمی باشد");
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
        /// Checks this status definition as the data check of statuses lists it: a title, and for an active status a
        /// unique title among the active statuses of its document type (on the server a repeated title gets a counter
        /// instead) and a numbering range with both bounds, 0 &lt; Id2From &lt; Id2To, that overlaps no other active
        /// status of the type. Errors go into the result, never thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(Name))
                    return res.AddError("لطفا عنوان وضعیت را وارد نمایید");
                // Inactive statuses stop after the title check, so their title and range may
                // repeat those of other statuses.
                if (!Status)
                    return res;
                // The status itself is dropped by Guid, so saving an edited status again does not
                // collide with its own stored title or range.
                var others = (await GetAllAsync(ContextGuid, AsType, true, token, tranName) ?? Enumerable.Empty<SanadStatusReportBusiness>())
                    .Where(q => q.Guid != Guid).ToList();
                if (others.Any(q => string.Equals(q.Name, Name, StringComparison.OrdinalIgnoreCase)))
                {
                    // Off the server a repeated title is an error, and checking goes on to the
                    // range checks.
                    if (system != EnSystem.Server)
                        res.AddError("نام وضعیت (" + Name + ") تکراری می باشد");
                    else
                    {
                        // The counter is appended to the current Name, not the first one. For
                        // example, "Draft" becomes "Draft2", and if that is also taken it becomes
                        // "Draft23".
                        var cnt = 1;
                        while (others.Any(q => string.Equals(q.Name, Name, StringComparison.OrdinalIgnoreCase)))
                            Name = $"{Name}{++cnt}";
                    }
                }
                // Exactly one bound set is rejected immediately; with both null, the next line
                // accepts the status without a range.
                if (Id2From.HasValue != Id2To.HasValue)
                    return res.AddError(system, "بازه کدینگ نامعتبر است");
                if (!Id2From.HasValue)
                    return res;
                // Adds an error but does not return, so an inverted range such as 50-10, an equal
                // range such as 50-50 or a range starting at 0 is still checked for overlaps.
                if (Id2To <= Id2From || Id2From <= 0)
                    res.AddError($"بازه کدینگ نامعتبر است ({Id2From}-{Id2To})");
                // Inclusive interval intersection. For example, this 150-250 against another
                // 200-300 matches because 150 <= 300 and 200 <= 250. Other statuses with a missing
                // bound never conflict.
                var dups = others.Where(q => q.Id2From.HasValue && q.Id2To.HasValue && q.Id2From <= Id2To && Id2From <= q.Id2To).ToList();
                if (dups.Any())
                {
                    // One summary error carries this range, and one error per conflicting status
                    // follows.
                    res.AddError(system, "کد شروع بازه یا پایان بازه وضعیت " + Name + " با وضعیت دیگری همپوشانی دارد \r\n" + $"کد شروع بازه:{Id2From}\r\n" + $"کد پایان بازه:{Id2To}");
                    foreach (var item in dups)
                        res.AddError("تداخل با وضعیت(" + item.Name + ")");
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
        /// Returns null rather than an empty list when the repository has no rows. Otherwise it
        /// keeps only rows whose document type is among those listed below and whose StatusId the
        /// current cashier's user may show for that type. The result is grouped by type in the
        /// order of the calls, not the repository order. A missing cashier or user throws, and
        /// exceptions are logged and rethrown.
        /// </summary>
        public static async Task<IEnumerable<SanadStatusReportErrorTimeModel>> GetAllErrorTimeAsync(string contextGuid, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                var accessList = new List<SanadStatusReportErrorTimeModel>();
                var list = await ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetAllErrorTimeAsync(token, tranName);
                if (list == null || !list.Any())
                    return null;

                // Always uses the current cashier, so two users on one context can get different
                // lists.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);
                var user = await cashier.GetUserAsync(token, tranName);

                // Each line handles one document type, with its access list held under that type's
                // own UserAccess section, so types without a line, such as Tolid, never appear.
                accessList.AddRange(list.Where(q => q.AsType == Document.Reception && user.UserAccess.Reception.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.Pardakht && user.UserAccess.Pardakht.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.OrderSell && user.UserAccess.Sell.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.OrderBackSell && user.UserAccess.BackSell.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.OrderBuy && user.UserAccess.Buy.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.OrderBackBuy && user.UserAccess.BackBuy.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.OrderPreSell && user.UserAccess.PishFacotr.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.OrderPreBuy && user.UserAccess.PreBuy.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.OrderZayeat && user.UserAccess.Zayeat.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.AnbarKhorujAmaniyan && user.UserAccess.AmaniSadere.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.AnbarVorodAmaniyan && user.UserAccess.AmaniVarede.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.Manual && user.UserAccess.ManualSanad.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.Cheque && user.UserAccess.Check.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.AnbarGardani && user.UserAccess.AnbarGardani.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));
                accessList.AddRange(list.Where(q => q.AsType == Document.Resid && user.UserAccess.Resid.SanadStatusAccess.Where(a => a.Show).Select(c => c.StatusId).Contains(q.StatusId)));

                return accessList;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Writes the computed status onto the document only when it is positive and differs from
        /// the current StatusId, so a result of 0 leaves the document unchanged. Exceptions are
        /// logged and swallowed, and the document then keeps its old status.
        /// </summary>
        internal static async Task ApplySanadStatusIdAsync(string contextGuid, IHasSanadStatusReport data, EnSystem system, CancellationToken token = default, string tranName = "", EnTaxResult? taxResult = null)
        {
            try
            {
                if (data == null)
                    return;
                var newStatus = await GetSanadStatusIdAsync(contextGuid, data.CashierGuid, data.AsType, data.StatusId, data.ChangeStatus, system, token, tranName, taxResult);
                if (newStatus <= 0)
                    return;
                if (data.StatusId == newStatus)
                    return;
                data.StatusId = newStatus;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// تعیین کد وضعیت سند
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="taxResult"></param>
        /// <param name="cashierGuid"></param>
        /// <param name="asType"></param>
        /// <param name="oldStatusId"></param>
        /// <param name="changeStatus">وضعت تغییر سند</param>
        /// <param name="system">سیستم در حال انجام عملیات</param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        internal static async Task<short> GetSanadStatusIdAsync(string contextGuid, Guid cashierGuid, Document asType, short oldStatusId, EntityChangeSt changeStatus, EnSystem system, CancellationToken token = default, string tranName = "", EnTaxResult? taxResult = null)
        {
            // Stays 0 if an exception escapes below; the catch rethrows in that case, so 0 is
            // returned only through the early MessageDistributor returns or a zero default.
            short newStatusId = 0;
            try
            {
                var cashier = await CashierBusiness.GetAsync(contextGuid, cashierGuid, token, tranName);
                if (cashier == null)
                {
                    // From the message distributor a missing cashier yields 0, which
                    // ApplySanadStatusIdAsync treats as "no change"; every other caller gets an
                    // exception.
                    if(system == EnSystem.MessageDistributor)
                        return 0;
                    throw new NullReferenceException(nameof(cashier));
                }
                var user = await cashier.GetUserAsync(token, tranName);
                if (user == null)
                {
                    if (system == EnSystem.MessageDistributor)
                        return 0;
                    throw new NullReferenceException(nameof(cashier));
                }
                var source = ClsCache.GetCache(contextGuid).Source;
                // Chosen default for the document type; it stays 0 when no branch below applies,
                // for example a ChangeStatus that is neither New nor Edited.
                int status = 0;
                BaseSanadStatusAccess oldStatusAccess = null;
                // Starts false, so types that break without setting it, such as Tolid, end up
                // returning oldStatusId unchanged.
                bool change = false;
                switch (asType)
                {
                    case Document.Reception:
                        // Finds the user's access entry for the document's current status.
                        // SingleOrDefault throws if two entries share that StatusId. With no
                        // entry, a change is allowed; with an entry, its ChangeStatus decides.
                        oldStatusAccess = user.UserAccess.Reception.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        // For receptions, documents from the SMS parser take their own default
                        // before the New or Edited rules are looked at.
                        if (system == EnSystem.SmsParser)
                        {
                            status = user.UserAccess.Reception.SanadStatusDefaultAccess.StatusFromSmsParser;
                        }
                        else if (changeStatus == EntityChangeSt.New)
                        {
                            // New documents take a different default depending on whether this
                            // cache's source is accounting or a client.
                            if (source == ENSource.Accounting)
                                status = user.UserAccess.Reception.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                status = user.UserAccess.Reception.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.Reception.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.Pardakht:
                        oldStatusAccess = user.UserAccess.Pardakht.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        if (system == EnSystem.SmsParser)
                            status = user.UserAccess.Pardakht.SanadStatusDefaultAccess.StatusFromSmsParser;
                        else if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Accounting)
                                status = user.UserAccess.Pardakht.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                status = user.UserAccess.Pardakht.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.Pardakht.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.OrderSell:
                        oldStatusAccess = user.UserAccess.Sell.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        // A tax result takes precedence over New or Edited for sales. The enum's
                        // default value counts as no result, and a value other than Sent, Success
                        // or Failed leaves status at 0.
                        if (taxResult != null && taxResult != default(EnTaxResult))
                        {
                            switch (taxResult)
                            {
                                case EnTaxResult.Sent:
                                    status = user.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterSend;
                                    break;

                                case EnTaxResult.Success:
                                    status = user.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterSuccess;
                                    break;

                                case EnTaxResult.Failed:
                                    status = user.UserAccess.Sell.SanadStatusDefaultAccess.TaxStatusAfterFailed;
                                    break;
                            }
                        }
                        else if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Accounting)
                                status = user.UserAccess.Sell.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                status = user.UserAccess.Sell.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.Sell.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.OrderBuy:
                        oldStatusAccess = user.UserAccess.Buy.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Accounting)
                                status = user.UserAccess.Buy.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                status = user.UserAccess.Buy.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.Buy.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.OrderBackBuy:
                        oldStatusAccess = user.UserAccess.BackBuy.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Accounting)
                                status = user.UserAccess.BackBuy.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                status = user.UserAccess.BackBuy.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.BackBuy.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.OrderBackSell:
                        oldStatusAccess = user.UserAccess.BackSell.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Accounting)
                                status = user.UserAccess.BackSell.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                status = user.UserAccess.BackSell.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.BackSell.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.OrderPreSell:
                        oldStatusAccess = user.UserAccess.PishFacotr.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Accounting)
                                status = user.UserAccess.PishFacotr.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                status = user.UserAccess.PishFacotr.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.PishFacotr.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.OrderZayeat:
                        oldStatusAccess = user.UserAccess.Zayeat.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Accounting)
                                status = user.UserAccess.Zayeat.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                status = user.UserAccess.Zayeat.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.Zayeat.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.AnbarGardani:
                        oldStatusAccess = user.UserAccess.AnbarGardani.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        // Here and for Manual, Cheque and Resid, new documents always use
                        // InsertFromAccounting whatever the source; Cheque also has no edit
                        // default, so an edited cheque gets 0.
                        if (changeStatus == EntityChangeSt.New)
                            status = user.UserAccess.AnbarGardani.SanadStatusDefaultAccess.InsertFromAccounting;
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.AnbarGardani.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.AnbarVorodAmaniyan:
                        oldStatusAccess = user.UserAccess.AmaniVarede.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Accounting)
                                status = user.UserAccess.AmaniVarede.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                status = user.UserAccess.AmaniVarede.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.AmaniVarede.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.AnbarKhorujAmaniyan:
                        oldStatusAccess = user.UserAccess.AmaniSadere.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Accounting)
                                status = user.UserAccess.AmaniSadere.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                status = user.UserAccess.AmaniSadere.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.AmaniSadere.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.Manual:
                        oldStatusAccess = user.UserAccess.ManualSanad.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                            status = user.UserAccess.ManualSanad.SanadStatusDefaultAccess.InsertFromAccounting;
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.ManualSanad.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.Cheque:
                        oldStatusAccess = user.UserAccess.Check.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                            status = user.UserAccess.Check.SanadStatusDefaultAccess.InsertFromAccounting;
                        break;

                    case Document.Resid:
                        oldStatusAccess = user.UserAccess.Resid.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                            status = user.UserAccess.Resid.SanadStatusDefaultAccess.InsertFromAccounting;
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.Resid.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    case Document.OrderPreBuy:
                        oldStatusAccess = user.UserAccess.PreBuy.SanadStatusAccess.SingleOrDefault(q => q.StatusId == oldStatusId);
                        change = oldStatusAccess == null || oldStatusAccess.ChangeStatus;
                        if (changeStatus == EntityChangeSt.New)
                        {
                            if (source == ENSource.Accounting)
                                status = user.UserAccess.PreBuy.SanadStatusDefaultAccess.InsertFromAccounting;
                            else
                                status = user.UserAccess.PreBuy.SanadStatusDefaultAccess.InsertFromClients;
                        }
                        else if (changeStatus == EntityChangeSt.Edited)
                        {
                            status = user.UserAccess.PreBuy.SanadStatusDefaultAccess.StatusAfterEdit;
                        }
                        break;

                    // These types compute nothing: change stays false, so the old id comes back
                    // and ApplySanadStatusIdAsync writes nothing.
                    case Document.Tolid:
                    case Document.HavaleBank:
                    case Document.HavaleSandoq:
                    case Document.HavaleTankhah:
                    case Document.OrderPreBackSell:
                        break;

                    // Any other document type throws, which is logged and rethrown.
                    default:
                        throw new NotImplementedException();
                }
                // When the current status forbids changes, the old id is returned as is, even if a
                // default was found.
                if (!change)
                    newStatusId = (short)oldStatusId;
                else
                    newStatusId = checked((short)status);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return newStatusId;
        }

        /// <summary>
        /// Passes through to the repository's minimum error time for the context.
        /// </summary>
        public static async Task<int> GetMinErrorTimeAsync(string contextGuid, CancellationToken token = default(CancellationToken) ,string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetMinErrorTimeAsync(token, tranName);
        }

        /// <summary>
        /// Builds an unsaved placeholder status that is active and has the fixed NotDeterminedId,
        /// wrapped in a completed task. Its Name goes through the FixString setter, and because Id
        /// is non-zero, SaveAsync would keep 9999 instead of drawing a new id.
        /// </summary>
        public static Task<SanadStatusReportBusiness> GenerateNotDeterminedAsync(string contextGuid)
        {
            try
            {
                return Task.FromResult(new SanadStatusReportBusiness(contextGuid)
                {
                    ChangeStatus = EntityChangeSt.New,
                    ContextGuid = contextGuid,
                    Guid = Guid.NewGuid(),
                    Id = NotDeterminedId,
                    Name = "تعیین وضعیت نشده (پیش فرض)",
                    Status = true
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Saves each item with its own SaveAsync call and no tranName, so every item commits or
        /// rolls back on its own, and a failed item does not undo earlier ones. Results build up in
        /// one object, and cancellation is checked before each item. When a callback is given, it
        /// is called synchronously after each item and once more from the thread pool at the end.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<SanadStatusReportBusiness> lst, bool send2Server, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                // The finally below still runs on this return, so with a callback an empty or null
                // list still gets a final 0-of-0 report.
                if (lst == null || !lst.Any())
                    return ret;
                int current = 0;
                foreach (var item in lst)
                {
                    current++;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // sendToServer is passed through, so each saved item may start its own
                    // background send; fileInfo is null and tryCount keeps its default.
                    ret.AddReturnedValue(await item.SaveAsync(system, send2Server, null, token: token));
                    if (percentCompleted != null)
                    {
                        // The previous report's token is cancelled, and each report gets a new
                        // source that cancels itself after 60000 milliseconds.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;
                        // lst.Count() enumerates the sequence again on each report, so a lazily
                        // built sequence is walked once more per item.
                        percentCompleted(new PercenteCompletedEventArgs(lst.Count(), current, item.Name, invokeTkn));
                    }
                }
            }
            catch (Exception ex)
            {
                // Only exceptions thrown outside SaveAsync reach this catch, such as one thrown by
                // the progress callback; SaveAsync records its own failures in its returned
                // result.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    // Reports current equal to total even after an error or cancellation, and runs
                    // on the thread pool without being awaited, so it may finish after this method
                    // returns.
                    Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)));
                }
            }
            return ret;
        }

        #endregion Utility
    }
}
