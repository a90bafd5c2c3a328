/*
 * Loads, saves and syncs note records: title, text, dates, priority, status, cashier, group and an
 * optional linked entity. Every call resolves its cache through ClsCache.GetCache(ContextGuid) and
 * reaches data through that cache's NoteRepository; list reads then pass through ApplyAccessAsync,
 * which hides other cashiers' private notes when the system is Accounting. SaveAsync holds the
 * static database gate, opens a transaction unless the caller supplies one, makes sure the note
 * has a group, writes the note, settles the transaction, then may send the note to the server and
 * raise NoteSaved. Send2ServerAsync maps the note to a WebNote, sends it and waits for a save
 * response, which SetSaveResultAsync writes back. ResendNotSentsAsync runs that send for each
 * stored unsent note, with bounded parallelism, and CashierName is loaded in the background and
 * announced through PropertyChanged.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Accounting.Note;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Business.Accounting.Note
{
    /// <summary>
    /// Each instance is bound to one cache by ContextGuid, and every instance member that touches
    /// storage resolves its repository or database manager from that key at call time.
    /// </summary>
    public class NoteBusiness : BaseBusiness<NoteBusiness>, PacketParser.Entities.Interfaces.Accounting.Note.INote, PacketParser.Entities.Interfaces.IHasGuid, PacketParser.Entities.Interfaces.ISyncFromClient2Server<NoteBusiness>, INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Static, so one gate is shared by all instances and all contexts; SaveAsync and both
        /// ChangeStatusAsync overloads take it through GaurdAsync. SemaphoreSlim is not reentrant,
        /// so ChangeStatusAsync, which already holds it, passes awaitOnSemaphore false to the
        /// nested SaveAsync.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new(1, 1);
        /// <summary>
        /// Starts with one free slot out of a maximum of ten, and SetSaveResultAsync releases
        /// exactly once for each wait it completes, so its calls run one at a time.
        /// </summary>
        private static SemaphoreSlim _connectionPoolSemaphore = new(1, 10);
        /// <summary>
        /// Source for the current background cashier lookup; the getter cancels the old source
        /// before creating a new one, and each new source cancels itself after 60000 ms.
        /// </summary>
        private System.Threading.CancellationTokenSource _getCashierNameToken;
        /// <summary>
        /// Cached result of GetCashierNameAsync; it stays null until a lookup finishes.
        /// </summary>
        private string _cashierName;
        #endregion Properties
        /// <summary>
        /// Raised only for CashierName, once a background lookup has stored the name, and always
        /// marshalled through UiInvokerHolder onto the UI thread.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        /// <summary>
        /// Explicit IHasStatus implementation: generic code sees true only when the note is Closed;
        /// every other NoteStatus maps to false.
        /// </summary>
        bool PacketParser.Entities.Interfaces.IHasStatus.Status => Status == NoteStatus.Closed;

        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime DateM { get; set; }
        public DateTime? DateSarResidM { get; set; }
        public NotePirority Pirority { get; set; }
        public NoteStatus Status { get; set; }
        public Guid? CashierGuid { get; set; }
        public Guid GroupGuid { get; set; }
        public Guid? EntityGuid { get; set; }
        public PacketParser.Entities.Document? EntityType { get; set; }
        /// <summary>
        /// Display text comes from the enum value through Utilities.GetDisplay and is computed on
        /// every read.
        /// </summary>
        public string PirorityName => PacketParser.Utilities.GetDisplay(this.Pirority);
        public string StatusName => PacketParser.Utilities.GetDisplay(this.Status);
        public NoteDisplayState DisplayState { get; set; }
        public Guid? TafsilGuid { get; set; }

        /// <summary>
        /// Computed from DateM through Calendar.MiladiToShamsi on each read; JsonIgnore keeps it
        /// out of serialized payloads.
        /// </summary>
        [JsonIgnore]
        public string DateSh => Calendar.MiladiToShamsi(this.DateM);

        [JsonIgnore]
        public string InsertTime => DateM.ToLongTimeString();

        [JsonIgnore]
        public string DateSarResidSh => Calendar.MiladiToShamsi(this.DateSarResidM);

        /// <summary>
        /// Yields an empty string when DateSarResidM is null, so bindings never see null here.
        /// </summary>
        [JsonIgnore]
        public string TimeSarResid => DateSarResidM is not null ? DateSarResidM.Value.ToLongTimeString() : "";

        [JsonIgnore]
        public string CashierName
        {
            // Lazy getter. It returns "" when no cashier is set and returns the cached name if
            // there is one. Otherwise it starts a background lookup and returns the current value,
            // which is null on the first read. When the lookup finishes, PropertyChanged makes
            // bindings read again and get the cached name.
            get
            {
                try
                {
                    // && binds tighter than ||, so this reads as: CashierGuid is null, or it holds
                    // Guid.Empty.
                    if (CashierGuid is null || CashierGuid is Guid cashierGuid && cashierGuid == Guid.Empty)
                    {
                        return "";
                    }

                    if (!String.IsNullOrEmpty(_cashierName))
                    {
                        return _cashierName;
                    }

                    // Each read made while the name is still unknown cancels the previous lookup.
                    // A burst of reads therefore leaves only the latest lookup alive, and the
                    // earlier ones stop at the cancellation check after their random delay.
                    _getCashierNameToken?.Cancel();
                    _getCashierNameToken = new(60000);
                    var token = _getCashierNameToken.Token;
                    // Fire-and-forget; GetCashierNameAsync catches and logs its own errors, so
                    // nothing from it reaches this getter.
                    Task.Run(() => GetCashierNameAsync(token));
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so a binding reading this property never
                    // gets an exception.
                    Serilog.Log.Error(ex, "");
                }
                return _cashierName;
            }
        }

        [JsonIgnore]
        public bool IsChecked { get; set; }

        #region Database Info
        /// <summary>
        /// Key passed to ClsCache.GetCache; it selects which cache, repository and database manager
        /// every instance member works against.
        /// </summary>
        public override string ContextGuid { get; set; }
        /// <summary>
        /// Resolved on every access rather than stored, so it always follows the current
        /// ContextGuid.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        #endregion Database Info
        #region Delivery
        /// <summary>
        /// SaveAsync resets this to NotSaved on each save; ResendNotSentsAsync skips notes whose
        /// stored value is Sent or Delivered.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }

        #endregion Delivery

        #region Temp Properties

        /// <summary>
        /// Working fields carried with the note but not stored as note columns by the code shown;
        /// SaveAsync uses GroupName to find or create the group when GroupGuid is set.
        /// </summary>
        public string HostRefrenced { get; set; }
        public string GroupName { get; set; }
        public DateTime? DateUtc { get; set; }
        public NoteMetaData MetaData { get; set; }

        /// <summary>
        /// Flag test: true only when every bit of ShowForMySelf is set in DisplayState;
        /// ApplyAccessAsync uses it together with ShowForAllUsers.
        /// </summary>
        [JsonIgnore]
        public bool ShowForMySelf => (DisplayState & NoteDisplayState.ShowForMySelf) == NoteDisplayState.ShowForMySelf;

        [JsonIgnore]
        public bool ShowForAllUsers => (DisplayState & NoteDisplayState.ShowForAll) == NoteDisplayState.ShowForAll;

        #endregion Temp Properties
        /// <summary>
        /// Per-instance gate, so sends of the same note object go through one at a time; other note
        /// instances send independently.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on each Send2ServerAsync call after the old source is cancelled, so a send
        /// started earlier on the same instance sees its extra token cancelled.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Sets only ContextGuid; all other fields keep their defaults until set by a caller,
        /// GenerateNewAsync or the repository.
        /// </summary>
        public NoteBusiness(string contextGuid) => ContextGuid = contextGuid;

        #region Read

        /// <summary>
        /// Reads by a nullable status flag, true by default, then applies the Accounting visibility
        /// filter. Errors are logged and rethrown.
        /// </summary>
        public static async Task<IEnumerable<NoteBusiness>> GetAllAsync(string contextGuid, EnSystem system, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var lst = await ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository.GetAllAsync(status, token, tranName);
                return await ApplyAccessAsync(contextGuid, system, lst, token, tranName);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// Loads the whole filtered, access-checked list and counts it in memory, returning the
        /// count as a decimal. A null list counts as 0.
        /// </summary>
        public static async Task<decimal> GetCountNote(string contextGuid, EnSystem system, NoteFilter filter, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var lst = await GetAllAsync(contextGuid, system, filter, token, tranName);
                return lst?.Count() ?? 0;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// A random 100 to 500 ms delay comes first, so that a newer getter call can cancel this
        /// lookup before it queries. The method needs CashierGuid to be non-null; if it is null,
        /// .Value throws and the catch below logs the error.
        /// </summary>
        public async Task GetCashierNameAsync(CancellationToken token)
        {
            try
            {
                await Task.Delay(new Random().Next(100, 500));
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                var cashier = await CashierBusiness.GetAsync(ContextGuid, CashierGuid.Value, token);
                this._cashierName = cashier.Name;
                // With no subscriber or no UI invoker the name is cached silently, and the next
                // getter read returns it directly.
                if (this.PropertyChanged is not null && UiInvokerHolder.Instance is not null)
                {
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.CashierName))));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reads the notes of one group, filtered by a nullable NoteStatus that defaults to UnRead,
        /// then applies the access filter.
        /// </summary>
        public static async Task<IEnumerable<NoteBusiness>> GetAllAsync(string contextGuid, EnSystem system, Guid groupGuid, NoteStatus? status = NoteStatus.UnRead, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var lst = await ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository.GetAllAsync(groupGuid, status, token, tranName);
                return await ApplyAccessAsync(contextGuid, system, lst, token, tranName);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Takes a NoteFilter, which the repository applies, before the same access filter. Here
        /// the token parameter is required rather than optional.
        /// </summary>
        public static async Task<IEnumerable<NoteBusiness>> GetAllAsync(string contextGuid, EnSystem system, NoteFilter filter,
                                   CancellationToken token, string tranName = "")
        {
            try
            {
                var lst = await ClsCache.GetCache(contextGuid)
                               .CacheRepository
                               .NoteRepository
                               .GetAllAsync(token, filter, tranName);
                return await ApplyAccessAsync(contextGuid, system, lst, token, tranName);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Skips ApplyAccessAsync and has no try/catch, so a single note is returned regardless of
        /// visibility, and errors reach the caller without being logged.
        /// </summary>
        public static async Task<NoteBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            var retNote = await ClsCache.GetCache(contextGuid)
                .CacheRepository
                .NoteRepository
                .GetAsync(guid, token, tranName);
            return retNote;
        }

        /// <summary>
        /// Gives the base class the note repository as an IEditableDelivery.
        /// </summary>
        public override PacketParser.Entities.Interfaces.IEditableDelivery GetRepository()
            => ClsCache.GetCache(ContextGuid).CacheRepository.NoteRepository;

        /// <summary>
        /// Guid.Empty returns null at once, without touching the repository; any other Guid goes to
        /// the repository's GetFromDatabaseAsync.
        /// </summary>
        public static async Task<NoteBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => guid != Guid.Empty ? await ClsCache.GetCache(contextGuid)
                                                            .CacheRepository
                                                            .NoteRepository
                                                            .GetFromDatabaseAsync(guid, token, tranName)
                                                            : await Task.FromResult<NoteBusiness>(null);

        #endregion Read

        #region Save
        /// <summary>
        /// Static gate so that only one ResendNotSentsAsync pass runs at a time across all
        /// contexts.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Steps: take the database gate, begin a transaction if this call owns it, find or create
        /// the note group, write the note, settle the transaction, then optionally send and raise
        /// NoteSaved. Errors are collected in the returned info rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool send2Server, CancellationToken token = default, bool awaitOnSemaphore = true, bool await4Send = false, Priority priority = Priority.Normal, short tryCount = 10, string tranName = "")
        {
            // An empty tranName means this call owns the transaction. It names one with a new
            // Guid, begins it and settles it in finally. A non-empty name joins the caller's
            // transaction and leaves settling to the caller.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) { tranName = Guid.NewGuid().ToString(); }
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;

            try
            {
                // The guard is scoped to the try block, so it is disposed before finally runs;
                // transaction settlement and sending happen outside the database gate.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(NoteBusiness)}/{nameof(SaveAsync)}", 60000, token);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                // Set only after the gate and the BeginTransaction call, so a cancelled or failed
                // gate skips TransactionDestiny for a transaction that never began.
                transactionHasBeenCreated = true;
                ServerStatus = ServerStatusForClient.NotSaved;
                // When the source is HesabyarExe and no group is set, the note adopts the first
                // existing group. If there are none, a default group is created first. Example:
                // with no groups, the new group is saved under the same tranName, and a failure
                // returns here so that finally settles everything with errors.
                if (GroupGuid == Guid.Empty &&
                    ClsCache.GetCache(ContextGuid).Source == ENSource.HesabyarExe)
                {
                    var lstGroup = await NoteGroupBusiness.GetAllAsync(ContextGuid, token, tranName);
                    if (lstGroup is not null &&
                        lstGroup.Any())
                    {
                        GroupGuid = lstGroup.First().Guid;
                    }
                    else
                    {
                        var noteGroup = new NoteGroupBusiness(ContextGuid)
                        {
                            ContextGuid = ContextGuid,
                            Guid = Guid.NewGuid(),
                            Modified = DateTime.Now,
                            Name = "درج شده از طریق حسابیار",
                            ParentGuid = Guid.Empty,
                            Status = true
                        };
                        ret.AddReturnedValue(await noteGroup.SaveAsync(token, awaitOnSemaphore, tryCount, tranName));
                        if (ret.HasError) { return ret; }
                        GroupGuid = noteGroup.Guid;
                    }
                }

                // When the source is HesabdariExe and the system is Hesabyar, the group is
                // reconciled through CheckNameAsync. With no match, a group is created with the
                // incoming GroupGuid and GroupName. A match under another Guid replaces GroupGuid,
                // so the note points at the existing group.
                if (GroupGuid != Guid.Empty &&
                    system == EnSystem.Hesabyar &&
                    ClsCache.GetCache(ContextGuid).Source == ENSource.HesabdariExe)
                {
                    var noteGroup = await NoteGroupBusiness.CheckNameAsync(ContextGuid, GroupGuid, GroupName, token, tranName);
                    if (noteGroup is null)
                    {
                        noteGroup = new NoteGroupBusiness(ContextGuid)
                        {
                            ContextGuid = ContextGuid,
                            Guid = GroupGuid,
                            Modified = DateTime.Now,
                            Name = GroupName,
                            ParentGuid = Guid.Empty,
                            Status = true
                        };
                        ret.AddReturnedValue(await noteGroup.SaveAsync(token, true, tryCount, tranName));
                        if (ret.HasError) { return ret; }
                    }
                    else if (noteGroup.Guid != GroupGuid)
                    {
                        GroupGuid = noteGroup.Guid;
                    }
                }

                // Catches errors collected earlier, such as a failed BeginTransaction, before the
                // note itself is written.
                if (ret.HasError)
                {
                    return ret;
                }

                // The note write; tryCount and tranName go to the repository, so it joins the same
                // transaction as any group created above.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.NoteRepository.SaveAsync(this, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The non-short-circuit & still gives the same result as && for these two bools.
                if (autoTran & transactionHasBeenCreated)
                {
                    // Passes whether any error was collected, so the fate of the transaction
                    // depends on every step of this save.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }

                // Finally also runs on early returns, so sending happens only when no error was
                // collected, sending was asked for and the source is not HesabdariExe.
                if (ret.HasError == false && send2Server && ClsCache.GetCache(ContextGuid).Source != ENSource.HesabdariExe)
                {
                    if (await4Send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }
                    else
                    {
                        // Fire-and-forget: the send result is not merged into ret;
                        // Send2ServerAsync logs its own failures.
                        Task.Run(() => Send2ServerAsync(token, system, priority));
                    }
                }

                if (ret.HasError == false)
                {
                    // With a caller-supplied transaction, this event fires before the caller
                    // commits.
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.Note.RaiseNoteSaved(this, System.EventArgs.Empty);
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes a server save response back through the repository under the connection gate, in
        /// its own transaction unless tranName is given. The wait itself does not observe the
        /// token.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) { tranName = Guid.NewGuid().ToString(); }
            var ret = new ReturnedSaveFuncInfo();
            bool semaphoreHasBeenTaken = false;

            try
            {
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                                    .CacheRepository
                                    .NoteRepository
                                    .SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
                // Releases only when the wait completed, so an exception before acquiring cannot
                // over-release.
                if (semaphoreHasBeenTaken)
                {
                    _connectionPoolSemaphore.Release();
                }
            }
            return ret;
        }

        /// <summary>
        /// Saves the items one after another, each in its own transaction. An item error is
        /// collected and the loop continues. Cancellation stops the loop between items, and items
        /// already saved stay committed.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, bool sendToServer, CancellationToken token,
                                                          IEnumerable<NoteBusiness> lst)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (lst is null ||
                   lst.Any() == false)
                {
                    return ret;
                }

                foreach (var item in lst)
                {
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    ret.AddReturnedValue(await item.SaveAsync(system, sendToServer, token));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Reloads the note through GetAsync, sets its status and saves it, all inside one
        /// transaction and under the database gate held here. A missing note is recorded as an
        /// error, so the transaction is settled with HasError true.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(string contextGuid,
                                                                         EnSystem system, Guid guid,
                                                                         NoteStatus status,
                                                                         bool sendToServer = true,
                                                                         bool awaitOnSemaphore = true,
                                                                         short tryCount = 10,
                                                                         string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) { tranName = Guid.NewGuid().ToString(); }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A default token, which can never be cancelled; callers cannot cancel this
                // method.
                var token = new CancellationToken();
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(NoteBusiness)}/{nameof(ChangeStatusAsync)}", 60000, token);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                NoteBusiness noteBusiness = await GetAsync(contextGuid, guid, token, tranName);
                if (noteBusiness is null)
                {
                    ret.AddError(system, "Object is Null", "obj");
                    return ret;
                }

                noteBusiness.Status = status;
                ret.AddReturnedValue(await noteBusiness.SaveAsync(system, sendToServer, token, false, tryCount: tryCount, tranName: tranName));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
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
        /// <summary>
        /// Each item is reloaded by its Guid, so only the caller's Guid and the new status count,
        /// not other edits on the passed objects. A missing note adds an error and the loop
        /// continues. Example: three notes, one missing, gives two saves and one error, and the
        /// shared transaction is then settled with HasError true.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(string contextGuid,
                                                                         EnSystem system,
                                                                         List<NoteBusiness> lst,
                                                                         NoteStatus status,
                                                                         bool sendToServer = true,
                                                                         bool awaitOnSemaphore = true,
                                                                         short tryCount = 10,
                                                                         string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) { tranName = Guid.NewGuid().ToString(); }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var token = new CancellationToken();
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(NoteBusiness)}/{nameof(ChangeStatusAsync)}", 60000, token);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                foreach (var item in lst)
                {
                    var noteBusiness = await GetAsync(contextGuid, item.Guid, token, tranName);
                    if (noteBusiness is null)
                    {
                        ret.AddError(system, "Object is Null", "obj");
                        continue;
                    }

                    noteBusiness.Status = status;
                    // With tranName passed, SaveAsync does not settle the transaction itself, but
                    // its send step in finally still runs before this outer transaction is
                    // settled.
                    ret.AddReturnedValue(await noteBusiness.SaveAsync(system, sendToServer, token, false, tryCount: tryCount, tranName: tranName));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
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

        /// <summary>
        /// Counting is fully delegated to the repository, with no access filter.
        /// </summary>
        public static Task<int> CountNumbersInGroupAsync(string contextGuid, Guid groupGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository.CountNumbersInGroupAsync(groupGuid, token, tranName);
        }

        /// <summary>
        /// Instance wrapper that uses the contextGuid argument rather than this note's ContextGuid,
        /// fixes the system to Hesabdari, and defaults to 20 parallel sends.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxparalelTask = 20)
        { return await ResendNotSentsAsync(contextGuid, EnSystem.Hesabdari, token, tranName, maxparalelTask); }

        /// <summary>
        /// Does nothing for a HesabdariExe source. Otherwise it takes the resend gate, checks that
        /// the cache's buffer is online, loads the Guids of unsent notes and sends each note still
        /// unsent, with at most maxParalelTask sends in flight.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, EnSystem system, CancellationToken token = default, string tranName = "", short maxParalelTask = 10)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(nameof(ResendNotSentsAsync));
            if (ClsCache.GetCache(contextGuid).Source == ENSource.HesabdariExe)
            {
                return ret;
            }

            bool semaphoreHasBeenTaken = false;
            try
            {
                // If the token cancels during the wait, OperationCanceledException is recorded by
                // the catch below, and semaphoreHasBeenTaken stays false, so no release happens.
                await _resendToServerSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // An error is returned while the cache's BufferCancellationToken is null.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken is null)
                {
                    return ret.AddError("کش آنلاین نیست!!");
                }

                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                if (ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository is null)
                {
                    throw new NullReferenceException($"{nameof(ClsCache)}.GetCache(contextGuid).CacheRepository.NoteRepository is null");
                }

                // A null repository result becomes an empty list, which ends the method below with
                // an empty result.
                List<Guid> lstGuids = await ClsCache.GetCache(contextGuid).CacheRepository.NoteRepository.GetAllNotSentAsync(token, tranName) ?? [];
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                if (lstGuids is null || !lstGuids.Any())
                {
                    return ret;
                }
                System.Collections.Generic.List<Task<ReturnedSaveFuncInfo>> lstOfTask = [];
                int count = 0;
                decimal maxCount = lstGuids?.Count ?? 0;

                if (lstGuids is not null && lstGuids.Any())
                {
                    foreach (var item in lstGuids)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        count++;
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        // Reloads each note from the database, so the skip check below sees its
                        // current stored ServerStatus. A null load is skipped silently.
                        var unsentItem = await GetFromDatabaseAsync(contextGuid, item, token, tranName);
                        if (unsentItem is not null)
                        {
                            if (unsentItem.ServerStatus == ServerStatusForClient.Sent || unsentItem.ServerStatus == ServerStatusForClient.Delivered)
                            {
                                ret.AddInformation($"current status on database is delivered!\r\n" +
                                                   $"EntityType: NoteRepository \r\n" +
                                                   $"EntityGuid:{unsentItem?.Guid ?? Guid.Empty} \r\n" +
                                                   $"EntityTitle: {unsentItem?.Title}");
                                continue;
                            }
                            // Bounded parallelism: when the list reaches maxParalelTask, the first
                            // finished task is awaited, merged and removed. Example: with a limit
                            // of 10 and 25 notes, each add after the tenth waits for one send to
                            // finish, and the loop below drains what is left.
                            lstOfTask.Add(Task.Run(() => unsentItem.Send2ServerAsync(token, EnSystem.Hesabyar, Priority.Normal), token));
                            if (lstOfTask.Count >= maxParalelTask)
                            {
                                var task = await Task.WhenAny(lstOfTask);
                                ret.AddReturnedValue(await task);
                                lstOfTask.Remove(task);
                            }
                        }
                    }
                }
                // Drains the remaining sends in completion order, merging each result into ret.
                while (lstOfTask.Any())
                {
                    var task = await Task.WhenAny(lstOfTask);
                    ret.AddReturnedValue(await task);
                    lstOfTask.Remove(task);
                }
                ret.AddReturnedValue(await Task.WhenAll(lstOfTask));
                lstOfTask = null;
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    _resendToServerSemaphore.Release();
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns an empty result when the cache's buffer is disabled. Otherwise it maps the note
        /// to a WebNote save request, sends it in the background, waits for the server's save
        /// response and writes that response back with SetSaveResultAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                if (ClsCache.GetCache(ContextGuid).BufferEnable == false)
                {
                    return ret;
                }

                // Cancels the token of any earlier send on this instance before taking the
                // per-instance gate.
                _sendToken?.Cancel();
                _sendToken = new();
                CancellationToken semaphoreToken = _sendToken.Token;
                using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, $"{nameof(NoteBusiness)}/{nameof(Send2ServerAsync)}", 60000, token, semaphoreToken);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // A one-item list, because GenerateSaveRequest builds packets from a list of
                // WebNotes.
                List<WebNote> lstWebNote = new()
                {
                    await NoteMapper.Instance.MapAsync(ContextGuid, this, new WebNote(), "", token)
                };
                var paks = WebNote.GenerateSaveRequest(lstWebNote);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                using PacketParser.TransferLayer.Waiters.Accounting.Note.NoteWaiter waiter = new(
                    WebContextHolder.GetWebContextHolder(ContextGuid),
                    Guid, dis.Token);
                // The waiter, keyed on this note's Guid, exists before SendData starts on a
                // background task, and the method then awaits that waiter's save response.
                _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                var rets = await waiter.WaitForSaveResponse();
                ret.AddReturnedValue(rets);
                // The response is written back only when no error was collected and it carries a
                // value.
                if (ret.HasError == false)
                {
                    if (rets?.value is not null)
                    {
                        ret.AddReturnedValue(await this.SetSaveResultAsync(rets.value, token));
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion Save
        #region Generate
        /// <summary>
        /// Builds an unsaved note with a new Guid, current times, the current cashier, New change
        /// status, Mamoli priority and ShowForAll plus ShowForCashier visibility. Optional links
        /// are set only when given. The work is synchronous and wrapped in a completed Task.
        /// </summary>
        public static Task<NoteBusiness> GenerateNewAsync(string contextGuid, Guid? asGuid = null, PacketParser.Entities.Document? asType = null, Guid? tafsilGuid = null, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var ret = new NoteBusiness(contextGuid)
                {
                    ContextGuid = contextGuid,
                    Guid = Guid.NewGuid(),
                    DateM = DateTime.Now,
                    Modified = DateTime.Now,
                    CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                    ChangeStatus = PacketParser.Entities.EntityChangeSt.New,
                    Pirority = NotePirority.Mamoli,
                    DisplayState = NoteDisplayState.ShowForAll | NoteDisplayState.ShowForCashier,
                };
                // A null or Guid.Empty argument leaves the field unset; for example, tafsilGuid
                // null becomes Guid.Empty and is skipped.
                if ((tafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    ret.TafsilGuid = tafsilGuid.Value;
                }
                if ((asGuid ?? Guid.Empty) != Guid.Empty)
                {
                    ret.EntityGuid = asGuid.Value;
                }
                // Document.NotSet is treated like null, so EntityType stays null.
                if (asType != null && asType != PacketParser.Entities.Document.NotSet)
                {
                    ret.EntityType = asType.Value;
                }

                return Task.FromResult(ret);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

        }

        #endregion Generate

        #region Helper
        /// <summary>
        /// Filters only for EnSystem.Accounting. A note shown for all users is kept, and any other
        /// note is kept only if ShowForMySelf is set and it belongs to the current cashier.
        /// Example: a note without the ShowForAll bits, owned by another cashier, is dropped. A
        /// null input stays null.
        /// </summary>
        private static Task<IEnumerable<NoteBusiness>> ApplyAccessAsync(string contextGuid, EnSystem system, IEnumerable<NoteBusiness> items, CancellationToken token, string tranName = "")
        {
            try
            {
                if (system != EnSystem.Accounting)
                {
                    return Task.FromResult(items);
                }

                var self = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                items = items?.Where(q =>
                {
                    if (q.ShowForAllUsers == false)
                    {
                        return q.ShowForMySelf == true && q.CashierGuid == self;
                    }
                    return true;
                });
                // ToList runs the filter once here, against the cashier Guid read when this method
                // was called.
                items = items?.ToList();
                return Task.FromResult(items);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        #endregion Helper
    }

}
