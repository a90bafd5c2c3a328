/*
 * Holds one cashier's fields and defaults. It validates, saves and removes the cashier through the
 * repository of the context cache named by ContextGuid, either inside a transaction it opens
 * itself or inside one named by the caller. A class-wide single-slot semaphore serialises every
 * save, in every context. After a successful save, the transaction is finished first, then the
 * cache may be reset, then the owning user account is sent, either awaited or in the background.
 * Static members track the cashier logged in on each context, load cashiers, hash passwords and
 * bulk-save lists, including lists mapped from web rows.
 */
using EntityCache.Business.Core;
using EntityCache.Business.SideBar;
using EntityCache.Core;
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// A cashier (login of a user account) with its defaults: customer, banks, sandogh, depot,
    /// visitor and settings. The cashier logged in on each context is kept here by context guid.
    /// Cashiers reach the server inside their user account (WebUserAcc.CashierList), so a send
    /// goes through the owning UserAccBusiness.
    /// </summary>
    public class CashierBusiness : BaseBusiness<CashierBusiness>, ICashier, IDeliverableEntity
    {
        #region Static
        /// <summary>
        /// Current cashier guid of each context.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Guid> _currentCashiers = new ConcurrentDictionary<string, Guid>();
        /// <summary>
        /// One slot shared by all instances and all contexts, so two SaveAsync calls never overlap.
        /// SaveAsync hands its awaitOnSemaphore argument to the guard that takes it.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #endregion

        #region Property
        private string _name;
        private string _description;
        /// <summary>
        /// Default customer; it has no property and is reached only through SetCusGuid, GetCusGuid
        /// and GetCusGuidAsync.
        /// </summary>
        private Guid? _cusGuid;
        /// <summary>
        /// Backing field of Depot. DepotGuid can also be set on its own without touching this
        /// field.
        /// </summary>
        private DepotBusiness _depot;
        /// <summary>
        /// Assigned only by SetSideBarMenu and exposed read-only through SideBarMenu.
        /// </summary>
        private SideBarMenu _sideBarMenu;

        /// <summary>
        /// Every instance member locates its cache through ClsCache.GetCache(ContextGuid), so the
        /// context must be set before anything else is called.
        /// </summary>
        public CashierBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public override string ContextGuid { get; set; }
        /// <summary>
        /// Resolved on each access; if the context has no cache, reading AccDatabaseManager throws
        /// a NullReferenceException.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid)!.AccDatabaseManager;

        /// <summary>
        /// Also used as the salt in CalcHashedPassword, so a stored hash only matches one computed
        /// with this same Guid.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public Guid UserGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        /// <summary>
        /// Null is stored as an empty string and any other value passes through FixString;
        /// Description does the same.
        /// </summary>
        public string Name { get => _name; set => _name = value?.FixString() ?? ""; }
        public string UserName { get; set; }
        /// <summary>
        /// Compared with IsHashedSame against the output of CalcHashedPassword.
        /// </summary>
        public byte[] HashedPassword { get; set; }
        public string Description { get => _description; set => _description = value?.FixString() ?? ""; }
        public DateTime DateM { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        /// <summary>Marked in a list window (the user-group window marks the group's cashiers); not stored.</summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Xml.Serialization.XmlIgnore]
        public bool Selected { get; set; }
        public List<CashierTime> CashierTime { get; set; }
        public UserSettings Settings { get; set; } = new UserSettings();
        public Guid? SandoghGuid { get; set; }
        public Guid? DepotGuid { get; set; }
        /// <summary>
        /// Setting the depot also sets DepotGuid.
        /// </summary>
        public DepotBusiness Depot { get => _depot; set { _depot = value; DepotGuid = value?.Guid; } }
        public Guid? VisitorGuid { get; set; }
        public Guid? BankGuid1 { get; set; }
        public Guid? BankGuid2 { get; set; }
        public Guid? BankGuid3 { get; set; }
        public Guid? BankGuid4 { get; set; }
        public Guid? DefaultCusGroup { get; set; }
        public bool AllVisitorAccess { get; set; }
        public bool AllSandoghsAccess { get; set; }
        public bool AllDepotsAccess { get; set; }
        public bool AllBanksAccess { get; set; }
        /// <summary>
        /// Bit flags tested by IsAccounting, IsBaje and IsAndroid. A value holding both the
        /// Hesabdari and PointOfSale bits makes the first two true.
        /// </summary>
        public short LoginAccess { get; set; }
        public Guid? ReceptionSmsCustomerGuid { get; set; }
        public Guid? PardakhtSmsCustomerGuid { get; set; }
        public Guid FareMoeinGuid { get; set; }
        public Guid? FareTafsilGuid { get; set; }
        public SideBarMenu SideBarMenu => _sideBarMenu;

        /// <summary>
        /// Set to NotSent by SaveAsync when changesUserLevel is true, and by the web-row
        /// SaveRangeAsync.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        #region Instance
        /// <summary>
        /// Assigns as given, null included; SaveAsync instead keeps the current settings when it is
        /// passed null.
        /// </summary>
        public void SetSetting(UserSettings settings) => Settings = settings;
        /// <summary>
        /// Settings as stored in the database: JSON text.
        /// </summary>
        public void SetSetting(string settings) => Settings = string.IsNullOrEmpty(settings) ? new UserSettings() : settings.FromJson<UserSettings>();
        /// <summary>
        /// Reached only through SideBarMenu; nothing here stores or sends the menu.
        /// </summary>
        public void SetSideBarMenu(SideBarMenu menu) => _sideBarMenu = menu;
        /// <summary>
        /// Only changes memory; the value is persisted on the next SaveAsync.
        /// </summary>
        public void SetCusGuid(Guid? cusGuid) => _cusGuid = cusGuid;
        public Guid? GetCusGuid() => _cusGuid;
        /// <summary>
        /// Default customer of this cashier (the same for every system).
        /// </summary>
        public Task<Guid?> GetCusGuidAsync(EnSystem system = EnSystem.None, CancellationToken token = default) => Task.FromResult(_cusGuid);

        /// <summary>
        /// Only sets the property and completes at once; nothing is saved.
        /// </summary>
        public Task SetLoginAccessAsync(short loginAccess)
        {
            LoginAccess = loginAccess;
            return Task.CompletedTask;
        }

        /// <summary>
        /// The user account this cashier logs in as.
        /// </summary>
        public Task<UserAccBusiness> GetUserAsync(CancellationToken token = default, string tranName = "")
            => UserAccBusiness.GetAsync(ContextGuid, UserGuid, token, tranName);

        /// <summary>
        /// Blocking counterpart of GetUserAsync with the same lookup by UserGuid.
        /// </summary>
        public UserAccBusiness GetUser(CancellationToken token = default, string tranName = "")
            => UserAccBusiness.Get(ContextGuid, UserGuid, token, tranName);

        /// <summary>
        /// Access level of the user account of this cashier; null when the account is not found.
        /// </summary>
        public async Task<AccessLevel> GetUserAccessAsync(CancellationToken token = default, string tranName = "")
            => (await GetUserAsync(token, tranName).ConfigureAwait(false))?.UserAccess;

        /// <summary>Whether LoginAccess holds the program's bit (UserLevel): accounting, point of sale, android.</summary>
        public bool IsAccounting => (LoginAccess & (short)UserLevel.Hesabdari) != 0;
        /// <summary>
        /// Tests the PointOfSale bit; IsAndroid below tests the Advanced bit.
        /// </summary>
        public bool IsBaje => (LoginAccess & (short)UserLevel.PointOfSale) != 0;
        public bool IsAndroid => (LoginAccess & (short)UserLevel.Advanced) != 0;

        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system) => CheckValidationAsync(system, default, "");

        /// <summary>
        /// Collects every failure instead of stopping at the first. For example, Name "  " with
        /// UserName "" gives two errors and no repository lookup. A thrown exception is logged and
        /// folded into the result.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Trim makes a name made only of spaces count as missing.
                if (string.IsNullOrEmpty(Name?.Trim()))
                {
                    ret.AddError(system, "وارد کردن نام کاربر الزامی است");
                }
                // The repository check for duplicate user names runs only when a user name is
                // present.
                if (string.IsNullOrEmpty(UserName?.Trim()))
                {
                    ret.AddError(system, "وارد کردن نام کاربری الزامی است");
                }
                else if (!await ClsCache.GetCache(ContextGuid)!.CacheRepository.ICashier.CheckUserNameAsync(UserName, Guid, token, tranName))
                {
                    ret.AddError(system, "نام کاربری تکراری است");
                }
                // A cashier must be linked to a user account; the empty Guid means none was
                // chosen.
                if (UserGuid == Guid.Empty)
                {
                    ret.AddError(system, "گروه کاربری مشخص نشده است");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        // The journal filter's form of the save (frmRoznameFilter): the same save without a try count.
        public Task<ReturnedSaveFuncInfo> SaveAsync(bool sendToServer, UserSettings settings, short autoFixValidationCount, EnSystem system,
            Priority priority, bool awaitOnSemaphore, bool await4Send, string tranName, CancellationToken token)
            => SaveAsync(sendToServer, settings, autoFixValidationCount, system, priority, awaitOnSemaphore, await4Send, 10, tranName, token);

        /// <summary>
        /// Validates and saves this cashier; settings, when given, replace the current ones. An
        /// empty tranName opens and settles its own transaction. cleanCache drops the cached
        /// cashiers after the save. A send to the server goes with the owning user account.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(bool sendToServer = true, UserSettings settings = null, short autoFixValidationCount = 0,
            EnSystem system = EnSystem.None, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, bool await4Send = false,
            short tryCount = 10, string tranName = "", CancellationToken token = default, bool cleanCache = false, bool changesUserLevel = false)
        {
            // An empty tranName means this call owns the transaction, named by a fresh Guid so it
            // cannot collide with a caller's.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            // Stays false until the guard is passed, so an early failure never reaches
            // TransactionDestiny.
            var transactionHasBeenCreated = false;
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null settings argument keeps the current settings.
                if (settings != null)
                {
                    Settings = settings;
                }
                // With the cache buffer disabled, nothing is sent even when sendToServer is true.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid)!.BufferEnable;
                // The guard is scoped to the try block, so the semaphore is released before the
                // finally block finishes the transaction and starts the send.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(CashierBusiness)}/{nameof(SaveAsync)}", 60000, token);
                // The guard's token reports cancellation or a failed wait; nothing has been opened
                // yet, so returning here needs no cleanup.
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // A caller-owned transaction is assumed to be open already.
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)!.AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                // Set even for a caller-owned transaction; the finally block also checks autoTran,
                // so only a transaction begun here is finished here.
                transactionHasBeenCreated = true;
                // Validation runs inside the transaction. On error it returns early, and the
                // finally block finishes the transaction with HasError true.
                ret.AddReturnedValue(await CheckValidationAsync(system, token, tranName));
                if (ret.HasError)
                {
                    return ret;
                }
                // Marking NotSent makes the changed login level eligible to be sent again.
                if (changesUserLevel)
                {
                    // A changed login level is sent again, so the server sees it.
                    ServerStatus = ServerStatusForClient.NotSent;
                }
                // Stamped right before the repository save, after validation has passed.
                Modified = DateTime.Now;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)!.CacheRepository.ICashier.SaveAsync(this, tryCount, token, tranName));
            }
            catch (OperationCanceledException oce)
            {
                // Cancellation is recorded in the result without being logged.
                ret.AddReturnedValue(oce);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // ret.HasError decides between commit and rollback for a transaction this call
                    // began.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
                // The cache is dropped only after a successful save and after the transaction is
                // finished.
                if (!ret.HasError && cleanCache)
                {
                    ClsCache.GetCache(ContextGuid)!.CacheRepository.ICashier.ResetCache(token);
                }
                // Sending happens only when no error was recorded, so a rolled-back save is never
                // sent.
                if (!ret.HasError && sendToServer)
                {
                    if (await4Send)
                    {
                        // Awaited, so the send's outcome is merged into the returned result.
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }
                    else
                    {
                        // Fire-and-forget: the send's result is discarded and its failures never
                        // reach ret.
                        _ = Task.Run(() => Send2ServerAsync(token, system, priority), token);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Sends the owning user account, which carries its cashiers to the server.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The user account carries its cashiers, so the send goes through it rather than
                // sending this cashier alone.
                var user = await GetUserAsync(token);
                if (user == null)
                {
                    // A missing user account is an error result, not an exception.
                    return ret.AddError(system, "گروه کاربری این کاربر پیدا نشد");
                }
                ret.AddReturnedValue(await user.Send2ServerAsync(token, system, priority));
            }
            catch (OperationCanceledException oce)
            {
                ret.AddReturnedValue(oce);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Same transaction pattern as SaveAsync, but it takes no semaphore, runs no validation and
        /// sends nothing.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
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
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)!.AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)!.CacheRepository.ICashier.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                {
                    // Commits when the repository removal succeeded and rolls back otherwise.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// The cashier repository of this context, used as the delivery target.
        /// </summary>
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid)!.CacheRepository.ICashier;
        #endregion

        #region Static methods
        /// <summary>
        /// Returns a new, unsaved instance with a fresh Guid; nothing is loaded.
        /// </summary>
        public static Task<CashierBusiness> FactoryAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => Task.FromResult(new CashierBusiness(contextGuid));

        public static Task<CashierBusiness> GetAsync(string context, Guid cashierGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(context)!.CacheRepository.ICashier.GetAsync(cashierGuid, token, tranName);

        /// <summary>
        /// Looks up by user name rather than Guid; GetByInternalNumberAsync reuses this with the
        /// number as text.
        /// </summary>
        public static Task<CashierBusiness> GetAsync(string context, string userName, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(context)!.CacheRepository.ICashier.GetByUsernameAsync(userName, token, tranName);

        public static Task<IEnumerable<CashierBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid)!.CacheRepository.ICashier.GetAllAsync(status, token, tranName);

        /// <summary>
        /// Cashiers of one user account.
        /// </summary>
        public static Task<IEnumerable<CashierBusiness>> GetAllAsync(string contextGuid, Guid userGuid, bool? status = true, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid)!.CacheRepository.ICashier.GetAllAsync(userGuid, status, token, tranName);

        /// <summary>
        /// The cashier whose user name is the given internal (phone) number, or null.
        /// </summary>
        public static Task<CashierBusiness> GetByInternalNumberAsync(string contextGuid, int number, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid)!.CacheRepository.ICashier.GetByUsernameAsync(number.ToString(), token, tranName);

        /// <summary>
        /// The empty Guid means "no cashier", and it is what a null or unknown context yields.
        /// </summary>
        public static Guid GetCurrentCashierGuid(string context)
            => context != null && _currentCashiers.TryGetValue(context, out var guid) ? guid : Guid.Empty;

        /// <summary>
        /// The cashier logged in on this context, or null when none is.
        /// </summary>
        public static async Task<CashierBusiness> GetCurrentCashierAsync(string context, CancellationToken token = default, string tranName = "")
        {
            // Returns null without touching the repository when no cashier is logged in.
            var guid = GetCurrentCashierGuid(context);
            if (guid == Guid.Empty)
            {
                return null;
            }
            return await GetAsync(context, guid, token, tranName).ConfigureAwait(false);
        }

        /// <summary>
        /// Same as GetCurrentCashierAsync, for callers that cannot await.
        /// </summary>
        public static CashierBusiness GetCurrentCashierTask(string context)
        {
            var guid = GetCurrentCashierGuid(context);
            // Uses the repository's blocking Get with an empty tranName.
            return guid == Guid.Empty ? null : ClsCache.GetCache(context)!.CacheRepository.ICashier.Get(guid, default, "");
        }

        /// <summary>
        /// The empty Guid logs the context out by removing its entry; any other Guid replaces the
        /// current one. A null context makes the ConcurrentDictionary throw.
        /// </summary>
        public static Task SetCurrentCashierAsync(string context, Guid cashierGuid, CancellationToken token = default)
        {
            if (cashierGuid == Guid.Empty)
            {
                _currentCashiers.TryRemove(context, out _);
            }
            else
            {
                _currentCashiers[context] = cashierGuid;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The password hash stored for a cashier: salted with the cashier's guid.
        /// </summary>
        public static byte[] CalcHashedPassword(string password, Guid cashierGuid)
            => PacketParser.Utilities.CalcHashSafe(password, cashierGuid.ToByteArray());

        /// <summary>
        /// Either side null gives false; otherwise the bytes must match one by one and the lengths
        /// must be equal.
        /// </summary>
        public static bool IsHashedSame(byte[] hashed1, byte[] hashed2)
            => hashed1 != null && hashed2 != null && hashed1.SequenceEqual(hashed2);

        /// <summary>
        /// Saves the items one after another; the loop stops early if the token is cancelled.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CashierBusiness> list, bool sendToServer, EnSystem system, Priority priority = Priority.Normal, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            // Each item runs its own SaveAsync, which takes the semaphore and does not await its
            // send. A failed item records errors in the result without stopping the loop, and all
            // results are merged into one.
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in list ?? Enumerable.Empty<CashierBusiness>())
                {
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    // A non-empty tranName is shared by every item, so all of them join the
                    // caller's transaction.
                    ret.AddReturnedValue(await item.SaveAsync(sendToServer, null, 0, system, priority, true, false, tryCount, tranName, token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Saves the cashiers of a context after binding each one to it.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<CashierBusiness> list, CancellationToken token, EnSystem system, bool sendToServer, string tranName = "")
        {
            // The list is copied to a List so the context set on each item is the same object that
            // gets saved; null becomes empty.
            var items = (list ?? Enumerable.Empty<CashierBusiness>()).ToList();
            foreach (var item in items)
            {
                item.ContextGuid = contextGuid;
            }
            return SaveRangeAsync(items, sendToServer, system, Priority.Normal, 10, tranName, token);
        }

        /// <summary>
        /// Saves cashiers given as web rows (the version-5 user transfer builds them), keeping the links, access
        /// flags and fare account that the mapping of server rows leaves out; they are marked to be sent.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, IEnumerable<WebCashier> list, CancellationToken token, EnSystem system, bool sendToServer, string tranName = "")
        {
            // If mapping throws for any row, nothing is saved and only the exception is returned.
            var items = new List<CashierBusiness>();
            try
            {
                foreach (var source in list ?? Enumerable.Empty<WebCashier>())
                {
                    var item = await Mapping.BusinessMappers.Accounting.CashierMapper.Instance.MapAsync(contextGuid, source, null, tranName, token);
                    // A row the mapper cannot map is skipped without an error.
                    if (item == null) continue;
                    item.ServerStatus = ServerStatusForClient.NotSent;
                    item.BankGuid1 = source.BankGuid1; item.BankGuid2 = source.BankGuid2; item.BankGuid3 = source.BankGuid3; item.BankGuid4 = source.BankGuid4;
                    item.SandoghGuid = source.SandoghGuid; item.DepotGuid = source.DepotGuid; item.VisitorGuid = source.VisitorGuid;
                    // The default customer has no setter, so it goes through SetCusGuid.
                    item.SetCusGuid(source.CusGuid); item.DefaultCusGroup = source.DefaultCusGroup;
                    item.AllBanksAccess = source.AllBanksAccess; item.AllSandoghsAccess = source.AllSandoghsAccess;
                    item.AllDepotsAccess = source.AllDepotsAccess; item.AllVisitorAccess = source.AllVisitorAccess;
                    item.LoginAccess = source.LoginAccess; item.FareMoeinGuid = source.FareMoeinGuid; item.FareTafsilGuid = source.FareTafsilGuid;
                    items.Add(item);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo().AddReturnedValue(ex);
            }
            // Saving goes through the context overload, which rebinds each item to contextGuid.
            return await SaveRangeAsync(contextGuid, items, token, system, sendToServer, tranName);
        }
        #endregion
    }
}
