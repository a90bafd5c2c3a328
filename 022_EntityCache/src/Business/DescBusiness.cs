/*
 * Stores a description entry (text with source, destination and section) in the local cache
 * database and pushes it to the server. Saves and save-result updates go through one semaphore
 * shared by every instance, inside a transaction that is opened when no transaction name is given
 * and settled by ClsCache.TransactionDestiny. After a successful save, with buffering enabled and
 * login state Success, the entity is mapped to a WebDesc and sent through ClsCache.SendData, and a
 * DescWaiter waits for the server's answer. ResendNotSentsAsync reloads not-sent records and sends
 * them with a cap on tasks in flight, reporting progress on the cache's sync-status object; static
 * readers filter, search and sort stored entries.
 */
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Mime;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.Interfaces.Sync;
using SyncStatusEnum = PacketParser.Entities.SyncStatus;

namespace EntityCache.Business
{
    /// <summary>
    /// The business object is also the record the repository stores and returns, so the same
    /// instance carries user data, delivery fields and send state.
    /// </summary>
    public class DescBusiness : BaseBusiness<DescBusiness>, IDesc, IHasGuid, IHasModified, IHasStatus, IHasJustGuid,
        ISyncFromClient2Server<DescBusiness>, IDeliverableEntity, IEditableDelivery
    {
        /// <summary>
        /// Static, with a count of 1, so saves and save-result updates of all DescBusiness
        /// instances in the process run one at a time, whatever their context.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public static int DbCount { get; }
        /// <summary>
        /// Resolved on every access from the cache for ContextGuid, so the context must be
        /// registered in ClsCache before this is read.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).GlobalDatabaseManager as IDatabaseManager;
        public override string ContextGuid { get; set; }

        #region Interfaces
        /// <summary>
        /// New entries start as NotSent, which makes ServerSt show the sending text until a save
        /// result changes the status.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; } = ServerStatusForClient.NotSent;




        public Guid Guid { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }
        public bool Checked { get; set; }
        /// <summary>
        /// Read-only display text, recomputed by ServerSt on each read.
        /// </summary>
        public string SendToServerStatus
        {
            get
            {
                return ServerSt();
            }
        }



        public DescSection @Section { get; set; }
        public TicketTargetEnum SourceType { get; set; }
        public TicketTargetEnum DestinationType { get; set; }
        public DateTime Modified { get; set; }
        #endregion
       
        /// <summary>
        /// Per instance, so two sends of the same entry queue behind each other, while different
        /// entries can be sent in parallel.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call; the previous source is cancelled first, so a
        /// newer send of this entry ends a send still waiting for its turn or its answer.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        #region constructors
        public DescBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion
        #region local properties

        public string Destination { get; set; } = "";

        public string Description { get; set; } = "";
        public string Source { get; set; } = "";
        public bool Status { get; set; } = true;
        #endregion

        #region Conflict Manager And Syncronization
        /// <summary>
        /// Builds the status text by switch. Received and Viewed append HostRefrenced in brackets,
        /// and Delivered appends DeliveryId; for example, Delivered with DeliveryId 12 gives the
        /// display name followed by "(12)". Finally and Faild show the display name alone, NotSent
        /// has fixed text, and any other value falls back to fixed text plus the enum name.
        /// </summary>
        public string ServerSt()
        {
            switch (this.ServerStatus)
            {
                case ServerStatusForClient.NotSent:
                    {
                        return "در حال ارسال..";
                    }
                case ServerStatusForClient.Received:
                    {
                        return $"{this.ServerStatus.GetDisplay()}({this.HostRefrenced})";
                    }
                case ServerStatusForClient.Viewed:
                    {
                        return $"{this.ServerStatus.GetDisplay()}({this.HostRefrenced})";
                    }
                case ServerStatusForClient.Finally:
                    {
                        return this.ServerStatus.GetDisplay();
                    }

                case ServerStatusForClient.Faild:
                    {
                        return this.ServerStatus.GetDisplay();
                    }

                case ServerStatusForClient.Delivered:
                    {
                        return $"{this.ServerStatus.GetDisplay()}({this.DeliveryId})";
                    }
                default:
                    {
                        return $"خطا در تشخیص{this.ServerStatus}";
                    }
            }
        }
        /// <summary>
        /// Returns a result object rather than throwing; exceptions and cancellation are folded
        /// into ret. Setting await4send makes the server round trip part of the result; otherwise
        /// the send runs detached and its outcome is not reported.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, bool await4send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            // An empty tranName means this call owns the transaction: it makes up a unique name,
            // begins it, and settles it in finally. A caller-supplied name is joined and left
            // open.
            bool autoTran = string.IsNullOrEmpty(tranName) ; if (autoTran) { tranName = Guid.NewGuid().ToString(); }
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // Sending needs both the caller's request and BufferEnable on the cache; when
                // either is false the entry is only saved locally.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
                // Waits on the shared static semaphore unless awaitOnSemaphore is false; the
                // caller's token is passed to the guard, and its Token is checked next.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"DescBusinesss/{nameof(SaveAsync)}", tokens: new CancellationToken[] { token }))
                {
                    if (dis.Token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    if (autoTran) { ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName)); }
                    // Set after the begin step so finally only settles a transaction this call
                    // attempted to open. If the guard or the begin call throws, the flag stays
                    // false and TransactionDestiny is skipped.
                    transactionHasBeenCreated = true;
                    // Validation runs inside the transaction; on failure the method returns early,
                    // and finally settles the transaction with HasError true.
                    ret.AddReturnedValue(CheckValidation(system));
                    if (ret.HasError) { return ret; }
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDesc.SaveAsync(this, tryCount: tryCount, token: token, tranName: tranName));
                }
            }
            catch (OperationCanceledException v)
            {
                ret.AddReturnedValue(v);
            }
            catch (System.Exception v)
            {
                Log.Error(v, "");
                ret.AddReturnedValue(v);
            }
            finally
            {
                // Non-short-circuit & evaluates both flags, which makes no difference to the
                // outcome here. ret.HasError is passed so the commit-or-rollback choice follows
                // the collected errors.
                if (autoTran & transactionHasBeenCreated) { ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true)); }
                // Runs in finally after the transaction is settled, so the server only receives
                // entries whose local save had no error and only while login state is Success.
                if (!ret.HasError && sendToServer && ClsCache.GetCache(ContextGuid).BufferLoginState.Status == EnLoginResult.Success)
                {
                    if (await4send) { ret.AddReturnedValue(await Send2ServerAsync(token, system, priority)); }
                    else
                    {
                        // The discarded task is fire-and-forget; its exceptions are caught and
                        // logged inside Send2ServerAsync, not here.
                        var _ = Task.Run(() => Send2ServerAsync(token, system, priority));
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// One send round: map this entry to a WebDesc, wrap it in save-request packets, queue
        /// them, then wait for the matching save response through a DescWaiter keyed by Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            using var monitor = new JaegerMonitor(nameof(Send2ServerAsync));
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var delToken = _sendToken.Token;
                // The guard gets both the caller's token and this send's own token, so either the
                // caller or a later send of the same entry can stop the wait.
                using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, $"{nameof(DescBusiness)}/{nameof(Send2ServerAsync)}", tokens: new CancellationToken[] { token,delToken});
                {
                    if (dis.Token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    var context = new List<WebDesc>();
                    context.Add(await this.ToWebItemAsync());
                    var contextPackets = WebDesc.GenerateSaveRequest(context);
                    // Checked again after the mapping await, so a send cancelled during mapping
                    // does not put packets on the wire.
                    if (dis.Token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }

                    // The waiter is created before SendData so a fast response cannot arrive
                    // before anyone is listening; disposing it ends the wait on any path.
                    using (var waiter = new DescWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), guid: this.Guid, token: dis.Token))
                    {
                        ClsCache.GetCache(ContextGuid).SendData(contextPackets, priority);
                        ret.AddReturnedValue(await waiter.WaitForSaveResponse("DescBusinessWaiter"));
                    }
                }


            }
            catch (OperationCanceledException v)
            {
                ret.AddReturnedValue(v);
            }
            catch (System.Exception v)
            {
                Log.Error(v, "");
                ret.AddReturnedValue(v);
            }
            return ret;
        }

        /// <summary>
        /// Unlike SaveAsync, this does not take the shared semaphore and does not separate
        /// cancellation from other exceptions; both are logged and added to ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName); if (autoTran) { tranName = Guid.NewGuid().ToString(); }
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // Same ownership rule as SaveAsync: with no tranName a transaction is begun here
                // and settled in finally by TransactionDestiny using ret.HasError.
                if (autoTran) { ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName)); }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDesc.RemoveAsync(Guid, tryCount: tryCount, token: token, tranName: tranName));
            }
            catch (System.Exception v)
            {
                Log.Error(v, "");
                ret.AddReturnedValue(v);
            }
            finally
            {
                if (autoTran) { ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true)); }
            }
            return ret;
        }
        #endregion
        #region get

        /// <summary>
        /// Guid.Empty short-circuits to a completed null result without touching the repository, so
        /// callers must handle null.
        /// </summary>
        public static Task<DescBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid == Guid.Empty) { return Task.FromResult((DescBusiness) null); }
            return ClsCache.GetCache(contextGuid).CacheRepository.IDesc.GetFromDatabaseAsync(guid, token: token, tranName: tranName);
        }

        /// <summary>
        /// The instance wrapper has its own default of 20 parallel sends, while the static method
        /// defaults to 5; which one is called decides the limit when none is given.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 20)
        {
            return await ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }
        /// <summary>
        /// Sends every stored entry still listed as not sent. Progress goes to the cache's Desc
        /// sync-status object when one exists, and finally marks it Failed or Success from
        /// ret.HasError.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName = "", short maxParalelTask = 5)
        {
            using var monitor = new JaegerMonitor(nameof(ResendNotSentsAsync));
            var ret = new ReturnedSaveFuncInfo();
            IDescRepository descRepo = null;
            // Breadcrumb written as steps pass; only its last value matters, because the catch
            // logs it to show how far the method got.
            var line = 0;
            try
            {
                var sender = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Desc;
                if (sender != null)
                {
                    line = 990;
                    sender.ShortMessage = "در حال ارسال شرح های آماده";
                    line = 991;
                    sender.Status = SyncStatusEnum.Syncing;
                    line = 992;
                    // The status object holds this ret, so it sees messages added as the method
                    // goes on.
                    sender.FinalStatus = ret;
                    line = 993;
                    sender.Group = SyncPart.Essentials3;
                    line = 994;
                }
                line = 998;
                if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                line = 999;
                // A missing BufferCancellationToken is taken as no server connection, and the
                // method returns an error before reading the database.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                {
                    return ret.AddError(EnSystem.OutPut, "ارتباط با سرور برقرار نیست!");
                }
                line = 1000;
                if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                line = 1001;
                if (ClsCache.GetCache(contextGuid).CacheRepository.IDesc == null)
                {
                    descRepo = ClsCache.GetCache(contextGuid).CacheRepository.IDesc;
                    var _ = descRepo ?? throw new NullReferenceException(nameof(descRepo));
                }
                line = 2;
                // The repository is cast to its sync interface to list Guids of unsent entries; a
                // null result becomes an empty list so the count and empty checks below work.
                var notsents = await ((ISyncRepository<DescBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.IDesc).GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                if (sender != null)
                {
                    sender.TotalCount = notsents?.Count ?? 0;
                }
                line = 3;
                if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                // With nothing to send, the method returns an information message carrying the
                // count.
                if (notsents == null || !notsents.Any()) { return ret.AddInformation($"شرح های آماده سینک هستند تعداد شرح سینک شده:{notsents?.Count ?? 0}"); }
                if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var count = 0;
                line = 5;
                if (notsents != null && notsents.Any())
                {
                    foreach (var item in notsents)
                    {
                        if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                        count++;
                        // Each Guid is reloaded from the database so the freshest ServerStatus
                        // decides below whether it still needs sending.
                        var obj = (await GetFromDatabaseAsync(contextGuid, item, token: token, tranName: tranName));
                        if (sender != null)
                        {
                            sender.ShortMessage = $"شرح جاری:{obj.Description}";
                            sender.Count = count;
                        }
                        if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                        // Entries already Viewed or Delivered by the server are skipped with an
                        // information note, so a resend does not push an entry the server has
                        // already handled.
                        if (obj.ServerStatus == ServerStatusForClient.Viewed || obj.ServerStatus == ServerStatusForClient.Delivered)
                        {
                            ret.AddInformation(
                                  "current status on database is delivered!\r\n" +
                                  "EntityType: Desc \r\n" +
                                  $"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n" +
                                  $"EntityDesc:{obj?.Destination}");
                            continue;
                        }
                        if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                        // Each send runs on the thread pool with the caller's token and
                        // EnSystem.OutPut; the sends use per-instance semaphores, so distinct
                        // entries really run in parallel.
                        tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.OutPut)));
                        // Throttle: once the list holds maxParalelTask tasks, wait for whichever
                        // finishes first, record its result and drop it. With a limit of 5, the
                        // sixth send starts only after one of the first five ends, so at most 5
                        // are in flight.
                        if (tasks.Count >= maxParalelTask)
                        {
                            var item2 = await Task.WhenAny(tasks);
                            ret.AddReturnedValue(await item2);
                            tasks.Remove(item2);
                        }
                    }
                }
                // Waits for the sends still running after the loop and adds their results.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
                line = 7;
                if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                line = 8;
                tasks = null;
            }
            catch (System.Exception v)
            {
                Log.Error(v, $"line:{line}");
                ret.AddReturnedValue(v);
            }
            finally
            {
                // The cache is looked up again here, so a status object that is missing at this
                // point is left untouched.
                if (ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Desc != null)
                {
                    if (ret.HasError)
                    {
                        ClsCache.GetCache(contextGuid).SendData2ServerInstance.Desc.ShortMessage = "با شکست مواجه شد";
                        ClsCache.GetCache(contextGuid).SendData2ServerInstance.Desc.Status = SyncStatusEnum.Failed;
                    }
                    else
                    {
                        ClsCache.GetCache(contextGuid).SendData2ServerInstance.Desc.ShortMessage = $"با موفقیت انجام شد.";
                        ClsCache.GetCache(contextGuid).SendData2ServerInstance.Desc.Status = SyncStatusEnum.Success;
                    }
                }
            }
            return ret;
        }

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IDesc;
        }

        /// <summary>
        /// Records the server's SaveResponse on this entry through the repository under the shared
        /// semaphore. Modified is stamped before the lock is taken, so it changes even if the
        /// update later fails.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            bool autoTran = string.IsNullOrEmpty(tranName); if (autoTran) { tranName = Guid.NewGuid().ToString(); }
            try
            {
                Modified = DateTime.Now;
                using (await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, $"Desc/{nameof(SetSaveResultAsync)}", tokens: new CancellationToken[] { token }))
                {
                    // A transaction is begun only when the caller passed no tranName; a caller's
                    // transaction is left for the caller to settle.
                    if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IDesc.SetSaveResult(item,
                                                                                       token, tryCount: tryCount,
                                                                                       tranName: tranName));
                }
            }
            catch (OperationCanceledException v)
            {
                ret.AddReturnedValue(v);
            }
            catch (Exception v)
            {
                Log.Error(v, "");
                ret.AddReturnedValue(v);
            }
            finally
            {
                if (autoTran) { ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true)); }
            }
            return ret;
        }
        #endregion
        /// <summary>
        /// With the default status of true, only entries whose Status is true are returned; null is
        /// passed on to the repository as given.
        /// </summary>
        public static async Task<IEnumerable<DescBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IDesc.GetAllAsync(status, token, tranName);
        }

        public static async Task<DescBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IDesc.GetAsync(guid, token, tranName);
        }
        public static async Task<IEnumerable<DescBusiness>> GetAllAsync(string contextGuid, DescSection section, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IDesc.GetAllAsync(section, status, token, tranName);
        }

        /// <summary>
        /// Loads all entries with the given status, keeps one section unless it is None, then keeps
        /// entries whose Description contains every search term. For example, "tax fee" split into
        /// two terms keeps only descriptions holding both. Results are sorted by Description.
        /// </summary>
        public static async Task<List<DescBusiness>> GetAllAsync(string contextGuid, string search, DescSection section, CancellationToken token, bool? status = true)
        {
            var monitor = new JaegerMonitor(nameof(GetAllAsync));
            try
            {
                // A null search becomes empty, so SplitString is always called on a string.
                if (string.IsNullOrEmpty(search)) { search = ""; }
                var notsaveds = await GetAllAsync(contextGuid, status: status, token: token, tranName: "");
                if (section != DescSection.None)
                {
                    notsaveds = notsaveds?.Where(p => p.Section == section);
                }
                List<string> searchs = search.SplitString();
                if (searchs?.Count > 0)
                {
                    foreach (var item in searchs)
                    {
                        if (string.IsNullOrEmpty(item) || item.Trim() == "") continue;

                        // Each term adds another Where, so the terms combine as AND; the match is
                        // case-sensitive Contains.
                        notsaveds = notsaveds?.Where(x => x.Description.Contains(item));
                    }
                }
                notsaveds = notsaveds?.OrderBy(o => o.Description).ToList();
                // Returns null on cancellation instead of throwing, so callers must tell null
                // apart from an empty list.
                if (token.IsCancellationRequested) { return null; }
                return notsaveds?.ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception v)
            {
                Log.Error(v, "");
                throw;
            }
            finally
            {
                // The monitor is disposed by hand in finally, with the same effect as a using
                // block.
                if ((object)monitor != null)
                {
                    monitor.Dispose();
                }
            }
        }

        #region save
        /// <summary>
        /// Maps this entry onto a fresh WebDesc through DescMapper for its context; errors are
        /// logged and rethrown, so Send2ServerAsync's catch records them.
        /// </summary>
        public async Task<WebDesc> ToWebItemAsync(CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor(nameof(ToWebItemAsync));
            try
            {
                return await DescMapper.Instance.MapAsync(ContextGuid, this, new WebDesc(), "", token);
            }
            catch (System.Exception v)
            {
                Log.Error(v, "");
                throw;
            }
        }

        /// <summary>
        /// The only rule checked is a non-empty Description; the error is tagged with the property
        /// name and the caller's system value.
        /// </summary>
        private ReturnedSaveFuncInfo CheckValidation(EnSystem system)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(this.Description))
                {
                    ret.AddError(system, "شرح تکمیل نشده است", nameof(this.Description));
                }
            }
            catch (System.Exception v)
            {
                Log.Error(v, "");
                ret.AddReturnedValue(v);
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Saves the items one after another, each through SaveAsync with its own semaphore wait
        /// and, when tranName is empty, its own transaction, so one failed item does not undo the
        /// earlier ones. Every result is merged into one ret.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<DescBusiness> list, bool send2Server, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "", CancellationToken token = default, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                #region Null Control
                // A null or empty list returns an empty result at once, and finally then reports 0
                // of 0 when a callback is given.
                if (list?.Any() != true) { return ret; }
                #endregion
                var current = 0;
                foreach (var item in list)
                {
                    current++;
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    // The true in fourth position fills SaveAsync's awaitOnSemaphore, so every
                    // item waits its turn on the shared semaphore.
                    ret.AddReturnedValue(await item.SaveAsync(system, send2Server, priority: priority, true, tryCount: tryCount, tranName: tranName, token: token));
                    if (percentCompleted != null)
                    {
                        // Each progress event gets a new token source that cancels itself after
                        // 60000 ms, and the previous event's token is cancelled first. For four
                        // items the events carry (4,1) to (4,4), each with that item's
                        // Description.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(list.Count(), current, item.Description, invokeToken.Token));
                    }
                }
            }
            catch (Exception v)
            {
                Log.Error(v, "");
                ret.AddReturnedValue(v);
            }
            finally
            {
                // The closing event always reports total equal to current with empty text, even
                // after an error or early cancellation, and is raised on the thread pool without
                // being awaited.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    Task.Run(() => percentCompleted.Invoke(new PacketParser.EventArgs.PercenteCompletedEventArgs(list?.Count() ?? 0, list?.Count() ?? 0, "", invokeTkn)));
                }
            }
            return ret;
        }
    }
}
