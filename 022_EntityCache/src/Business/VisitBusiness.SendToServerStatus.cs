/*
 * Keeps a visit record in a context-scoped local store and pushes it to a server, and reports the
 * visit's delivery state as display text. Saves validate first (optionally filling an empty
 * Description), write through the context's visit repository inside a transaction, and then may
 * send, either awaited or in the background. A send maps the visit to a WebVisit, builds save
 * packets, dispatches them and waits on a VisitWaiter for the reply. The static resend routine
 * loads every not-sent visit and sends them with bounded parallelism while updating a shared
 * progress object. Delivery and save results come back through methods that write them to the
 * repository inside their own transactions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;

#nullable enable

namespace EntityCache.Business
{
    public  class VisitBusiness : WebVisit, ISyncFromClient2Server<VisitBusiness>, IDeliverableEntity, IEditableDelivery, IHasContext
    {
        /// <summary>
        /// Static, so one save at a time runs across every VisitBusiness instance, not just this
        /// one.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance: overlapping sends of the same visit queue behind each other, while
        /// different visits can send concurrently.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every send; cancelling the old source stops a send still in progress for
        /// this instance when a newer one starts.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();




 /// <summary>
 /// The context key chooses which ClsCache entry (repository, database manager, buffer state) every
 /// instance and static method uses.
 /// </summary>
 public VisitBusiness(string? contextGuid)
 {
     ContextGuid = contextGuid;
    }
        public string? ContextGuid { get; set; }

		/// <summary>
		/// Computed from ServerStatus on every read and kept out of JSON output.
		/// </summary>
		[JsonIgnore]
		public string SendToServerStatus { get {  return ServerSt(); } }
		/// <summary>
		/// Turns ServerStatus into text: Sent and Delivered add HostRefrenced in parentheses,
		/// Rejected adds DeliveryId, NotSent and DeliveryFailed show only the display name,
		/// Prossesing returns a fixed message, and any other value returns a fixed prefix followed
		/// by the raw enum value.
		/// </summary>
		public string ServerSt()
		{
		
		switch (ServerStatus) {

                case ServerStatusForClient.Prossesing:
                    return "در حال ارسال..";
                case ServerStatusForClient.Sent:
                    return $"{PacketParser.Utilities.GetDisplay<PacketParser.Entities.ServerStatusForClient>(ServerStatus)  }({HostRefrenced})";
                case ServerStatusForClient.Delivered:
                    return $"{PacketParser.Utilities.GetDisplay<PacketParser.Entities.ServerStatusForClient>(ServerStatus) }({HostRefrenced})";
                case ServerStatusForClient.NotSent:
                    return PacketParser.Utilities.GetDisplay<PacketParser.Entities.ServerStatusForClient>(ServerStatus);
                case ServerStatusForClient.DeliveryFailed:
                    return PacketParser.Utilities.GetDisplay<PacketParser.Entities.ServerStatusForClient>(ServerStatus);
                case ServerStatusForClient.Rejected:
                    return $"{PacketParser.Utilities.GetDisplay<PacketParser.Entities.ServerStatusForClient>(ServerStatus) }({DeliveryId})";
                default:
                    return $"خطا در تشخیص{ServerStatus}";
            }
        
		}

        /// <summary>
        /// Errors accumulate, so a visit with an empty Description and VisitNo 0 gets both
        /// messages. For example, with autoFixValidationCount 2, a non-Web system and an empty
        /// Description, the Description is filled and the method recurses with 1. That inner call
        /// finds the Description set, checks VisitNo and returns, and its result is merged into the
        /// outer one.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, short autoFixValidationCount)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(Description))
                {
                    // Web callers never get the automatic fix, and a count of 0 turns the fix off.
                    if (autoFixValidationCount > 0 && system != EnSystem.Web)
                    {
                        Description = "شرح اتوماتیک جهت تور ویزیت";
                        ret.AddInformation($@"autoFixValidationCount({autoFixValidationCount}):changed Description:{Description}");
                        // The early return skips the VisitNo check in this frame, but the
                        // recursive call performs it.
                        ret.AddReturnedValue(await CheckValidationAsync(system, --autoFixValidationCount));
                        return ret;
                    }
                    ret.AddReturnedValue(ReturnedState.Error, "توضیحات نباید خالی باشد");
                }

                if (VisitNo <= 0)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "شماره ویزیت باید مقدار داشته باشد");
                }

            }
            catch (Exception e)
            {
                ret.AddReturnedValue(ReturnedState.Error, e.Message);
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// A transaction is opened here only when tranName is empty; otherwise the caller's
        /// transaction is used and its commit or rollback is left to the caller. Sending happens in
        /// the finally block, after the transaction is resolved, and only when nothing recorded an
        /// error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, short autoFixValidationCount, bool sendToServer, Priority priority = Priority.Nolevel, bool awaitOnSemaphore = true, bool await4send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            var transactionHasBeenCreated = false;
            try
            {
                // A send request is dropped when the context's buffer is disabled.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;

                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, $"{nameof(VisitBusiness)}/{nameof(SaveAsync)}", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    if (autoTran) { ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName)); }
                    // Set after the guard is entered so the finally block resolves only a
                    // transaction this call opened; it is combined with autoTran below.
                    transactionHasBeenCreated = true;
                    // A validation error returns before the repository write, and the finally
                    // block then resolves the transaction with the error flag set.
                    ret.AddReturnedValue(await CheckValidationAsync(system, autoFixValidationCount));
                    if (ret.HasError)
                    {
                        return ret;
                    }
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IVisit.SaveAsync(this, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                {
                    // The error flag is passed so TransactionDestiny can decide the transaction's
                    // outcome from this call's result.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }

                if (!ret.HasError)
                {
                    // The visit is sent only when the buffer's login state is Success.
                    if (sendToServer && ClsCache.GetCache(ContextGuid).BufferLoginState.Status == EnLoginResult.Success)
                    {
                        if (await4send)
                        {
                            ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                        }
                        else
                        {
                            // Fire-and-forget: the send's result is not merged into ret, so the
                            // caller sees only the save outcome.
                            var t = Task.Run(() => Send2ServerAsync(token, system, priority), token);
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the server's save reply collected by the waiter, not the result of dispatching
        /// the packets.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Nolevel)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var tokenSource = _sendToken.Token;
                // The guard combines the caller's token with this send's own token, so either a
                // caller cancellation or a newer send on this instance can end the wait.
                using var dis = await _sendToServerSemaphore.GaurdAsync(true, $"{nameof(VisitBusiness)}/{nameof(Send2ServerAsync)}", 60000, token, tokenSource);
                if (dis.Token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                var webItems = new List<WebVisit>();
                {
                    webItems.Add(await VisitMapper.Instance.MapAsync(ContextGuid, this, new WebVisit(),"", token));
                }
                // Packets are built from a list that holds only this visit.
                var paks = WebVisit.GenerateSaveRequest(webItems,0);
             
                
                if (dis.Token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                // Constructed before dispatch starts, so it is waiting on this visit's Guid before
                // any reply to the packets can arrive. It has a 300000 ms timeout and stops when
                // the guard token is cancelled.
                using var waiter = new VisitWaiter(WebContextHolder.GetWebContextHolder(ContextGuid),Guid, dis.Token, 300000);
                // The dispatch runs in the background and its result is discarded; success or
                // failure is read from the waiter below.
                _ = Task.Run(async () => await ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                
                ret.AddReturnedValue(await waiter.WaitForSaveResponse("visitBusinessWaiter"));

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



        public Task<WebVisit> ToWebItemAsync(CancellationToken token)
        {
            return VisitMapper.Instance.MapAsync(ContextGuid, this, new WebVisit(), "", token);
        }

        /// <summary>
        /// Instance entry point that forwards to the static routine; the instance's own data is not
        /// used.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 20)
        {
            return await ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }


        /// <summary>
        /// Guid.Empty returns null without touching the repository.
        /// </summary>
        public static Task<VisitBusiness?> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return guid == Guid.Empty
                ? Task.FromResult<VisitBusiness?>(null)
                : ClsCache.GetCache(contextGuid).CacheRepository.IVisit.GetFromDatabaseAsync(guid, token, tranName);
        }
        /// <summary>
        /// Progress is reported through the context's shared Visit sync state, which also keeps a
        /// reference to ret, so results added later stay visible through FinalStatus.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 20)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            var system = EnSystem.General;

                var state = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Visit;
                if (state != null)
                {
                    state.ShortMessage = "در حال ارسال ویزیت ها";
                    state.Status = SyncStatus.InProgress;
                    state.FinalStatus = ret;
                    state.Group = SyncPart.Visit;
                }

                try
                {
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }

                    // A null BufferCancellationToken is taken to mean there is no connection to
                    // the server, and the routine stops with an error.
                    if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    {
                        return ret.AddError(system, "ارتباط با سرور برقرار نیست!");
                    }
                    
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }

                    if (ClsCache.GetCache(contextGuid).CacheRepository.IVisit == null)
                    {
                        var visitRepo = ClsCache.GetCache(contextGuid).CacheRepository.IVisit;
                        throw new NullReferenceException(nameof(visitRepo));
                    }
                    var list = await ClsCache.GetCache(contextGuid).CacheRepository.IVisit.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();

                    if (state != null)
                    {
                        state.TotalCount = list?.Count ?? 0;
                    }
                    
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    // An empty or null list returns with information only, so the finally block
                    // marks the state Success.
                    if (!(list?.Any() ?? false))
                    {
                        ret.AddInformation($"ویزیت ها سینک هستند تعداد ویزیت سینک شده:{list?.Count ?? 0}");
                        return ret;
                    }
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    var cnt = 0;
                    var total = (decimal)(list?.Count ?? 0);
                    if (list != null && list.Any())
                    
                        foreach (var guid in list)
                        {
                            if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                            var item = await GetFromDatabaseAsync(contextGuid, guid, token, tranName);
                            // Guids that no longer load are skipped and not counted, so Count can
                            // end below TotalCount.
                            if (item == null)
                                continue;
                            ++cnt;
                            if (state != null)
                            {
                                state.ShortMessage = $"ویزیت جاری شماره {item.VisitNo}";
                                state.Count = cnt;
                            }
                            if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }

                            // Delivered or Rejected visits are skipped even when listed as not
                            // sent.
                            if (item.ServerStatus == ServerStatusForClient.Delivered || item.ServerStatus == ServerStatusForClient.Rejected)
                            {
                                ret.AddInformation($"current status on database is delivered!\r\nEntityType: Tafsil \r\n" +
                                                   $"EntityGuid:{item?.Guid ?? Guid.Empty}");
                                continue;
                            }

                            if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }

                            tasks.Add(Task.Run(() => item.Send2ServerAsync(token, EnSystem.General), token));

                            // Throttle: with the default of 20 and 25 visits, the 21st add waits
                            // for one task to finish, merges its result and removes it, so no more
                            // than 20 sends run at once. The rest are awaited together below.
                            if (tasks.Count >= maxParalelTask)
                            {
                                var t = await Task.WhenAny(tasks);
                                ret.AddReturnedValue(await t);
                                tasks.Remove(t);
                            }
                        }
                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    tasks = null;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    ret.AddReturnedValue(e, "");
                }
                finally
                {
                    // Status is decided by whether any error was merged from any send, so one
                    // failed visit marks the whole run Failed.
                    if (state != null)
                    {
                        if (ret.HasError)
                        {
                            state.ShortMessage = "با شکست مواجه شد";
                            state.Status = SyncStatus.Failed;
                        }
                        else
                        {
                            state.ShortMessage = "با موفقیت انجام شد.";
                            state.Status = SyncStatus.Success;
                        }
                    }
                }

                return ret;
        }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            return SetDeliveryAsync(ContextGuid, del, token, tryCount, tranName);
        }
		/// <summary>
		/// Same transaction rule as SaveAsync: a transaction is opened and resolved here only when
		/// tranName is empty.
		/// </summary>
		public static async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(string contextGuid, WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
		{
			var autoTran = string.IsNullOrEmpty(tranName);
			if (autoTran)
			{
				tranName = Guid.NewGuid().ToString();
			}
			var ret = new ReturnedSaveFuncInfo();
			try
			{
				if (autoTran) { ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName)); }
				ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IVisit.SetDeliveryAsync(del, token, tryCount, tranName));
			}
			catch (OperationCanceledException exp)
			{
				ret.AddReturnedValue(exp);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				ret.AddReturnedValue(ex, "");
			}
			finally
			{
				if (autoTran)
				{
					ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
				}
			}
			return ret;
		}
        /// <summary>
        /// line records the last step reached so the error log shows where a failure happened; a
        /// throw inside SetSaveResult logs 4.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            var line = 0;
            var autoTran = string.IsNullOrEmpty(tranName);
            line = 1;
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            line = 2;
            var ret = new ReturnedSaveFuncInfo();
            line = 3;
            try
            {
                if (autoTran) { ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName)); }
                line = 4;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IVisit.SetSaveResult(item, token, tryCount, tranName));
                line = 5;
            }
            catch (OperationCanceledException exp)
            {
                ret.AddReturnedValue(exp);
            }
            catch (Exception ex)
            {
                Log.Error(ex,$"IS Dispose :{IsDisposed} The Error Line : {line}");
                ret.AddReturnedValue(ex, "");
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
        /// The default status of true is passed straight to the repository's filter, and null is
        /// passed through as given.
        /// </summary>
        public static Task<IEnumerable<VisitBusiness>?> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IVisit.GetAllAsync(status, token, tranName);
        }  public static Task<VisitBusiness?> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IVisit.GetAsync(guid, token, tranName);
        }


        /// <summary>
        /// Visits are saved one after another, each through the static database semaphore, and any
        /// send is started in the background. With an empty tranName, each visit opens and resolves
        /// its own transaction, so earlier saves stay written if a later one fails.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<VisitBusiness> list, short autoFixValidationCount, bool sendToServer, Priority priority = Priority.Nolevel, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in list)
                {
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    ret.AddReturnedValue(await item.SaveAsync(system, autoFixValidationCount, sendToServer, priority, true, false, tryCount, tranName, token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            return ret;
        }


        #region DeliverableEntity
        /// <summary>
        /// Explicit implementations forward to the inherited WebVisit members, so code that works
        /// through IDeliverableEntity reads and writes the same delivery state that ServerSt
        /// displays.
        /// </summary>
        PacketParser.Entities.ServerStatusForClient IDeliverableEntity.ServerStatus { get => ServerStatus; set => ServerStatus = value; }
        DateTime? IDeliverableEntity.DeliveryDate { get => DeliveryDate; set => DeliveryDate = value; }
        int IDeliverableEntity.DeliveryId { get => DeliveryId; set => DeliveryId = value; }
        string? IDeliverableEntity.DeliveryMessage { get => DeliveryMessage; set => DeliveryMessage = value; }
        string? IDeliverableEntity.DeliveryShortMessage { get => DeliveryShortMessage; set => DeliveryShortMessage = value; }
        string? IDeliverableEntity.HostRefrenced { get => HostRefrenced; set => HostRefrenced = value; }
        #endregion
    }
}
