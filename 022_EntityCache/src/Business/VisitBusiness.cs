/*
 * Validates a visit, saves it in a database transaction and can then push it to the server and
 * wait for the reply. ContextGuid selects the ClsCache instance whose repository, transaction
 * manager, buffer flags and login state every method here uses. SaveAsync holds a process-wide
 * semaphore while it validates and saves, then settles its own transaction through
 * ClsCache.TransactionDestiny and calls Send2ServerAsync, either awaited or in the background.
 * Send2ServerAsync maps the entity to a WebVisit, builds save packets, queues them and takes the
 * result from a VisitWaiter keyed on the entity's Guid. ResendNotSentsAsync loads each unsent
 * visit id, sends a bounded number of visits in parallel and reports progress to the context's
 * sync status object.
 */
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Business
{
    public class VisitBusiness : WebVisit, ISyncFromClient2Server<VisitBusiness>, IDeliverableEntity, IEditableDelivery, IHasContext
    {
        #region Semaphores
		/// <summary>
		/// Static, so database saves are serialized across every VisitBusiness in the process,
		/// whatever its context; SaveAsync takes it through GaurdAsync with a 60000 timeout
		/// argument.
		/// </summary>
		private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1,1);
		/// <summary>
		/// One per instance: it serializes Send2ServerAsync calls on the same object only, so sends
		/// of different visits can overlap.
		/// </summary>
		private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1,1);
		/// <summary>
		/// Each Send2ServerAsync call cancels this source and replaces it, so an older send on the
		/// same instance gets cancellation signalled on the token it handed to GaurdAsync.
		/// </summary>
		private CancellationTokenSource _sendToken = new CancellationTokenSource();
		#endregion Semaphores

        #region Constructor
        /// <summary>
        /// Every instance method resolves its cache with ClsCache.GetCache(ContextGuid), so this
        /// key must name a registered context.
        /// </summary>
        public VisitBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }
        #endregion Constructor
        
        #region Properties
        public string ContextGuid {get;set;}
        
        #region SendToServerStatus
        /// <summary>
        /// Kept out of JSON because it is recomputed from ServerStatus, HostRefrenced and
        /// DeliveryId each time it is read.
        /// </summary>
        [JsonIgnore]
        public string SendToServerStatus
        {
            get
            {
                return ServerSt();

            }

        }

        #endregion SendToServerStatus
        #endregion Properties

        #region Methods

        /// <summary>
        /// Unknown yields a fixed in-progress text; DatabaseError and PendingInServer append
        /// HostRefrenced in parentheses; Successful and InternalError give the display name alone;
        /// BizError appends DeliveryId; other values fall to a fixed text with the raw value
        /// appended. E.g. BizError with DeliveryId 42 gives the display name followed by "(42)".
        /// </summary>
        public string ServerSt()
        {
            switch (ServerStatus)
            {
                case ServerStatusForClient.Unknown:
                    return "در حال ارسال..";
                case ServerStatusForClient.DatabaseError:
                    return ServerStatus.GetDisplay() + "(" + HostRefrenced + ")";
                case ServerStatusForClient.PendingInServer:
                    return ServerStatus.GetDisplay() + "(" + HostRefrenced + ")";
                case ServerStatusForClient.Successful:
                    return ServerStatus.GetDisplay();
                case ServerStatusForClient.InternalError:
                    return ServerStatus.GetDisplay();
                case ServerStatusForClient.BizError:
                    return ServerStatus.GetDisplay() + "(" + DeliveryId + ")"; ;
                default:
                    return $"خطا در تشخیص{ServerStatus}";
            }
        }

        /// <summary>
        /// Collects every failure into one result instead of stopping at the first, so an empty
        /// Description and a missing VisitNo are both reported.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, short autoFixValidationCount)
        {
            using var monitor = new JaegerMonitor("CheckValidationAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(this.Description))
                {

                    // With retries left and a system other than Contacter, an empty Description is
                    // filled with fixed text and validation reruns with the count reduced. E.g.
                    // count 1 fills it, recurses with 0, and that pass only checks VisitNo because
                    // Description is now set. The early return means VisitNo is checked only
                    // inside the recursive call.
                    if (autoFixValidationCount > 0 && system != EnSystem.Contacter)
                    {
                        this.Description = "شرح اتوماتیک جهت تور ویزیت";
                        ret.AddInformation($"autoFixValidationCount({autoFixValidationCount}):changed Description:{Description}");
                        ret.AddReturnedValue(await CheckValidationAsync(system, --autoFixValidationCount));
                        return ret;
                    }
                    else
                    {
                        ret.AddReturnedValue(ReturnedState.ValidationFailed, "توضیحات نباید خالی باشد");
                    }
                }
                // Zero or negative visit numbers fail.
                if (this.VisitNo <= 0)
                {
                    ret.AddReturnedValue(ReturnedState.ValidationFailed, "شماره ویزیت باید مقدار داشته باشد");
                }
            }
            catch (Exception e)
            {
                // Exceptions come back as a validation failure carrying the message rather than
                // being thrown to the caller.
                ret.AddReturnedValue(ReturnedState.ValidationFailed, e.Message);
                return ret;
            }
            return ret;
        }
       
        /// <summary>
        /// An empty tranName makes this method own a fresh transaction and settle it; a given name
        /// joins the caller's transaction and leaves commit or rollback to the caller. await4send
        /// picks an awaited send over a background one; awaitOnSemaphore is passed to GaurdAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, short autoFixValidationCount, bool sendToServer, Priority priority = Priority.Low, 
                                                          bool awaitOnSemaphore = true, bool await4send = false, 
                                                          short tryCount = 10, 
                                                          string tranName = "", 
                                                          CancellationToken token = default )
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor("SaveAsync");
            var transactionHasBeenCreated = false;
            try
            {
                // Sending also needs the context's BufferEnable flag; the flag is read before the
                // semaphore is taken.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable;
                // The guard's scope is the try block, so it is disposed before finally settles the
                // transaction and starts the send.
                using var disp = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "VisitBusiness/SaveAsync", 60000, token);
                // Returning here leaves transactionHasBeenCreated false, so finally settles
                // nothing.
                if (disp.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                // Set only once the begin step is reached, so an exception in GetCache or the
                // guard does not lead finally to settle a transaction that was never begun.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await CheckValidationAsync(system, autoFixValidationCount));
                // A validation failure returns early; finally then settles the owned transaction
                // with HasError true and sends nothing.
                if (ret.HasError)
                {
                    return ret;
                }
                // Saved under the same transaction name, so the repository write commits or rolls
                // back with the settlement below.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IVisit.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception e) 
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                {
                    // TransactionDestiny gets ret.HasError, so any error gathered above, including
                    // a failed save, decides how the transaction ends; its own result merges into
                    // ret.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
                // Sends only with no error so far, settlement included, with sending still
                // requested and a successful login on the context.
                if (!ret.HasError && sendToServer && ClsCache.GetCache(ContextGuid).BufferLoginState.Status == EnLoginResult.Success)
                {
                    if (await4send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }
                    else
                    {
                        // The background send's result is discarded, so its errors never reach the
                        // returned ret.
                        _ = Task.Run(() => { return Send2ServerAsync(token, system, priority); }, token);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Cancels this instance's previous send token, waits on the per-instance semaphore with
        /// both the caller's token and the new one, then sends and waits for the save response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token,EnSystem system, Priority priority = Priority.Low)
        {
            using var monitor = new JaegerMonitor("Send2ServerAsync");

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var sToken = _sendToken.Token;
                using var disp = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "VisitBusiness/Send2ServerAsync", 60000, token, sToken);
                if (disp.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // GenerateSaveRequest takes a list, so the mapped visit is wrapped as a single
                // item.
                var item = new List<WebVisit>() { await VisitMapper.Instance.MapAsync(ContextGuid , this,new WebVisit(), "", token) };
                var paks = WebVisit.GenerateSaveRequest(item);
                // Checked again because the mapping above is asynchronous and a newer send may
                // have cancelled this one meanwhile.
                if (disp.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // Created before SendData is queued; it waits on this entity's Guid with the
                // guard's token.
                using var waiter = new VisitWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid,disp.Token);
                // The SendData task is not observed; the outcome returned to the caller comes only
                // from the waiter's response.
                _ = Task.Run(() => { return ClsCache.GetCache(ContextGuid).SendData(paks, priority); } , token);
                ret.AddReturnedValue(await waiter.WaitForSaveResponse("visitBusinessWaiter"));
                return ret;
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Same mapping as the send path, with no packets built or sent.
        /// </summary>
        public Task<WebVisit> ToWebItemAsync(CancellationToken token)
        {
            return VisitMapper.Instance.MapAsync(ContextGuid , this,new WebVisit(), "", token);
        }
        /// <summary>
        /// Forwards to the static method with the given contextGuid, not this instance's
        /// ContextGuid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 20)
        {
            return await ResendNotSentsAsync(contextGuid, token, tranName,maxParalelTask);
        }
        #endregion Methods

        #region Static Methods

        public static Task<VisitBusiness> GetFromDatabaseAsync(string contextGuid,Guid guid, CancellationToken token = default, string tranName = "")
        {
            // An empty guid returns null without touching the cache, which the resend loop treats
            // as a missing record.
            if (guid == Guid.Empty)
            {
                return Task.FromResult<VisitBusiness>(null);
            }
            return ClsCache.GetCache(contextGuid).CacheRepository.IVisit.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Every visit is sent as EnSystem.Emitter. Progress goes to sync when the cache exposes
        /// one; a missing sync object only skips reporting.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 20)
        {
            var _system = EnSystem.Emitter;
            using var monitor = new JaegerMonitor("ResendNotSentsAsync");
            var ret = new ReturnedSaveFuncInfo();
            var sync = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Visit;
            try
            {
                if (sync != null)
                {
                    sync.ShortMessage = "در حال ارسال ویزیت ها";
                    sync.Status = SyncStatus.Syncing;
                    // FinalStatus points at the same ret that collects every later result, so
                    // observers see it fill in as the run goes.
                    sync.FinalStatus = ret;
                    sync.Group = SyncPart.CodingJobs;
                }                  
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // A missing cache or buffer token returns an error result without reading any
                // visits.
                if (ClsCache.GetCache(contextGuid) == null ||
                    ClsCache.GetCache(contextGuid).BufferCancellationToken == null)
                {
                    return ret.AddError(_system, "ارتباط با سرور برقرار نیست!");
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (ClsCache.GetCache(contextGuid).CacheRepository.IVisit == null)
                {
                     _ = ClsCache.GetCache(contextGuid).CacheRepository.IVisit;
                    throw new NullReferenceException("visitRepo");
                }
                var allMustBeSents = await ClsCache.GetCache(contextGuid).CacheRepository.IVisit.GetAllNotSentAsync(
                   token, tranName) ;
                // A null id list becomes empty, so the count below is zero and the method returns
                // information instead of failing.
                allMustBeSents = allMustBeSents ?? new List<Guid>();
                if (sync != null)
                {
                    sync.TotalCount = allMustBeSents?.Count ?? 0;
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                if (allMustBeSents == null || !allMustBeSents.Any())
                {
                    // Nothing to send is not an error; finally then marks the sync as succeeded.
                    return ret.AddInformation(
                        $"ویزیت ها سینک هستند تعداد ویزیت سینک شده:{allMustBeSents?.Count ?? 0}");
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var cnt = 0;
                if (allMustBeSents != null && allMustBeSents.Any())
                {
                    foreach (var item in allMustBeSents)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        cnt++;
                        // Each id is loaded separately; ids not found are skipped but still
                        // counted, so Count tracks the position in the list rather than the number
                        // sent.
                        var obj = await VisitBusiness.GetFromDatabaseAsync(contextGuid, item, token, tranName);
                        if (obj == null)
                            continue;
                        if (sync != null)
                        {
                            sync.ShortMessage = $"ویزیت جاری شماره {obj.VisitNo}";
                            sync.Count = cnt;
                        }
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // Visits already PendingInServer or BizError are not resent; only an
                        // information note is added.
                        if (obj.ServerStatus == ServerStatusForClient.PendingInServer || obj.ServerStatus == ServerStatusForClient.BizError)
                        {
                            ret.AddInformation($"current status on database is delivered!\r\n" +
                                               $"EntityType: Tafsil \r\n" +
                                               $"EntityGuid:{obj?.Guid ?? Guid.Empty}");
                            continue;
                        }

                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        tasks.Add(Task.Run(() => { return obj.Send2ServerAsync(token, _system); }, token));
                        // Throttle: once maxParalelTask sends are in flight, the first to finish
                        // is awaited, merged and removed. E.g. with 20, the twentieth add triggers
                        // a wait and 19 remain before the next is added; with 0 or 1, each send is
                        // awaited right after it starts.
                        if (tasks.Count >= maxParalelTask)
                        {
                            var finished = await Task.WhenAny(tasks);
                            var response = await finished;
                            ret.AddReturnedValue(response);
                            tasks.Remove(finished);
                        }
                    }
                }

                // Results of the sends still running after the loop are merged here.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                tasks = null;
                return ret;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Final sync state follows ret.HasError; early cancellation returns also pass
                // through here and are marked failed.
                if (sync != null)
                {
                    if (ret.HasError)
                    {
                        sync.ShortMessage = "با شکست مواجه شد";
                        sync.Status = SyncStatus.Failed;
                    }
                    else
                    {
                        sync.ShortMessage = "با موفقیت انجام شد.";
                        sync.Status = SyncStatus.Success;
                    }
                }
            }

            return ret;


        }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            // Uses this instance's ContextGuid for the static overload.
            return SetDeliveryAsync(this.ContextGuid, del, token, tryCount, tranName);
        }
        /// <summary>
        /// Records delivery details through the repository in its own or the caller's transaction.
        /// Unlike SaveAsync, an owned transaction is settled whenever autoTran is set, even if the
        /// begin call threw.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(string contextGuid,WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IVisit.SetDeliveryAsync(del, token, tryCount, tranName));

            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            // line records progress for the error log; e.g. 4 means the begin step finished and
            // the repository call failed.
            var line = 0;
            var autoTran = string.IsNullOrEmpty(tranName);
            line =1;
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            line = 2;
            var ret = new ReturnedSaveFuncInfo();
            line = 3;
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                line = 4;
                ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.IVisit.SetSaveResult(item, token, tryCount, tranName));
                line = 5;

            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, $"IS Dispose :{this.IsDisposed} The Error Line : {line}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }

            return ret;
        }
        public static Task<IEnumerable<VisitBusiness>> GetAllAsync(string contextGuid, bool? status =true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IVisit.GetAllAsync( status, token, tranName);
        }

        public static Task<VisitBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IVisit.GetAsync( guid, token, tranName);
        }
        /// <summary>
        /// Saves each item in order through SaveAsync with the same tranName, so an empty name
        /// gives every item its own transaction; awaitOnSemaphore and await4send keep their
        /// defaults. Cancellation stops before the next item, and earlier saves stay saved.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system,
                                          IEnumerable<VisitBusiness> list,
                                          short autoFixValidationCount,
                                          bool sendToServer,
                                          Priority priority = Priority.Low,
                                          short tryCount = 10,
                                          string tranName = "",
                                          CancellationToken token = default)
        {

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in list)
                {
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    ret.AddReturnedValue(await item.SaveAsync(system, autoFixValidationCount, sendToServer, priority, tryCount: tryCount, tranName: tranName, token: token));
                }
                return ret;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        #endregion Static Methods

        #region IDeliverableEntity 
        /// <summary>
        /// These explicit members forward to the WebVisit base properties, so code using
        /// IDeliverableEntity reads and writes the same state that ServerSt displays.
        /// </summary>
        ServerStatusForClient IDeliverableEntity.ServerStatus { get => base.ServerStatus; set => base.ServerStatus = value; }
        DateTime? IDeliverableEntity.DeliveryDate { get => base.DeliveryDate; set => base.DeliveryDate = value; }
        int IDeliverableEntity.DeliveryId { get => base.DeliveryId; set => base.DeliveryId = value; }
        string IDeliverableEntity.DeliveryMessage { get => base.DeliveryMessage; set => base.DeliveryMessage = value; }
        string IDeliverableEntity.DeliveryShortMessage { get => base.DeliveryShortMessage; set => base.DeliveryShortMessage = value; }
        string IDeliverableEntity.HostRefrenced { get => base.HostRefrenced; set => base.HostRefrenced = value; }

        #endregion IDeliverableEntity 
    }

}
