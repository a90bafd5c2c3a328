/*
 * Stores notes in a per-context cache and database and pushes them to a server. Static lookups go
 * to the NoteRepository of the cache that ClsCache.GetCache returns for a context string.
 * SaveAsync and ChangeStatusAsync write under one shared static semaphore and a named transaction,
 * which they create when the caller passes no transaction name, and can then hand the note to
 * Send2ServerAsync. Send2ServerAsync maps the note to a WebNote, sends the packets and waits for
 * the save response, which SetSaveResultAsync stores; ResendNotSentsAsync retries unsent notes
 * with a cap on how many sends run at once. CashierName loads its value in the background and
 * raises PropertyChanged on the UI thread once the value arrives.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Accounting.Note;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.TransferLayer.Waiters.Accounting.Note;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Note;

/// <summary>
/// Each instance is one note bound to a context string. Every instance method resolves its cache
/// through ContextGuid, so ContextGuid must be set before any save, send or lookup.
/// </summary>
public class NoteBusiness : BaseBusiness<NoteBusiness>, PacketParser.Entities.Interfaces.Accounting.Note.INote, PacketParser.Entities.Interfaces.IHasGuid, PacketParser.Entities.Interfaces.IHasModified, PacketParser.Entities.Interfaces.IHasStatus, PacketParser.Entities.Interfaces.IHasJustGuid, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.ISyncFromClient2Server<NoteBusiness>, PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IEditableDelivery, INotifyPropertyChanged
{
    #region Properties
    /// <summary>
    /// In this class it is raised only for "CashierName", after a background lookup has stored the
    /// name.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Holds the looked-up name. While it is null or empty, each read of CashierName starts a new
    /// lookup.
    /// </summary>
    private string? _cashierName;
    /// <summary>
    /// Holds the source for the lookup in flight, so the next read that starts a lookup can cancel
    /// it.
    /// </summary>
    private CancellationTokenSource _getCashierNameToken;
    public Guid Guid { get; set; }
    public DateTime Modified { get; set; }
    /// <summary>
    /// Through IHasStatus the note reports true only when Status is NoteStatus.Disable; every other
    /// status reports false.
    /// </summary>
    bool IHasStatus.Status => this.Status == NoteStatus.Disable;
    public string? Title { get; set; }
    public string? Text { get; set; }
    public DateTime DateM { get; set; }
    public DateTime DateSarResidM { get; set; }
    public NotePirority Pirority { get; set; }
    public NoteStatus Status { get; set; }
    public Guid? CashierGuid { get; set; }
    public Guid GroupGuid { get; set; }
    public Guid? EntityGuid { get; set; }
    public HesabType? EntityType { get; set; }
    public string PirorityName => PacketParser.Utilities.GetDisplay(Pirority);
    public string StatusName => PacketParser.Utilities.GetDisplay(Status);
    public NoteDisplayState DisplayState { get; set; }
    [JsonIgnore]
    public string DateSh => Calendar.MiladiToShamsi(DateM);
    [JsonIgnore]
    public string InsertTime => DateM.ToLongTimeString();
    [JsonIgnore]
    public string DateSarResidSh => Calendar.MiladiToShamsi(DateSarResidM);
    [JsonIgnore]
    public string TimeSarResid => DateSarResidM.ToLongTimeString();
    #region CashierName
    /// <summary>
    /// Fetches the cashier for CashierGuid, caches its name and then notifies bound views. It runs
    /// on a pool thread started by the CashierName getter, which only starts it when CashierGuid is
    /// non-empty.
    /// </summary>
    public async Task GetCashierNameAsync(CancellationToken token)
    {
        try
        {
            // The random pause of 100 to 500 ms comes before the check. A lookup cancelled during
            // the pause, or one whose note was disposed, therefore never queries CashierBusiness.
            await Task.Delay(new Random().Next(100, 500));
            if (token.IsCancellationRequested || IsDisposed)
                return;
            // CashierGuid is not null here, because the getter returns early for a null or empty
            // guid.
            var cashier = await CashierBusiness.GetAsync(ContextGuid, CashierGuid!.Value, token);
            _cashierName = cashier.Name;
            // With no subscribers or no UI invoker, the name stays cached and no notification is
            // sent; the next read returns it directly.
            if (PropertyChanged == null || UiInvokerHolder.Instance == null)
                return;
            // PropertyChanged is raised on the UI thread so that bound controls read CashierName
            // again there and receive the cached name.
            UiInvokerHolder.Instance.RunOnUiThread(() =>
            {
                PropertyChanged?.Invoke(this,
                    new PropertyChangedEventArgs("CashierName"));
            });

        }
        catch (Exception e)
        {
            Log.Logger.Error(e, "");
            // The exception is logged and then rethrown. It faults the pool task and does not
            // reach the getter.
            throw;
        }
    }
    [JsonIgnore]
    public string CashierName
    {
        // The getter never blocks. It returns "" with no cashier, returns the cached name if one
        // is present, and otherwise starts a lookup and returns the current, still unset, value at
        // once.
        get
        {
            CancellationToken token;
            try
            {
                if ((CashierGuid ?? Guid.Empty) == Guid.Empty)
                    return "";
                if (!string.IsNullOrEmpty(_cashierName))
                    return _cashierName;
                // Cancels the previous lookup first, so repeated reads before the name arrives
                // leave only the newest lookup alive.
                _getCashierNameToken?.Cancel();
                // The token also cancels itself after 60,000 ms (one minute), which bounds how
                // long a lookup may run.
                _getCashierNameToken = new CancellationTokenSource(60_000);
                token = _getCashierNameToken.Token;
                Task.Run(() => GetCashierNameAsync(token));

            }
            catch (Exception exception)
            {
                Log.Logger.Error(exception, "");
            }
            // On a first read this is still null. The real name comes later through
            // PropertyChanged.
            return _cashierName;
        }
    }
    #endregion

    [JsonIgnore]
    public bool IsChecked { get; set; }
    #region Overrides of BaseBusiness

    public override string ContextGuid { get; set; }
    /// <summary>
    /// DatabaseManager is resolved again from the context's cache on every access; nothing is
    /// stored in the note.
    /// </summary>
    public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
    #endregion
    public ServerStatusForClient ServerStatus { get; set; }
    public DateTime? DeliveryDate { get; set; }
    public int DeliveryId { get; set; }
    public string? DeliveryMessage { get; set; }
    public string? DeliveryShortMessage { get; set; }
    public string? HostRefrenced { get; set; }
    public string? GroupName { get; set; }
    public DateTime? DateUtc { get; set; }
    #endregion

    /// <summary>
    /// Each note has its own send semaphore, so two sends of the same note run one after the other,
    /// while different notes send independently.
    /// </summary>
    private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
    /// <summary>
    /// Each note also has its own send token. Every call to Send2ServerAsync cancels the previous
    /// token and replaces it.
    /// </summary>
    private CancellationTokenSource _sendToken = new CancellationTokenSource();
    /// <summary>
    /// This semaphore is static and shared by all notes in every context. SaveAsync and both
    /// ChangeStatusAsync overloads take it, so their database work runs one call at a time.
    /// </summary>
    private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    private static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);
    /// <summary>
    /// This one is also static and shared, so only one ResendNotSentsAsync pass runs at a time
    /// across all contexts.
    /// </summary>
    private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);

    /// <summary>
    /// The context string chosen here decides which cache, repository and database every instance
    /// method uses.
    /// </summary>
    public NoteBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    #region GetAllAsync

    /// <summary>
    /// Passes status straight to the repository; by default it is true.
    /// </summary>
    public static Task<IEnumerable<NoteBusiness>> GetAllAsync(string contextGuid, bool? status = true,
        CancellationToken token = default, string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository.GetAllAsync(status, token, tranName);
    }

    /// <summary>
    /// Counts the notes matching the filter by loading the whole filtered list and counting it. A
    /// null list counts as 0.
    /// </summary>
    public static async Task<decimal> GetCountNote(string contextGuid, NoteFilter filter,
        CancellationToken token = default, string tranName = "")
    {
        try
        {
            var getAll = await GetAllAsync(contextGuid, filter, token, tranName);
            return getAll?.Count() ?? 0;
        }
        catch (Exception exception)
        {
            Log.Logger.Error(exception, "");
            throw;
        }

    }

    /// <summary>
    /// Lists the notes of one group. The status defaults to NoteStatus.Inbox.
    /// </summary>
    public static Task<IEnumerable<NoteBusiness>> GetAllAsync(string contextGuid, Guid groupGuid,
        NoteStatus? status = NoteStatus.Inbox, CancellationToken token = default, string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository.GetAllAsync(groupGuid, status, token, tranName);
    }

    public static Task<List<NoteBusiness>> GetAllAsync(string contextGuid, NoteFilter filter, CancellationToken token,
        string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository.GetAllAsync(token, filter, tranName);
    }

    #endregion

    #region GetAsync
    /// <summary>
    /// لود کردن
    /// </summary>
    public static Task<NoteBusiness?> GetAsync(string contextGuid, Guid guid, CancellationToken token = default,
        string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository.GetAsync(guid, token, tranName);
    }
    /// <summary>
    /// Returns the context's NoteRepository as the delivery-editing repository for this note.
    /// </summary>
    public override IEditableDelivery GetRepository()
    {
        return ClsCache.GetCache(ContextGuid).CacheRepository.NoteRepository;
    }
    /// <summary>
    /// دریافت از دیتابیس بدون لود کردن مقدار سلسله مراتب
    /// </summary>
    public static Task<NoteBusiness?> GetFromDatabaseAsync(string contextGuid, Guid guid,
        CancellationToken token = default, string tranName = "")
    {
        // An empty guid returns a completed null result without touching the repository.
        if (guid == Guid.Empty)
            return Task.FromResult<NoteBusiness?>(null);
        return ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository.GetFromDatabaseAsync(guid, token, tranName);
    }
    #endregion
    #region SaveAsync
    /// <summary>
    /// Saves this note, creating or resolving its group first. Without a tranName it opens its own
    /// transaction and closes it in finally. After the database step it may send the note to the
    /// server, and on success it raises NoteSaved.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool send2Server, CancellationToken token = default,
        bool awaitOnSemaphore = true, bool await4Send = false, Priority priority = Priority.Normal, short tryCount = 10, string tranName = "")
    {
        // An empty tranName means the method owns the transaction: it begins it here and decides
        // its outcome in finally. A caller-supplied name means the caller does both.
        var autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = Guid.NewGuid().ToString();
        var ret = new ReturnedSaveFuncInfo();
        bool transactionHasBeenCreated = false;
        try
        {
            // Waits up to 60,000 ms for the shared database semaphore. Callers that already hold
            // it pass awaitOnSemaphore false.
            using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "NoteBusiness/SaveAsync", 60_000, token))
            {
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // This is set before any group or repository work, so finally closes the
                // transaction even if that work throws.
                transactionHasBeenCreated = true;
                // Every save marks the note NotSent. Only a later save response can change the
                // status again.
                ServerStatus = ServerStatusForClient.NotSent;
                // For the Globe source, a note with no group joins the first existing group. If no
                // group exists, a new group with a fixed name is created inside the same
                // transaction.
                if (this.GroupGuid == Guid.Empty && ClsCache.GetCache(ContextGuid).Source == ENSource.Globe)
                {
                    var group = await NoteGroupBusiness.GetAllAsync(ContextGuid, token, tranName);
                    if (group != null && group.Any()) GroupGuid = group.First().Guid;
                    else
                    {
                        var noteGroup = new NoteGroupBusiness(ContextGuid) { ContextGuid = ContextGuid, Guid = Guid.NewGuid(), Modified = DateTime.Now, Name = "درج شده از طریق حسابیار", ParentGuid = Guid.Empty, Status = true };
                        ret.AddReturnedValue(await noteGroup.SaveAsync(token, awaitOnSemaphore, tryCount, tranName));
                        GroupGuid = noteGroup.Guid;
                    }
                }

                // For the Tanzim source on the server, the group is matched by guid and name. A
                // missing group is created under the note's GroupGuid and GroupName, and a match
                // under another guid moves the note to that guid.
                if (this.GroupGuid != Guid.Empty && system == EnSystem.Server && ClsCache.GetCache(ContextGuid).Source == ENSource.Tanzim)
                {
                    var o = await NoteGroupBusiness.CheckNameAsync(ContextGuid, GroupGuid, GroupName, token, tranName);
                    if (o == null)
                    {
                        o = new NoteGroupBusiness(ContextGuid) { ContextGuid = ContextGuid, Guid = GroupGuid, Modified = DateTime.Now, Name = GroupName, ParentGuid = Guid.Empty, Status = true };
                        ret.AddReturnedValue(await o.SaveAsync(token, true, tryCount, tranName));
                    }
                    else if (o.Guid != GroupGuid) GroupGuid = o.Guid;
                }


                // If a group step reported an error, the note itself is not written. Finally still
                // runs and passes the error flag to TransactionDestiny.
                if (ret.HasError)
                    return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.NoteRepository.SaveAsync(this, tryCount, token, tranName));
            }


        }
        catch (Exception e)
        {
            Log.Logger.Error(e, "");
            ret.AddReturnedValue(e);
        }
        finally
        {
            // TransactionDestiny receives HasError, so a failed save and a successful save reach
            // the transaction with different flags.
            if (autoTran && transactionHasBeenCreated)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            // The send starts only after the using block has released the database semaphore and
            // the transaction is closed. Sources other than Tanzim send; Tanzim never does.
            if (!ret.HasError && send2Server && ClsCache.GetCache(ContextGuid).Source != ENSource.Tanzim)
            {
                // With await4Send the send result is merged into ret. Otherwise the send runs
                // unawaited, and its result and errors never reach the caller.
                if (await4Send)
                    ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                else _ = Task.Run(() => Send2ServerAsync(token, system, priority));
            }

            // Subscribers are told only about saves without errors, and only after the transaction
            // is closed.
            if (!ret.HasError)
            {
                ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.Note.RaiseNoteSaved(this, EventArgs.Empty);
            }
        }
        return ret;
    }
    /// <summary>
    /// ذخیره کردن اطلاعات دریافتی از طرف تنظیم گر برای برگشت به درخواست ذحیره رکورد
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default,
        short tryCount = 10, string tranName = "")
    {
        // Stores the server's reply to a save request through NoteRepository.SetSaveResult in its
        // own transaction when no tranName is given. Send2ServerAsync calls it after a successful
        // wait.
        var autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = Guid.NewGuid().ToString();
        var ret = new ReturnedSaveFuncInfo();
        // The flag makes sure finally releases the semaphore only when WaitAsync actually
        // succeeded.
        bool semaphoreHasBeenTaken = false;
        try
        {
            await _connectionPoolSemaphore.WaitAsync();
            semaphoreHasBeenTaken = true;
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.NoteRepository.SetSaveResult(item, token, tryCount, tranName));
        }
        catch (OperationCanceledException ex)
        {
            // A cancellation is recorded in ret but not logged.
            ret.AddReturnedValue(ex);
        }
        catch (Exception e)
        {
            Log.Logger.Error(e, "");
            ret.AddReturnedValue(e);
        }
        finally
        {
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));

            if (semaphoreHasBeenTaken) _connectionPoolSemaphore.Release();
        }
        return ret;
    }

    /// <summary>
    /// Saves notes one after another. Each SaveAsync opens its own transaction and waits for the
    /// shared semaphore, so one failed note does not undo the others. A null or empty list returns
    /// an empty result.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, bool sendToServer,
        CancellationToken token, IEnumerable<NoteBusiness> lst)
    {
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            if (lst == null || !lst.Any())
                return ret;
            foreach (var i in lst)
            {
                // Cancellation is checked before each note. Notes already saved stay saved.
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                ret.AddReturnedValue(await i.SaveAsync(system, sendToServer, token));
            }

        }
        catch (Exception e)
        {
            Log.Logger.Error(e, "");
            ret.AddReturnedValue(e);
        }

        return ret;
    }
    #endregion




    #region Change Status
    /// <summary>
    /// Loads one note by guid, sets its status and saves it, with the load and the save in one
    /// transaction.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(string contextGuid, EnSystem system, Guid guid, NoteStatus status, bool sendToServer = true, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
    {
        var autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = Guid.NewGuid().ToString();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            // The token is default and never cancelled, so only the 60,000 ms semaphore timeout
            // inside GaurdAsync can end the wait.
            CancellationToken token = default;
            using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "NoteBusiness/ChangeStatusAsync", 60_000, token))
            {
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                var obj = await GetAsync(contextGuid, guid, token, tranName);
                if (obj == null)
                {
                    // An unknown guid is reported as an error. Finally then passes HasError true
                    // to TransactionDestiny.
                    ret.AddError(system, "Object is Null");
                    return ret;
                }
                obj.Status = status;
                // The inner save receives false because the shared semaphore is already held, by
                // this method or by the caller; waiting on it again would block. It also reuses tranName, so
                // the status change and the save commit together.
                ret.AddReturnedValue(await obj.SaveAsync(system, sendToServer, token, false, false, Priority.Normal, tryCount, tranName));

            }
        }
        catch (Exception e)
        {
            Log.Logger.Error(e, "");
            ret.AddReturnedValue(e);
        }
        finally
        {
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
        }
        return ret;
    }
    /// <summary>
    /// Does the same for a list, using each item's Guid only, with one semaphore hold and one
    /// shared transaction for all items.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(string contextGuid, EnSystem system, List<NoteBusiness> lst, NoteStatus status, bool sendToServer = true, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
    {
        var autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = Guid.NewGuid().ToString();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            CancellationToken token = default;
            using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "NoteBusiness/ChangeStatusAsync", 60_000, token))
            {
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                foreach (var item in lst)
                {
                    var obj = await GetAsync(contextGuid, item.Guid, token, tranName);
                    if (obj == null)
                    {
                        ret.AddError(system, "Object is Null");
                        // A missing note adds an error and the loop moves on to the next item.
                        // Since ret.HasError is then true, the shared transaction is closed with
                        // the error flag even though other notes were saved.
                        continue;
                    }
                    obj.Status = status;
                    ret.AddReturnedValue(await obj.SaveAsync(system, sendToServer, token, false, false, Priority.Normal, tryCount, tranName));
                }
            }
        }
        catch (Exception e)
        {
            Log.Logger.Error(e, "");
            ret.AddReturnedValue(e);
        }
        finally
        {
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
        }

        return ret;
    }
    #endregion
    public static Task<int> CountNumbersInGroupAsync(string contextGuid, Guid groupGuid, CancellationToken token = default, string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository.CountNumbersInGroupAsync(groupGuid, token, tranName);
    }


    /// <summary>
    /// This instance wrapper passes EnSystem.Client and defaults the parallel limit to 20, where
    /// the static method defaults to 10.
    /// </summary>
    public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxparalelTask = 20)
    {
        return ResendNotSentsAsync(contextGuid,EnSystem.Client, token, tranName, maxparalelTask);
    }

    /// <summary>
    /// Resends every note the repository lists as not sent. Each note is reloaded from the
    /// database, notes already sent or delivered are skipped, and the others are sent with at most
    /// maxParalelTask sends running at once.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, EnSystem system, CancellationToken token = default, string tranName = "", short maxParalelTask = 10)
    {
        using var funcMonitor = new JaegerMonitor("ResendNotSentsAsync");
        var ret = new ReturnedSaveFuncInfo();
        bool releaseSemaphore = false;
        try
        {
            // The Tanzim source returns an empty result before taking the semaphore, which matches
            // SaveAsync never sending for Tanzim.
            if (ClsCache.GetCache(contextGuid).Source == ENSource.Tanzim)
                return ret;
            await _resendToServerSemaphore.WaitAsync(token);
            releaseSemaphore = true;
            if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
            if (ClsCache.GetCache(contextGuid) == null || ClsCache.GetCache(contextGuid).BufferCancellationToken == null) return ret.AddError("کش آنلاین نیست!!");
            if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
            if (ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository == null)
                throw new NullReferenceException("ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository is null");
            // Yields note guids, not notes. A null list becomes an empty one, and the method
            // returns early when no guid is found.
            var getnotsents = await ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
            if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
            if (!getnotsents?.Any() ?? true) return ret;
            var tasks = new List<Task<ReturnedSaveFuncInfo>>();
            var cnt = 0;
            var countall = getnotsents?.Count ?? 0;
            if (getnotsents != null && getnotsents.Any())
                foreach (var noteBusiness in getnotsents)
                {
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    cnt++;
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    // The note is read from the database rather than the cache, so the status
                    // check below sees the stored ServerStatus.
                    var obj = await GetFromDatabaseAsync(contextGuid, noteBusiness, token, tranName);
                    if (obj != null)
                    {
                        // A note sent or delivered in the meantime is skipped with an information
                        // entry, not an error.
                        if (obj.ServerStatus == ServerStatusForClient.Sent || obj.ServerStatus == ServerStatusForClient.Delivered)
                        {
                            ret.AddInformation($"current status on database is delivered!\r\n" +
                                               $"EntityType: NoteRepository \r\n" +
                                               $"EntityGuid:{obj?.Guid ?? Guid.Empty} \r\n" +
                                               $"EntityTitle: {obj?.Title}");
                            continue;
                        }
                        tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, system: EnSystem.Server, priority: Priority.Normal), token));
                        // Throttle: once the list holds maxParalelTask sends, the loop awaits
                        // whichever finishes first, records its result and removes it. With a
                        // limit of 10 and 25 notes, the 10th send waits for one to finish, so at
                        // most 10 run at once.
                        while (tasks.Count >= maxParalelTask)
                        {
                            var tsk = await Task.WhenAny(tasks);
                            ret.AddReturnedValue(await tsk);
                            tasks.Remove(tsk);
                        }
                    }
                }

            // After the loop, the remaining sends are drained the same way, one completion at a
            // time, until the list is empty.
            while (tasks?.Any() ?? false)
            {
                var tsk = await Task.WhenAny(tasks);
                ret.AddReturnedValue(await tsk);
                tasks.Remove(tsk);
            }
            ret.AddReturnedValue([.. (await Task.WhenAll(tasks))]);
        }
        catch (OperationCanceledException ex)
        {
            ret.AddReturnedValue(ex);
        }
        catch (Exception e)
        {
            Log.Logger.Error(e, "");
            ret.AddReturnedValue(e);
        }
        finally
        {
            if (releaseSemaphore)
                _resendToServerSemaphore.Release();
        }
        return ret;
    }

    /// <summary>
    /// Sends this note as a save request and waits up to 300,000 ms (five minutes) for the matching
    /// save response. A reply with a value is stored through SetSaveResultAsync.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
    {
        var ret = new ReturnedSaveFuncInfo();
        using var monitor = new JaegerMonitor("Send2ServerAsync");
        try
        {
            // With the context's buffer disabled, nothing is sent and an empty result is returned.
            if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                return ret;
            // Cancels the previous send of this same note. A send still waiting on the per-note
            // semaphore then gives up, and only the newest one goes through.
            _sendToken?.Cancel();
            _sendToken = new CancellationTokenSource();
            var sendToken = _sendToken.Token;
            // Both the caller's token and this call's own send token take part in the guard.
            // Cancelling either one shows up as dis.Token.
            using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "NoteBusiness/Send2ServerAsync", 60_000, token, sendToken))
            {
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                // Maps the note to a single WebNote and builds the save-request packets from that
                // one-item list.
                var entities = new List<WebNote> { await NoteMapper.Instance.MapAsync(ContextGuid, this, new WebNote(), "", token) };
                var paks = WebNote.GenerateSaveRequest(entities, 0);
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                // The waiter is created before SendData starts, so it is already in place when a
                // reply arrives. It is keyed by this note's Guid and disposed when the method
                // leaves.
                using var waiter = new NoteWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300_000);
                // SendData runs unawaited. Success is judged only by what the waiter receives.
                _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);

                var waiterResult = await waiter.WaitForSaveResponse("NoteWaiter");
                ret.AddReturnedValue(waiterResult);
                // The reply is stored only when the wait added no error and the response actually
                // carries a value.
                if (!ret.HasError)
                    if (waiterResult?.value != null)
                        ret.AddReturnedValue(await SetSaveResultAsync(waiterResult.value, token));
            }
        }
        catch (Exception e)
        {
            Log.Logger.Error(e, "");
            ret.AddReturnedValue(e);
        }
        return ret;
    }
}
