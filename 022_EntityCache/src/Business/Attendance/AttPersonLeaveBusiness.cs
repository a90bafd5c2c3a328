/*
 * Represents one person's leave request as a cache-backed entity that is saved through the
 * context's repository and delivered to a server. SaveAsync writes the entity inside a
 * transaction, then may call Send2ServerAsync, and raises a saved event when all went well;
 * SaveRangeAsync runs SaveAsync on each item in turn. Send2ServerAsync maps the entity to a web
 * object, sends a save packet, waits for the save response and passes it to SetSaveResultAsync,
 * which records it through the repository. ResendNotSentsAsync loads the records the repository
 * reports as not sent and runs Send2ServerAsync on them with a bound on parallel sends. Instance
 * members look up their cache by ContextGuid, which the constructor sets.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Attendance;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Attendance.AttpersonLeave;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Attendance
{
    public partial class AttPersonLeaveBusiness : BaseBusiness<AttPersonLeaveBusiness>, IAttPersonLeave, PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        /// <summary>
        /// Static, so at most one ResendNotSentsAsync pass runs at a time across all instances and
        /// contexts.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static, shared by every instance: SaveAsync passes it to GaurdAsync together with its
        /// awaitOnSemaphore flag.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance, so the semaphore only orders sends of this one object.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced by each Send2ServerAsync call after the previous source is cancelled, so a
        /// newer send signals cancellation to the token an earlier call on this instance passed to
        /// GaurdAsync.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Identity of the record; Send2ServerAsync also gives it to the waiter that matches the
        /// save response.
        /// </summary>
        public Guid Guid { get; set; }

        public Guid PersonGuid { get; set; }

        public string FullName { get; set; }

        public DateTime RequestDate { get; set; }

        /// <summary>
        /// Appends the first five characters of the time of day, so 14:05:30 gives "14:05" after
        /// the Calendar.MiladiToShamsi text and a space.
        /// </summary>
        public string RequestDateSh => Calendar.MiladiToShamsi(RequestDate) + " " + RequestDate.TimeOfDay.ToString().Substring(0, 5);


        public string RequestTimeSh => Calendar.DateToFormatTime(RequestDate);

        public DateTime DateFrom { get; set; }

        public string DateFromSh
        {
            get
            {
                return Calendar.MiladiToShamsi(DateFrom);
            }
        }


        public DateTime DateTo { get; set; }

        public string DateToSh
        {
            get
            {
                return Calendar.MiladiToShamsi(DateTo);
            }
        }



        public DateTime? ManagerDate { get; set; }
        public EnPersonLeaveQuiddity Quiddity { get; set; }

        /// <summary>
        /// When ManagerDate is null the time part is null, so the text ends with just the trailing
        /// space.
        /// </summary>
        public string ManagerDateSh => Calendar.MiladiToShamsi(ManagerDate) + " " + ManagerDate?.TimeOfDay.ToString().Substring(0, 5);


        public DateTime Modified { get; set; }

        public EnPersonLeaveType Type { get; set; }

        public string TypeDisplay
        {
            get
            {
                return PacketParser.Utilities.GetDisplay(Type);
            }
        }

        public EnPersonLeaveStatus LeaveStatus { get; set; }

        public string StatusDisplay
        {
            get
            {
                return PacketParser.Utilities.GetDisplay(LeaveStatus);
            }
        }

        public EnPersonLeaveKind Kind { get; set; }

        public string KindDisplay
        {
            get
            {
                return PacketParser.Utilities.GetDisplay(Kind);
            }
        }


        /// <summary>
        /// Inclusive count: 08:00 on day 1 to 08:00 on day 3 is 2.0 days, truncated to 2, plus 1
        /// gives 3; a half-day span gives 0 + 1 = 1. Type NONE always gives 0.
        /// </summary>
        public int DayCount
        {
            get
            {
                if (Type == EnPersonLeaveType.NONE)
                {
                    return 0;
                }
                else
                {
                    double days = (DateTo - DateFrom).TotalDays;
                    return ((int)days) + 1;
                }
            }
        }


        public string Reason { get; set; }

        public string ManagerMessage { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        /// <summary>
        /// ResendNotSentsAsync skips records whose status is IDeliver or WillDelete; SaveRangeAsync
        /// sets IDeliver for client saves, and SaveAsync resets it to NONE for non-client saves.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }


        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }




        bool IHasStatus.Status => throw new NotImplementedException();




        public override string ContextGuid { get; set; }
        /// <summary>
        /// Looked up again on each access, so it follows whatever cache ContextGuid names at that
        /// moment.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AttDatabaseManager;
        public AttPersonLeaveBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Uses none of this instance's state; it only forwards to the static method.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        }

        /// <summary>
        /// Sends are started as tasks and throttled; results of every finished task, cancellation
        /// and any exception are merged into the returned value rather than thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxparalelTask = 5)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Recorded at each stage and written to the error log so a failure shows how far the
            // pass got.
            int lineNumber = 0;
            using var monitor = new JaegerMonitor();
            bool isGuard = false;
            try
            {
                lineNumber = 0;
                // A cancelled token makes WaitAsync throw before isGuard is set, so the finally
                // block does not release a semaphore it never took.
                await _resendToServerSemaphore.WaitAsync(token);
                isGuard = true;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                {
                    ClsCache en = ClsCache.GetCache(contextGuid);
                    // A missing cache or one without a buffer cancellation token ends the pass
                    // with a client error and nothing is sent.
                    if (en?.BufferCancellationToken == null)
                    {
                        ret.AddError(EnSystem.Client, "کش آنلاین نیست!!!!");
                        return ret;
                    }
                }
                lineNumber = 50;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                lineNumber = 51;
                if(ClsCache.GetCache(contextGuid).CacheRepository.IAttPersonLeave == null)
                {
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.IAttPersonLeave is null");
                }
                lineNumber = 52;
                // A null list from the repository is treated as empty, which leads to the
                // information message instead of any send.
                var prevalentInfos = await ClsCache.GetCache(contextGuid).CacheRepository.IAttPersonLeave.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                if (prevalentInfos == null || !prevalentInfos.Any())
                {
                    ret.AddInformation($"حساب های کل سینک هستند. تعداد حساب های سینک شده:{prevalentInfos?.Count ?? 0}");
                }
                else
                {
                    if (token.IsCancellationRequested)
                    {
                        ret.AddErrorTokenIsCancelled();
                    }
                    else
                    {
                        List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                        if (prevalentInfos != null && prevalentInfos.Any())
                        {
                            foreach (var prevalentInfosId in prevalentInfos)
                            {
                                if (token.IsCancellationRequested)
                                {
                                    return ret.AddErrorTokenIsCancelled();
                                }
                                else
                                {
                                    if (token.IsCancellationRequested)
                                    {
                                        return ret.AddErrorTokenIsCancelled();
                                    }
                                    else
                                    {
                                        var obj = await AttPersonLeaveBusiness.GetFromDatabaseAsync(contextGuid, prevalentInfosId, token, tranName);
                                        // Guids whose record can no longer be loaded are skipped.
                                        if (obj == null)
                                            continue;
                                        if (obj.ServerStatus != ServerStatusForClient.IDeliver
                                            && obj.ServerStatus != ServerStatusForClient.WillDelete)
                                        {
                                            if (token.IsCancellationRequested)
                                            {
                                                return ret.AddErrorTokenIsCancelled();
                                            }
                                            else
                                            {
                                                tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Client, Priority.Normal), token));
                                            }
                                            // Throttle: with maxparalelTask 5, the sixth record
                                            // waits until one of the five running sends ends,
                                            // merges its result and drops it from the list. A
                                            // limit of 0 or less still allows one send at a time,
                                            // since the count is checked after each add.
                                            if (tasks.Count >= maxparalelTask)
                                            {
                                                var ended = await Task.WhenAny(tasks);
                                                ret.AddReturnedValue(await ended);
                                                tasks.Remove(ended);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Awaits the sends still running once the loop ends and merges all their
                        // results.
                        ret.AddReturnedValue(await Task.WhenAll(tasks));
                    }
                }
            }
            catch (OperationCanceledException ezc)
            {
                ret.AddReturnedValue(ezc);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{lineNumber}\r\n" +
                    $"CacheIsNullOrdisposed:{ClsCache.GetCache(contextGuid)?.IsDisposed ?? true}\r\n" +
                    $"ContextxGuid:{contextGuid}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Released only when WaitAsync succeeded, keeping the semaphore count at one.
                if (isGuard)
                {
                    _resendToServerSemaphore.Release();
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns an empty result without sending when the cache's buffer is disabled; otherwise
        /// its result holds the wait outcome plus, on success, the outcome of storing the response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                {
                    return ret;
                }
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var csLinked = _sendToken.Token;
                // Waits up to 60000 ms on the per-instance semaphore, watching both the caller's
                // token and the instance send token; disposing the guard at the end of the method
                // ends the hold.
                using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "AttPersonLeaveBusiness/Send2ServerAsync", 60000, token, csLinked);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // Builds a save request holding a single mapped web object for this entity.
                var paks = WebAttPersonLeave.GenerateSaveRequest(new List<WebAttPersonLeave> { await AttPersonLeaveMapper.Instance.MapAsync(ContextGuid, this, new WebAttPersonLeave(), "", token) }, 0);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                using AttPersonLeaveWaiters waiter = new AttPersonLeaveWaiters(WebContextHolder.GetWebContextHolder(ContextGuid), this.Guid, dis.Token, 60000, "AttPersonLeaveBusiness.Send2ServerAsync");
                // The send runs on the thread pool and is not awaited; the outcome comes only from
                // the waiter's response.
                var t = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                var result = await waiter.WaitForSaveResponse("AttPersonLeaveBusinessWaiter");
                ret.AddReturnedValue(result);
                // The response is stored only when neither the wait nor any earlier step added an
                // error and the response carries a value.
                if (!ret.HasError)
                {
                    if (result?.value != null)
                    {
                        ret.AddReturnedValue(await SetSaveResultAsync(result?.value, token));
                    }
                }
            }
            catch (OperationCanceledException cex)
            {
                ret.AddReturnedValue(cex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// With no tranName it opens its own transaction and settles it in finally; with a caller's
        /// tranName the caller must settle it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IAttPersonLeave.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException cex)
            {
                ret.AddReturnedValue(cex);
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
                    // Passes HasError to ClsCache.TransactionDestiny, so how the transaction ends
                    // depends on whether any step above failed.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }
        /// <summary>
        /// ذخیره 
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Normal, CancellationToken token = default, bool awaitOnSemaphore = true, bool await4Send = false, string tranName = "")
        {
            // An empty tranName means this call owns a fresh transaction named by a new Guid; a
            // given name joins the caller's transaction and leaves settling it to the caller.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // Waits up to 60000 ms on the shared database semaphore.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "AttPersonLeaveBusiness/SaveAsync", 60000, token);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName));
                }
                // Set even when the transaction belongs to the caller; it is only read together
                // with autoTran, so an exception in GaurdAsync skips settling a transaction never
                // begun.
                transactionHasBeenCreated = true;
                // A failed begin returns early, but the finally block still settles the named
                // transaction with the error flag.
                if (ret.HasError)
                {
                    return ret;
                }
                // Saves from any system but Client reset the delivery status, which lets
                // ResendNotSentsAsync pick the record up later.
                if (system != EnSystem.Client)
                {
                    ServerStatus = ServerStatusForClient.NONE;
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IAttPersonLeave.SaveAsync(this, 1, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
                // Sending happens only after the transaction is settled, only without errors, only
                // when asked, and never for server-side saves.
                if (!ret.HasError && sendToServer && system != EnSystem.Server)
                {
                    if (await4Send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }
                    else
                    {
                        // Fire-and-forget: the send's result and errors are not merged into this
                        // method's return value.
                        _ = Task.Run<ReturnedSaveFuncInfo>(() => Send2ServerAsync(token, system, priority));
                    }
                }
                // The saved event fires only when the save, and an awaited send if any, added no
                // error.
                if (!ret.HasError)
                {
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.PersonLeave.RaiseLeaveSaved(this, EventArgs.Empty);
                }
            }
            return ret;
        }

        public static async Task<IEnumerable<AttPersonLeaveBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IAttPersonLeave.GetAllAsync(token, tranName);
        }

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IAttPersonLeave;
        }

        /// <summary>
        /// Guid.Empty returns a completed null result without touching the cache.
        /// </summary>
        public static Task<AttPersonLeaveBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid == Guid.Empty)
            {
                return Task.FromResult<AttPersonLeaveBusiness>(null);
            }
            return ClsCache.GetCache(contextGuid).CacheRepository.IAttPersonLeave.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Saves items one after another; with an empty tranName each item gets its own
        /// transaction, otherwise all share the caller's.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<AttPersonLeaveBusiness> lst, bool sendToServer,
          Priority priority = Priority.Normal, bool awaitOnSemaphore = true,
          CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty sequence returns an empty result with no error.
                if (lst?.Any() != true)
                {
                    return ret;
                }
                foreach (var item in lst)
                {
                    if (system == EnSystem.Client)
                    {
                        // Client-originated items are marked IDeliver before saving, so a later
                        // ResendNotSentsAsync pass does not send them.
                        item.ServerStatus = ServerStatusForClient.IDeliver;
                    }
                    // Each item's result is merged and the loop goes on to the next item; only a
                    // thrown exception stops the loop early.
                    ret.AddReturnedValue(await item.SaveAsync(system, sendToServer, priority,
                        token, awaitOnSemaphore: awaitOnSemaphore, tranName: tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
