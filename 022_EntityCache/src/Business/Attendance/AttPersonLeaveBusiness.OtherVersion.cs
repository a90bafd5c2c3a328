/*
 * Represents one person's leave request as a business object inside a per-context cache. It keeps
 * the leave fields with display strings, saves itself to the cache repository inside a
 * transaction, and pushes itself to the server as a save packet, then records the server's reply.
 * Static helpers load, list, bulk-save and resend unsent leaves. The static semaphores let only
 * one resend pass and one guarded save run at a time across all instances. Each instance also has
 * its own send semaphore and cancellation source, so a new send on the same object signals the
 * previous one to stop. SaveAsync settles its transaction before any send starts and raises the
 * LeaveSaved event only on success.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Recipents;
using EntityCache.Mapping.BusinessMappers.Attendance;
using EntityCache.MonitorHelpers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance;
using PacketParser.EventArgs;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Waiters;
using PacketParser.TransferLayer.Waiters.Attendance.AttpersonLeave;
using PacketParser.TransferLayer.Waiters.Personnel.Person;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Attendance
{
    public class AttPersonLeaveBusiness : BaseBusiness<AttPersonLeaveBusiness>, IAttPersonLeave
    {
        /// <summary>
        /// Static, so it is shared by every instance: only one ResendNotSentsAsync pass runs at a
        /// time, whatever the context.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per-instance, so sends of different leaves do not block each other; only repeated sends
        /// of this object are serialized.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static gate taken by SaveAsync when awaitOnSemaphore is true, so guarded saves from all
        /// instances run one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call after the old source is cancelled, so only the
        /// newest send on this object keeps a live inner token.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        public Guid Guid { get; set; }
        public Guid PersonGuid { get; set; }
        public DateTime RequestDate { get; set; }
        /// <summary>
        /// Appends the first five characters of the time of day, the hours and minutes, e.g.
        /// 09:30:00 gives "09:30".
        /// </summary>
        public string RequestDateSh => RequestDate.MiladiToShamsi() + " " + RequestDate.TimeOfDay.ToString().Substring(0, 5);
        public string RequestTimeSh => RequestDate.DateToFormatTime();
        public DateTime DateFrom { get; set; }
        public string DateFromSh => DateFrom.MiladiToShamsi();
        public DateTime DateTo { get; set; }
        public string DateToSh => DateTo.MiladiToShamsi();
        public DateTime? ManagerDate { get; set; }
        /// <summary>
        /// When ManagerDate is null the time part is null and concatenates as empty, so only the
        /// converted date and a trailing space remain.
        /// </summary>
        public string ManagerDateSh => ManagerDate.MiladiToShamsi() + " " + ManagerDate?.TimeOfDay.ToString().Substring(0, 5);
        public DateTime Modified { get; set; }
        public EnPersonLeaveType Type { get; set; }
        public string TypeDisplay => Type.GetDisplay();
        public EnPersonLeaveStatus LeaveStatus { get; set; }
        public string StatusDisplay => LeaveStatus.GetDisplay();
        public EnPersonLeaveKind Kind { get; set; }
        public string KindDisplay => Kind.GetDisplay();
        public string Reason { get; set; }
        public string ManagerMessage { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        bool IHasStatus.Status => throw new NotImplementedException();
        public override string ContextGuid { get; set; }
        /// <summary>
        /// Looked up from the cache on every access, so it follows whatever cache ContextGuid
        /// currently points to.
        /// </summary>
        public override IDatabaseManager DatabaseManager { get => ClsCache.GetCache(ContextGuid).AttDatabaseManager; }
        /// <summary>
        /// Counts whole days inclusively and truncates any time part, e.g. from the 1st to the 3rd
        /// gives 2 + 1 = 3, and 08:00 to 10:00 on one day gives 0 + 1 = 1; type Hajy always gives
        /// 0.
        /// </summary>
        public int DayCount { get => Type == EnPersonLeaveType.Hajy ? 0 : ((int)((DateTo - DateFrom).TotalDays) + 1); }
        public EnPersonLeaveQuiddity Quiddity { get; set; }
        public string QuiddityForDisplay { get => Quiddity.GetDisplay(); }
        /// <summary>
        /// Excluded from Newtonsoft serialization, so it stays a local marker and does not travel
        /// with the object.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public bool IsChecked { get; set; }
        public string FullName { get; set; } = "";
        /// <summary>
        /// Every cache lookup in this class goes through ContextGuid, so it must name a live cache.
        /// </summary>
        public AttPersonLeaveBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Instance entry point that forwards to the static resend, ignoring this object's own
        /// state.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask) => ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxparalelTask = 5)
        {
            // Resends every leave the repository reports as not sent. Fan-out is capped at
            // maxparalelTask, and the results of all sends are merged into one return value.
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            int lineNum = 0;
            // Set only after WaitAsync succeeds, so the finally block releases the semaphore only
            // if it was really acquired; a cancelled wait throws first and leaves it false.
            bool hasWaitOnSemaphore = false;
            List<Task<ReturnedSaveFuncInfo>> works;
            try
            {
                await _resendToServerSemaphore.WaitAsync(token);
                hasWaitOnSemaphore = true;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // A cache without a BufferCancellationToken is treated as offline, and the pass
                // stops with an error instead of trying to send.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    return ret.AddError(EnSystem.Server, "کش آنلاین نیست!!!!");
                // lineNum is a step marker written into the error log, showing how far the method
                // got before an exception.
                lineNum = 50;
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                lineNum = 51;
                if (ClsCache.GetCache(contextGuid).CacheRepository.IAttPersonLeave == null)
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.IAttPersonLeave is null");
                lineNum = 52;
                var _NotSendedItems = await ClsCache.GetCache(contextGuid).CacheRepository.IAttPersonLeave.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                if (_NotSendedItems == null || !_NotSendedItems.Any())
                    return ret.AddInformation($"حساب های کل سینک هستند. تعداد حساب های سینک شده:{_NotSendedItems?.Count ?? 0}");
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                works = new List<Task<ReturnedSaveFuncInfo>>();
                int counter = 0;
                var totalWork = _NotSendedItems?.Count ?? 0;
                if (_NotSendedItems != null && _NotSendedItems.Any())
                    foreach (var guid in _NotSendedItems)
                    {
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        counter++;
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // GetFromDatabaseAsync yields null for Guid.Empty or a record it cannot
                        // load; such entries are skipped.
                        var obj = await GetFromDatabaseAsync(contextGuid, guid, token, tranName);
                        if (obj == null)
                            continue;
                        // Leaves already saved by the server, or already rejected by it, are not
                        // sent again.
                        if (obj.ServerStatus == ServerStatusForClient.ReadyServerSaved || obj.ServerStatus == ServerStatusForClient.ServerSaveError)
                            continue;
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        works.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Server), token));
                        // Throttles the fan-out: with maxparalelTask 5, the sixth item waits until
                        // any one of the five running sends finishes. It records that send's
                        // result and drops it from the list, so at most 5 run at once.
                        if (works.Count >= maxparalelTask)
                        {
                            var completedTask = await Task.WhenAny(works);
                            ret.AddReturnedValue(await completedTask);
                            works.Remove(completedTask);
                        }

                    }
                // Collects the results of the sends still running after the loop.
                ret.AddReturnedValue(await Task.WhenAll(works));
            }
            catch (OperationCanceledException cx)
            {
                ret.AddReturnedValue(cx);
            }
            catch (Exception ex)
            {
                // Logs the step marker and whether the cache is gone, treating a missing cache as
                // disposed, to help locate the failure.
                Log.Error(ex, $"#Line_{lineNum}\r\n" + $"CacheIsNullOrdisposed:{ClsCache.GetCache(contextGuid)?.IsDisposed ?? true}\r\n" + "ContextxGuid:" + contextGuid);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (hasWaitOnSemaphore)
                    _resendToServerSemaphore.Release();
            }

            return ret;
        }


        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            List<Packet> paks;
            try
            {
                // With buffering off the method returns an empty, error-free result and sends
                // nothing.
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                    return ret;
                // Cancels the token handed to any earlier send on this instance before creating a
                // new one; both tokens are passed to GaurdAsync together.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var innerToken = _sendToken.Token;
                using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "AttPersonLeaveBusiness/Send2ServerAsync", 60000, token, innerToken);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                List<WebAttPersonLeave> lst = new List<WebAttPersonLeave>();
                // Maps this object into a one-item list of WebAttPersonLeave, which
                // GenerateSaveRequest turns into the packets to send.
                lst.Add(await AttPersonLeaveMapper.Instance.MapAsync(ContextGuid, this, new WebAttPersonLeave(), token: token));
                paks = WebAttPersonLeave.GenerateSaveRequest(lst);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                // The waiter is keyed on this leave's Guid and is created before the send is
                // queued, so it already exists when the reply arrives.
                using var waiter = new AttPersonLeaveWaiters(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 60000, "AttPersonLeaveBusiness.Send2ServerAsync");
                // SendData runs unawaited; the outcome is taken only from the waiter's response.
                _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                var result = await waiter.WaitForSaveResponse("AttPersonLeaveBusinessWaiter");
                ret.AddReturnedValue(result);
                // The server's SaveResponse is written back only when waiting produced no error
                // and a value came back.
                if (!ret.HasError)
                {
                    if (result?.value != null)
                        ret.AddReturnedValue(await SetSaveResultAsync(result.value, token));
                }

            }
            catch (OperationCanceledException cx)
            {
                ret.AddReturnedValue(cx);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            // Without a caller transaction name, the method opens its own transaction under a
            // fresh Guid and settles it in finally.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IAttPersonLeave.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException cx)
            {
                ret.AddReturnedValue(cx);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Normal, CancellationToken token = default, bool awaitOnSemaphore = true, bool await4Send = false, string tranName = "")
        {
            // Same transaction ownership rule as SetSaveResultAsync: only a transaction created
            // here is settled here.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard is disposed when the try block ends, so the database semaphore is
                // released before the transaction is settled and before any send.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "AttPersonLeaveBusiness/SaveAsync", 60000, token);
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName));
                // Set even when no transaction was begun here; together with autoTran it marks
                // that the guard was passed. A cancelled guard returns before this point, so
                // nothing is settled.
                transactionHasBeenCreated = true;
                if (ret.HasError)
                    return ret;
                // Any save not coming from the server resets ServerStatus to its zero value,
                // before the repository write.
                if (system != EnSystem.Server)
                    ServerStatus = 0;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IAttPersonLeave.SaveAsync(this, tryCount: 1, token: token, tranName: tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {

                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));

                // Sending starts only after the transaction is settled without error, and never
                // for EnSystem.Local. await4Send chooses between waiting for the send result and a
                // fire-and-forget send.
                if (!ret.HasError && sendToServer && system != EnSystem.Local)
                {
                    if (await4Send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        _ = Task.Run(() => Send2ServerAsync(token, system, priority));
                }
                // Raised only when no step failed; when the send is awaited, a send error also
                // suppresses the event.
                if (!ret.HasError)
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.PersonLeave.RaiseLeaveSaved(this, EventArgs.Empty);
            }
            return ret;
        }
        public static async Task<IEnumerable<AttPersonLeaveBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            // Returns whatever the repository yields; nothing is filtered or mapped here.
            return await ClsCache.GetCache(contextGuid).CacheRepository.IAttPersonLeave.GetAllAsync(token, tranName);
        }
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IAttPersonLeave;
        }
        public static Task<AttPersonLeaveBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => guid == Guid.Empty ? Task.FromResult<AttPersonLeaveBusiness>(null) : ClsCache.GetCache(contextGuid).CacheRepository.IAttPersonLeave.GetFromDatabaseAsync(guid, token, tranName);
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<AttPersonLeaveBusiness> lst, bool sendToServer, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            // Saves the items one by one, each through SaveAsync. With no tranName, every item
            // gets its own transaction and send.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty, error-free result.
                if (lst == null || !lst.Any())
                    return ret;
                foreach (var item in lst)
                {
                    // Items coming from the server are marked ReadyServerSaved before saving, so
                    // ResendNotSentsAsync will not send them back.
                    if (system == EnSystem.Server)
                        item.ServerStatus = ServerStatusForClient.ReadyServerSaved;
                    // SaveAsync catches its own exceptions, so one failed item is merged into ret
                    // and the loop goes on with the rest.
                    ret.AddReturnedValue(await item.SaveAsync(system, sendToServer, priority, token, awaitOnSemaphore, tranName: tranName));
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
