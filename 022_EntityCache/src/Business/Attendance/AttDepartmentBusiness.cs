/*
 * Manages one attendance department record in a per-context cache: it validates and saves the
 * record inside a database transaction, then pushes it to a remote server and records the server's
 * answer. SaveAsync runs CheckValidationAsync and the repository save under a process-wide lock,
 * settles its own transaction, and only then may call Send2ServerAsync. Send2ServerAsync maps the
 * entity to a packet, sends it, waits for a save response and stores it through
 * SetSaveResultAsync. ResendNotSentsAsync walks the repository's list of unsent ids and resends
 * them with a bounded number of concurrent sends. Every public operation reports problems in a
 * ReturnedSaveFuncInfo rather than throwing.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Attendance;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance;
using PacketParser.Entities.MetaData.Attendance;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Attendance.AttpersonLeave;
using PacketParser.Entities.Attendance;

namespace EntityCache.Business.Attendance
{
    /// <summary>
    /// Each instance is bound to one cache context through ContextGuid, and every repository or
    /// database call resolves that context again through ClsCache.GetCache at the moment of the
    /// call.
    /// </summary>
    public class AttDepartmentBusiness : BaseBusiness<AttDepartmentBusiness>, IAttDepartment, IDeliverableEntity, IEditableDelivery
    {
        #region PropStrings
        public Guid Guid { get; set; }
        public bool Status { get; set; }
        public string Name { get; set; }

        public DateTime Modified { get; set; }
    public Guid? AdminGuid { get; set; }

        public DateTime CreatedDate { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        #endregion
        #region SyncProps
        /// <summary>
        /// Delivery fields belong to the sync contract with the server; nothing in this class
        /// writes them directly.
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public Int32 DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        public AttDepartmentMetaData MetaData { get; set; }
        #endregion

        public override string ContextGuid { get; set; }
        /// <summary>
        /// Resolved on every access rather than stored, so it follows whatever cache is currently
        /// registered for ContextGuid.
        /// </summary>
        public override IDatabaseManager DatabaseManager { get { return ClsCache.GetCache(ContextGuid).AttDatabaseManager; } }

        public bool IsChecked { get; set; }
        /// <summary>
        /// Per instance, so it only serialises sends of this one object; sends of different
        /// departments can overlap.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static, so SaveAsync calls on all department instances in the process run one at a time,
        /// including their validation lookups.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static as well, allowing only one resend pass across all contexts at a time.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call; cancelling the previous source signals an
        /// earlier send on this instance that a newer one has started.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        #region NotDataBasePropertys


        #endregion NotDataBasePropertys

        #region ConstructorsMethods
        /// <summary>
        /// A new entity starts as EntityChangeSt.New, active, with both timestamps set to the local
        /// current time.
        /// </summary>
        public AttDepartmentBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
            Modified = DateTime.Now;
            Status = true;
            CreatedDate = DateTime.Now;
        }
        #endregion ConstructorsMethods

        #region Methods

        #region GetMethods
        /// <summary>
        /// By default only records with Status true are returned; passing null for status is
        /// forwarded to the repository unchanged.
        /// </summary>
        public static Task<IEnumerable<AttDepartmentBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AttDepartment.GetAllAsync(status, token, tranName);
        }

        public static Task<AttDepartmentBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AttDepartment.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// CheckValidationAsync relies on this name lookup to detect duplicates.
        /// </summary>
        public static Task<AttDepartmentBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AttDepartment.GetAsync(name, token, tranName);
        }

        #endregion GetMethods

        #region SaveMethods
        /// <summary>
        /// An empty tranName means this method owns the transaction and generates a fresh Guid
        /// string as its name; a non-empty one means the caller owns it and commits it later.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, bool await4send = false, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard waits up to 60000 ms for the shared lock; its token reflects both that
                // wait and the caller's token, and is checked before any database work starts.
                using (var dis = await _databaseSemaphore.GaurdAsync(true, nameof(AttDepartmentBusiness) +"/"+nameof(SaveAsync), 60000, token).ConfigureAwait(false))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName, 60000).ConfigureAwait(false));
                    }
                    // Set even for a caller-owned transaction; the finally block still settles
                    // only a transaction this method began, because it also tests autoTran.
                    transactionHasBeenCreated = true;

                    // Validation runs inside the same transaction, so its name lookup and person
                    // count see uncommitted work of that transaction.
                    ret.AddReturnedValue(await CheckValidationAsync(token, tranName).ConfigureAwait(false));
                    if (ret.HasError)
                    {
                        return ret;
                    }

                    // The repository save is reached only when every validation check passed.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AttDepartment.SaveAsync(this, token, tranName).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // Passes ret.HasError, so the transaction's fate follows whether any error was
                    // collected, including one from the save itself or a caught exception.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true, nameof(SaveAsync)).ConfigureAwait(false));
                }

                // This runs in finally after this method has settled its own transaction, so a
                // server send starts only when the save committed without error. With a
                // caller-owned transaction nothing is sent here, as the caller has not committed.
                // With await4send false, the send is started without waiting and its result is
                // not added to ret.
                if (!ret.HasError && sendToServer && autoTran)
                {
                    if (await4send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system).ConfigureAwait(false));
                    else
                        PacketParser.SafeTask.Run(() => Send2ServerAsync(token, system));
                }
            }

            return ret;
        }

        /// <summary>
        /// Every check runs and errors accumulate in one result, so a caller can receive several
        /// messages at once. For example, a deactivated department whose name is already used by
        /// another record gets both the duplicate-name error and, when active people are counted,
        /// the in-use error.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The error text passes through GetTranslate before it is added.
                if (string.IsNullOrEmpty(Name))
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("لطفا نام دپارتمان را وارد نمایید")).ConfigureAwait(false);
                }

                // An empty admin Guid is normalised to null here, so the entity is changed before
                // it is saved.
                if (AdminGuid == Guid.Empty)
                {
                    AdminGuid = null;
                }

                if (!string.IsNullOrEmpty(Name))
                {
                    var dep = await GetAsync(ContextGuid, Name, token, tranName).ConfigureAwait(false);
                    // A match carrying the same Guid is this record itself, as happens when an
                    // existing department is edited without renaming it, and is not treated as a
                    // duplicate.
                    if (dep != null && dep.Guid != Guid)
                    {
                        await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("عنوان") + " " + PacketParser.Utilities.GetTranslate(" " + Name) + " " + PacketParser.Utilities.GetTranslate(" تکراری می باشد")).ConfigureAwait(false);
                    }
                }

                // Setting Status to false is refused while the department still has people counted
                // in it; for instance, a count of 3 puts the number 3 into the message.
                if (!Status)
                {
                    var cnt = await AttPersonBusiness.CountInDepartmentAsync(ContextGuid, Guid, token, tranName).ConfigureAwait(false);
                    if (cnt > 0)
                    {
                        await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("دپارتمان") + "  " + Name + " " + PacketParser.Utilities.GetTranslate(" به دلیل داشتن") + " " + string.Format(" {0}", cnt) + " " + PacketParser.Utilities.GetTranslate(" پرسنل فعال، قادر به حذف نمی باشد")).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception in any check is logged and turned into an error in the result, so
                // SaveAsync then stops before saving.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
        #endregion SaveMethods

        #endregion Methods

        #region ISynDatabase

        #region ISyncDatabase
        /// <summary>
        /// Returns the department repository of the current context as the delivery handler.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.AttDepartment;
        }

        /// <summary>
        /// Instance entry point for the sync interface; the instance itself is not used and the
        /// work is done by the static method.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxparalelTask)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        }

        /// <summary>
        /// maxparalelTask caps how many sends are outstanding at once. With the default 5 and 12
        /// unsent ids, the loop waits for one send to finish each time the fifth is queued, so
        /// never more than 5 are open, and the last 4 are awaited together at the end. A value of 0
        /// or less makes every send awaited as soon as it is queued.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxparalelTask = 5)
        {
            using var monitor = new JaegerMonitor();
            var currentLine = 0;
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Waits with no timeout on the static lock, so overlapping calls queue up instead
                // of running two resend passes at once.
                await _resendToServerSemaphore.WaitAsync(token).ConfigureAwait(false);
                // This flag records that the lock is held, so finally releases it only after a
                // successful wait; a cancelled wait throws before the flag is set.
                transactionHasBeenCreated = true;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // The comparison with false is true both when no cache exists for the context and
                // when its buffer token is cancelled, so either case returns an error without
                // touching the repository.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken.IsCancellationRequested != false)
                {
                    return ret.AddError(EnSystem.WebSite,$"کش آنلاین نیست!!!!");
                }

                // currentLine only marks progress; it is written into the log entry if an
                // exception is caught.
                currentLine = 50;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                currentLine = 51;
                if (ClsCache.GetCache(contextGuid).CacheRepository.AttDepartment == null)
                    throw new NullReferenceException($"ClsCache.GetCache(contextGuid) .CacheRepository.AttDepartment is null");
                
                currentLine = 52;
                // A null list from the repository is replaced by an empty one, so the loop below
                // can run safely.
                var list = (await ClsCache.GetCache(contextGuid).CacheRepository.AttDepartment.GetAllNotSentAsync(token, tranName).ConfigureAwait(false))
                    ?? new List<Guid>();

                if (list != null && list.Any())
                {
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    var tsks = new List<Task<ReturnedSaveFuncInfo>>();
                    var cnt = 0;
                    var total = (decimal?)list?.Count ?? 0;
                    if (list != null && list.Any())
                    foreach (var item in list)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        cnt++;
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        // Each record is read from the database rather than the cache, so its
                        // stored ServerStatus decides whether it still needs sending.
                        var entity = await GetFromDatabaseAsync(contextGuid, item, token, tranName).ConfigureAwait(false);
                        // Records already sent or delivered, perhaps by a send that finished after
                        // the list was read, are skipped and do not take a concurrency slot.
                        if (entity.ServerStatus == ServerStatusForClient.Sent || entity.ServerStatus == ServerStatusForClient.Delivered)
                        {
                            continue;
                        }
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        // The send is queued without awaiting it here; its result is gathered
                        // either when a slot is freed or in the final WhenAll.
                        tsks.Add(entity.Send2ServerAsync(token, EnSystem.WebSite));
                        // Once the cap is reached, the first task to finish has its result merged
                        // and is removed from the list, freeing one slot for the next id.
                        if (tsks.Count >= maxparalelTask)
                        {
                            // Loop on ready
                            var readyTsk = await Task.WhenAny(tsks).ConfigureAwait(false);
                            var res = await readyTsk.ConfigureAwait(false);
                            ret.AddReturnedValue(res);
                            tsks.Remove(readyTsk);
                        }
                    }

                    // Collects the results of the sends that were still running when the loop
                    // ended.
                    ret.AddReturnedValue(await Task.WhenAll(tsks).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"#Line_{currentLine}\r\n" +
                                                $"CacheIsNullOrdisposed:{ClsCache.GetCache(contextGuid)?.IsDisposed ?? true}\r\n" +
                                                $"ContextxGuid:{contextGuid}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Releases only if the wait earlier in the method succeeded, since releasing a
                // lock that was never taken would let extra callers in.
                if (transactionHasBeenCreated)
                {
                    _resendToServerSemaphore?.Release();
                }
            }

            return ret;
        }

        #endregion ISyncDatabase

        #region ISyncRepository
        /// <summary>
        /// Stores the server's response for this department, opening and settling its own
        /// transaction when tranName is empty, just as SaveAsync does.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            bool transactionHasBeenCreated = false;
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName, 60000).ConfigureAwait(false));
                }

                transactionHasBeenCreated = true;
                // The response is passed to the repository unchanged, along with the fixed value
                // 10.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AttDepartment.SetSaveResult(item, token, 10, tranName).ConfigureAwait(false));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // As in SaveAsync, only a transaction opened here is settled, and its fate follows
                // ret.HasError.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true, nameof(SetSaveResultAsync)).ConfigureAwait(false));
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns a result with no error and sends nothing when the context's buffer is disabled.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = PacketParser.Entities.Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                {
                    return ret;
                }

                // A second call on this instance cancels the source whose token the first call
                // passed to its guard, then creates a fresh source for itself.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();

                var mergedToken = _sendToken.Token;

                // The per-instance guard waits up to 60000 ms and observes both the caller's token
                // and this call's own token.
                using var dis = await _sendToServerSemaphore.GaurdAsync(true, nameof(AttDepartmentBusiness) + "/" + nameof(Send2ServerAsync), 60000, token, mergedToken).ConfigureAwait(false);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // The entity is mapped into a WebAttDepartment packet and wrapped as a one-item
                // save request.
                var packet = await AttDepartmentMapper.Instance.MapAsync(ContextGuid, this, new WebAttDepartment(), "", token).ConfigureAwait(false);
                var paks = WebAttDepartment.GenerateSaveRequest(new[] { packet });

                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // The waiter is keyed by this entity's Guid and created before the data is sent,
                // so it is already waiting when a response could arrive; it gives up after 60000
                // ms or when the guard's token is cancelled.
                using var waiter = new AttDepartmentWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 60000, nameof(AttDepartmentBusiness) + "." + nameof(Send2ServerAsync));
                // Sending is started without awaiting it; the outcome of this send is known only
                // through the waiter's response.
                SafeTask.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                var res = await waiter.WaitForSaveResponse(nameof(AttDepartmentWaiter)).ConfigureAwait(false);
                ret.AddReturnedValue(res);
                if (!ret.HasError)
                {
                    // A response with no value adds nothing more, so nothing is stored even though
                    // the send counted as successful.
                    if (res?.value != null)
                    {
                        // An empty tranName makes SetSaveResultAsync open and settle its own
                        // transaction for the stored response.
                        ret.AddReturnedValue(await SetSaveResultAsync(res.value, token, "").ConfigureAwait(false));
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        #endregion ISyncRepository

        #region IGetSet

        /// <summary>
        /// Guid.Empty short-circuits to a null result without asking the repository.
        /// </summary>
        public static Task<AttDepartmentBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return guid == Guid.Empty ? Task.FromResult<AttDepartmentBusiness>(null) : ClsCache.GetCache(contextGuid).CacheRepository.AttDepartment.GetFromDatabaseAsync(guid, token, tranName);
        }
        #endregion IGetSet

        #endregion ISynDatabase
    }
}
