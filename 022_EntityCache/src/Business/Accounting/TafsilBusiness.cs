/*
 * Keeps a detail ledger account on the client: it reads the account through the cache repository
 * of a context, validates and saves it inside a database transaction, changes its stored balances
 * by signed amounts, and syncs it with the server. ContextGuid picks the ClsCache entry that
 * supplies the repository, the database manager and the send queue, so it must be set before any
 * instance method runs. SaveAsync runs CheckValidationAsync under a shared semaphore. That check
 * uses GetByTypeAndCodeAsync, IsCodeTafsilInRangeAsync and NextCodeInGroupAsync to test the code
 * or replace it. Once the transaction is closed, SaveAsync may call Send2ServerAsync, which maps
 * the account to a web packet, waits for the server's reply and stores it through
 * SetSaveResultAsync. ResendNotSentsAsync later sends again every stored account the repository
 * reports as not sent, and the save and sync methods catch exceptions and add them to the
 * ReturnedSaveFuncInfo they return.
 */
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Detail account (tafsil), the lowest ledger level: a customer, bank, cash desk, person or any
    /// other party that documents are posted against. It belongs to a tafsil group whose code range
    /// (CodeMin..CodeMax) its code must lie in, and it is kept in step with the server like the
    /// other ledger levels (Kol, Moein).
    /// </summary>
    public class TafsilBusiness : Core.BaseBusiness<TafsilBusiness>, ITafsil, ISyncFromClient2Server<TafsilBusiness>
    {
        /// <summary>
        /// Shared by every instance and context: one validate-and-save at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance, so different accounts can be sent at the same time.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static, so one resend pass runs at a time across every context. ResendNotSentsAsync
        /// releases it in its finally block, and only if the wait succeeded.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Belongs to the send currently pending on this instance. Send2ServerAsync cancels it and
        /// replaces it with a new source at the start of each call, so only the latest send of an
        /// instance keeps going.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// A new account gets a fresh Guid. Validation rejects Guid.Empty, and the Get methods
        /// return null for it without asking the repository.
        /// </summary>
        private Guid _guid = Guid.NewGuid();
        private string _name = "";
        private string _description = "";
        /// <summary>
        /// Starts at the current time. The DateM setter also falls back to the current time for
        /// out-of-range values.
        /// </summary>
        private DateTime _dateM = DateTime.Now;

        /// <summary>
        /// Sets the context that every instance method uses to find its cache, repository and
        /// database manager.
        /// </summary>
        public TafsilBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// For the row classes of the stores, which set the context after reading.
        /// </summary>
        protected TafsilBusiness()
        {
        }

        #region Properties

        public override string ContextGuid { get; set; }

        /// <summary>
        /// Looked up from the cache on every access, so it follows any later change to ContextGuid.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        public Guid Guid
        {
            get => _guid;
            set => _guid = value;
        }

        /// <summary>
        /// SaveAsync compares this value with the stored row. Unless forceUpdate is set, a stored
        /// row with a later Modified value wins and this instance is not written.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public string Name
        {
            get => _name;
            // Trimmed and passed through FixString; null stays null.
            set => _name = value != null ? PacketParser.Text.FixString(value.Trim()) : null;
        }

        public long Code { get; set; }
        /// <summary>
        /// Defaults to active. For a System account, setting this to false makes
        /// CheckValidationAsync fail, so such an account cannot be turned off.
        /// </summary>
        public bool Status { get; set; } = true;

        public string Description
        {
            get => _description;
            set => _description = value != null ? PacketParser.Text.FixString(value.Trim()) : null;
        }

        /// <summary>
        /// Accounts the program itself created (default cash desk, bank...); they cannot be removed.
        /// </summary>
        public bool System { get; set; }
        /// <summary>
        /// Must be set before saving, because validation rejects Guid.Empty. It also selects the
        /// code range and the next-code sequence.
        /// </summary>
        public Guid TafsilGroupGuid { get; set; }
        /// <summary>
        /// Together with Code, this is the key that duplicate-code checks look up. The same code
        /// may belong to accounts of different types.
        /// </summary>
        public HesabType HType { get; set; }

        public DateTime DateM
        {
            get => _dateM;
            // Dates more than 100 years away in either direction become now.
            set => _dateM = value < DateTime.Now.AddYears(100) && value > DateTime.Now.AddYears(-100) ? value : DateTime.Now;
        }

        /// <summary>
        /// Balance of the account (debit minus credit of its posted document lines).
        /// </summary>
        public decimal Account { get; set; }
        public List<byte> GardeshHesab { get; set; }
        public bool IsSpecial { get; set; }
        /// <summary>
        /// Sum of the unpaid instalments (aghsat) of this account.
        /// </summary>
        public decimal SumAghsat { get; set; }
        /// <summary>
        /// JSON of the settings particular to the kind of account (bank, cash desk...).
        /// </summary>
        public string SerializedData { get; set; }
        public int Version { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// For example, Code 1001 and Name "Cash" give "1001 - Cash".
        /// </summary>
        public string CodeAndName => $"{Code} - {Name}";
        public bool IsChecked { get; set; }

        public override string ToString() => Name;

        #endregion

        #region Read

        /// <summary>
        /// Used by the base class. The private static Repository below uses the same cache path for
        /// the static methods.
        /// </summary>
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.ITafsil;

        private static ITafsilRepository Repository(string contextGuid) => ClsCache.GetCache(contextGuid).CacheRepository.ITafsil;

        /// <summary>
        /// Whether the current user may see this account's turnover: for a customer, a bank or a cash box the right
        /// of that kind (Customer_SeeGardesh, Bank_SeeGardesh, Sandogh_SeeGardesh), for any other account yes; no
        /// current user, no.
        /// </summary>
        public async Task<bool> CanShowTurnoverAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            // With no current cashier, or a cashier without a user or access rights, the method
            // answers false before HType is checked.
            var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, tranName);
            var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
            if (user?.UserAccess == null)
                return false;
            // Only three account types are gated by a right. Every other HType, including those of
            // persons or other parties, is visible to any user who has access rights.
            return HType switch
            {
                HesabType.Customers => user.UserAccess.Customers.Customer_SeeGardesh,
                HesabType.Bank => user.UserAccess.Bank.Bank_SeeGardesh,
                HesabType.Sandogh => user.UserAccess.Sandogh.Sandogh_SeeGardesh,
                _ => true
            };
        }

        public static Task<TafsilBusiness> GetAsync(string contextGuid, EnSystem system, Guid tafsilGuid, string tranName = "",
            CancellationToken token = default, [CallerMemberName] string className = "", [CallerFilePath] string method = "",
            [CallerLineNumber] int callerLine = 0)
        {
            // Guid.Empty is answered with null straight away, without a repository call. The other
            // Guid-based overloads all pass through here or through Get.
            if (tafsilGuid == Guid.Empty)
                return Task.FromResult<TafsilBusiness>(null);
            return Repository(contextGuid).GetAsync(tafsilGuid, token, tranName);
        }

        /// <summary>
        /// This overload and the next differ only in parameter order. Both forward to the main
        /// overload with the caller attributes left at their defaults.
        /// </summary>
        public static Task<TafsilBusiness> GetAsync(string contextGuid, EnSystem system, Guid tafsilGuid, CancellationToken token)
            => GetAsync(contextGuid, system, tafsilGuid, "", token);

        public static Task<TafsilBusiness> GetAsync(string contextGuid, EnSystem system, Guid tafsilGuid, CancellationToken token, string tranName)
            => GetAsync(contextGuid, system, tafsilGuid, tranName, token);

        /// <summary>
        /// Uses EnSystem.None for callers that have no system to pass.
        /// </summary>
        public static Task<TafsilBusiness> GetAsync(string contextGuid, Guid tafsilGuid, CancellationToken token = default, string tranName = "")
            => GetAsync(contextGuid, EnSystem.None, tafsilGuid, tranName, token);

        /// <summary>
        /// Looks the account up by its code; use GetByTypeAndCodeAsync where one code can stand
        /// under several account types.
        /// </summary>
        public static Task<TafsilBusiness> GetAsync(string contextGuid, EnSystem system, long code, string tranName = "",
            CancellationToken token = default, [CallerMemberName] string className = "", [CallerFilePath] string method = "",
            [CallerLineNumber] int callerLine = 0)
            => Repository(contextGuid).GetAsync(code, token, tranName);

        /// <summary>
        /// Synchronous counterpart of GetAsync. It applies the same rule that Guid.Empty gives
        /// null.
        /// </summary>
        public static TafsilBusiness Get(string contextGuid, Guid tafsilGuid, CancellationToken token = default, string tranName = "")
        {
            if (tafsilGuid == Guid.Empty) return null;
            return Repository(contextGuid).Get(tafsilGuid, token, tranName);
        }

        public static Task<TafsilBusiness> LoadAsync(string contextGuid, Guid tafsilGuid, CancellationToken token = default)
            => GetAsync(contextGuid, EnSystem.None, tafsilGuid, "", token);

        /// <summary>
        /// Null, 0 and negative codes all give null without a lookup. For example,
        /// LoadByCodeAsync(ctx, 0) returns null, while 1001 is looked up by code alone, across all
        /// account types.
        /// </summary>
        public static Task<TafsilBusiness> LoadByCodeAsync(string contextGuid, long? code, CancellationToken token = default)
            => (code ?? 0) <= 0 ? Task.FromResult<TafsilBusiness>(null) : GetAsync(contextGuid, EnSystem.None, code.Value, "", token);

        /// <summary>
        /// The next free code of the tafsil group, 0 when none could be worked out.
        /// </summary>
        public static async Task<long> GetNextCodeOfGroupAsync(string contextGuid, Guid tafsilGroupGuid, CancellationToken token = default)
        {
            // Any error, cancellation included, becomes 0, because NextCodeInGroupAsync catches
            // cancellation into its result. Callers must treat 0 as "no code".
            var next = await NextCodeInGroupAsync(contextGuid, EnSystem.None, tafsilGroupGuid, token);
            return next.HasError ? 0 : next.value;
        }

        /// <summary>
        /// Reads the stored row, passing by the cache.
        /// </summary>
        public static Task<TafsilBusiness> GetFromDatabaseAsync(string contextGuid, EnSystem system, Guid tafsilGuid, string tranName = "", CancellationToken token = default)
        {
            // The same Guid.Empty rule as GetAsync. Save and resend use this path so they see the
            // stored row and not a cached copy.
            if (tafsilGuid == Guid.Empty) return Task.FromResult<TafsilBusiness>(null);
            return Repository(contextGuid).GetFromDatabaseAsync(tafsilGuid, token, tranName);
        }

        /// <summary>
        /// A null filter is replaced with an empty TafsilFilter, so the repository never receives
        /// null.
        /// </summary>
        public static Task<IEnumerable<TafsilBusiness>> GetAllAsync(string contextGuid, EnSystem system, TafsilFilter filter,
            CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetAllAsync(system, filter ?? new TafsilFilter(), token, tranName);

        public static Task<TafsilBusiness> GetByTypeAndCodeAsync(string contextGuid, EnSystem system, HesabType hesabType, long code,
            string tranName = "", CancellationToken token = default)
            => Repository(contextGuid).GetByTypeAndCodeAsync(hesabType, code, token, tranName);

        /// <summary>
        /// Returns those of the given Guids that stand as accounts.
        /// </summary>
        public static Task<List<Guid>> CheckExistAsync(string contextGuid, List<Guid> guids, CancellationToken token = default, string tranName = "")
        {
            // A null or empty list returns an empty list without a repository call.
            if (guids == null || guids.Count == 0)
                return Task.FromResult(new List<Guid>());
            return Repository(contextGuid).CheckExistAsync(guids, token, tranName);
        }

        /// <summary>
        /// True when the code lies within the code range (CodeMin..CodeMax, bounds included) of the
        /// tafsil group. A group that cannot be found or has no range (CodeMax 0) accepts any
        /// positive code.
        /// </summary>
        public static async Task<bool> IsCodeTafsilInRangeAsync(string contextGuid, long code, Guid tafsilGroupGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // Zero and negative codes are never in range, even for a group with no range.
                if (code <= 0)
                    return false;
                var group = await TafsilGroupBusiness.GetAsync(contextGuid, tafsilGroupGuid, token, tranName);
                // For example, a group with CodeMin 1000 and CodeMax 0 accepts 5 or 999999, and so
                // does a Guid that matches no group.
                if (group == null || group.CodeMax <= 0)
                    return true;
                // Both bounds count. With 1000..1999, the codes 1000 and 1999 pass, and 999 and
                // 2000 fail.
                return code >= group.CodeMin && code <= group.CodeMax;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The error is logged and thrown again. Unlike most methods here, this one does
                // not turn errors into a result, so callers see the exception.
                throw;
            }
        }

        /// <summary>
        /// The next free code in the group: the biggest code used so far plus one, or the group's
        /// first code when it holds no account yet.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<long>> NextCodeInGroupAsync(string contextGuid, EnSystem system, Guid tafsilGroupGuid,
            CancellationToken token = default, string tranName = "", EnSuggestionType suggestionType = EnSuggestionType.NextBiggest)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<long>();
            try
            {
                // If the repository returns null, the empty result is kept and the group's
                // starting code is used instead.
                ret = await Repository(contextGuid).NextCodeInGroupAsync(tafsilGroupGuid, suggestionType, token, tranName) ?? ret;
                // A repository error or a positive suggestion is returned as it is. Only a value
                // of 0 or less goes on to the fallback.
                if (ret.HasError || ret.value > 0)
                    return ret;
                var group = await TafsilGroupBusiness.GetAsync(contextGuid, tafsilGroupGuid, token, tranName);
                // The fallback is the group's CodeMin, but never below 1. A missing group or
                // CodeMin 0 gives 1, and CodeMin 2001 gives 2001.
                ret.value = Math.Max(group?.CodeMin ?? 1, 1);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported as an error in the result, not thrown, so
                // GetNextCodeOfGroupAsync sees HasError and returns 0.
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// The tafsil group this account belongs to.
        /// </summary>
        public Task<TafsilGroupBusiness> GetTafsilGroupAsync(EnSystem system = default, CancellationToken token = default, string tranName = "")
            => TafsilGroupBusiness.GetAsync(ContextGuid, TafsilGroupGuid, token, tranName);

        #endregion

        #region Balance

        /// <summary>
        /// Adds accountChange (a signed delta, not a new value) to the stored instalment sum.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> UpdateSumAghsatAsync(string contextGuid, Guid tafsilGuid, decimal accountChange, short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            // An empty Guid or a zero change is treated as success without touching storage. The
            // retries with tryCount happen in the repository.
            if (tafsilGuid == Guid.Empty || accountChange == 0)
                return Task.FromResult(new ReturnedSaveFuncInfo());
            return Repository(contextGuid).UpdateSumAghsatAsync(tafsilGuid, accountChange, tryCount, token, tranName);
        }

        /// <summary>
        /// Adds accountChange (a signed delta) to the stored balance.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> UpdateAccountAsync(string contextGuid, Guid tafsilGuid, decimal accountChange, short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            // The same rule as UpdateSumAghsatAsync. For example, a stored balance of 500 with
            // accountChange -200 becomes 300.
            if (tafsilGuid == Guid.Empty || accountChange == 0)
                return Task.FromResult(new ReturnedSaveFuncInfo());
            return Repository(contextGuid).UpdateAccountAsync(tafsilGuid, accountChange, tryCount, token, tranName);
        }

        public static Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(string contextGuid, Guid tafsilGuid, ServerStatusForClient status,
            CancellationToken token = default, string tranName = "")
        {
            // Only Guid.Empty is skipped. Any status, including the current one, is passed on to
            // the repository.
            if (tafsilGuid == Guid.Empty)
                return Task.FromResult(new ReturnedSaveFuncInfo());
            return Repository(contextGuid).UpdateServerStatusAsync(tafsilGuid, status, token, tranName);
        }

        #endregion

        #region Save

        /// <summary>
        /// Validates and stores the account. An empty tranName makes this call own its transaction;
        /// otherwise it joins the caller's. Without forceUpdate a stored copy that is newer than
        /// this one is kept. The account is sent to the server afterwards when send2CssServer is set
        /// and the cache buffer is on.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool forceUpdate = false, CancellationToken token = default,
            bool updateAccount = false, bool lockSemaphore = true, short autoFixValidationErrorsCount = 0, bool send2CssServer = true,
            short tryCount = 10, string tranName = "", bool updateFullDocument = false, Priority priority = Priority.Normal,
            bool await4Send = false)
        {
            // With no tranName, this call creates and names its own transaction, and ends it in
            // finally. With a tranName, the caller's transaction is used and left open.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Sending is dropped when the buffer is off or when the account came from the web
                // service, so an account received that way is not sent straight back.
                send2CssServer = send2CssServer && ClsCache.GetCache(ContextGuid).BufferEnable && system != EnSystem.WebService;
                // The static semaphore makes validation and saving one at a time across every
                // instance, so two accounts cannot both pass the duplicate-code check with the
                // same code. Passing lockSemaphore false skips the lock.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, lockSemaphore, "TafsilBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // The transaction is begun only when this call owns it. Its result is added to
                    // ret, so a failed begin shows up as an error.
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // This is set even when the begin reported an error, so finally still calls
                    // TransactionDestiny for a transaction this call started.
                    transactionHasBeenCreated = true;
                    if (ret.HasError)
                        return ret;

                    // The stored copy is read inside this call's transaction. A newer stored row
                    // gives an information message and not an error, so nothing is written.
                    if (!forceUpdate)
                    {
                        var stored = await GetFromDatabaseAsync(ContextGuid, system, Guid, tranName, token);
                        if (stored != null && stored.Modified > Modified)
                            return ret.AddInformation($"حساب تفصیلی {Name} نسخه جدیدتری دارد و ذخیره نشد");
                    }

                    // The code is checked here, and autoFixValidationErrorsCount may change Code
                    // before the write below.
                    ret.AddReturnedValue(await CheckValidationAsync(system, true, tranName, autoFixValidationErrorsCount, token));
                    if (ret.HasError)
                        return ret;
                    // Marking the account as not sent before the write stores that status. The
                    // account stays pending until a server response is recorded, or a resend picks
                    // it up.
                    if (send2CssServer)
                        ServerStatus = ServerStatusForClient.NotSent;
                    ret.AddReturnedValue(await Repository(ContextGuid).SaveAsync(this, updateAccount, tryCount, token, tranName));
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Ends only a transaction this call created, passing whether errors were
                // collected. A joined transaction is left for the caller.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                // The send runs after the transaction is finished and outside the database
                // semaphore, so a slow server does not hold up other saves. With await4Send false,
                // the send result is not reported in ret.
                if (!ret.HasError && send2CssServer)
                {
                    if (await4Send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        _ = Task.Run(() => Send2ServerAsync(token, system, priority));
                }
            }
            return ret;
        }

        /// <summary>
        /// Saves the accounts one by one (each validated, fixed up to autoFixValidationErrorsCount
        /// times) in one transaction, reporting progress after each. A run that takes longer than
        /// timeoutSecond seconds is cancelled.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, EnSystem system, bool forceUpdate,
            IEnumerable<TafsilBusiness> list, bool updateAccount = false, short autoFixValidationErrorsCount = 0,
            CancellationToken cancellationToken = default, int timeoutSecond = 20,
            Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            // Null entries are dropped. A null or empty list returns an empty result without
            // opening a transaction.
            var items = list?.Where(q => q != null).ToList();
            if (items == null || items.Count == 0)
                return ret;
            // The timeout grows with the number of accounts: timeoutSecond times the count, with
            // each factor at least 1. For example, 20 seconds and 5 accounts allow 100 seconds in
            // total. A timeoutSecond of 0 counts as 1 second per account.
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(Math.Max(timeoutSecond, 1) * Math.Max(items.Count, 1)));
            // The caller's token and the timeout are linked, so either one stops the loop and the
            // nested saves.
            using var linked = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeout.Token);
            var token = linked.Token;
            try
            {
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                if (ret.HasError)
                    return ret;
                var index = 0;
                // The first failing account stops the run. finally then ends the shared
                // transaction with the error flag, so the earlier accounts in this batch share
                // that outcome.
                foreach (var item in items)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    index++;
                    // Each account is given the batch's context, so items built for another
                    // context are saved here.
                    item.ContextGuid = contextGuid;
                    // Passing the shared tranName makes each SaveAsync join this transaction.
                    // send2CssServer is false, so no account is sent to the server from here, and
                    // each one takes the database semaphore in turn.
                    ret.AddReturnedValue(await item.SaveAsync(system, forceUpdate, token, updateAccount, true,
                        autoFixValidationErrorsCount, false, 10, tranName));
                    // Progress is reported after each item, even a failed one, before the error
                    // check.
                    percentCompleted?.Invoke(new PercenteCompletedEventArgs(items.Count, index, item.Name, token));
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first: no name, no group, a deactivated
        /// system account and, with checkCode (the save and the data check; a bank's or cash box's
        /// check before it saves its account leaves the code to that save), a code outside the
        /// group's range or one another account of the same type already holds. With
        /// autoFixValidationErrorsCount above zero a missing or taken code is replaced by the next
        /// free code of the group.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool checkCode, string tranName = "",
            short autoFixValidationErrorsCount = 0, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Each check below adds an error and does not stop. For example, an account with
                // no name and no group gets both messages.
                if (Guid == Guid.Empty)
                    ret.AddError("شناسه حساب تفصیلی خالی است");
                if (string.IsNullOrWhiteSpace(Name))
                    ret.AddError("نام حساب تفصیلی را وارد نمایید");
                if (TafsilGroupGuid == Guid.Empty)
                    ret.AddError("گروه حساب تفصیلی مشخص نشده است");
                // Only an inactive System account fails. A System account that stays active passes
                // this check.
                if (!Status && System)
                    ret.AddError($"حساب تفصیلی {Name} سیستمی است و امکان حذف آن وجود ندارد");
                // The code is checked only when the basic fields are valid and checkCode is set. A
                // missing group would make range and next-code lookups meaningless.
                if (ret.HasError || !checkCode)
                    return ret;

                // A round checks the current Code. Each failed round may replace the code and
                // check again, up to autoFixValidationErrorsCount replacements. With a count of 0,
                // the first code error is reported at once.
                for (var tryFix = 0; ; tryFix++)
                {
                    var codeError = "";
                    if (Code <= 0)
                        codeError = "کد حساب تفصیلی را وارد نمایید";
                    else
                    {
                        var same = await GetByTypeAndCodeAsync(ContextGuid, system, HType, Code, tranName, token);
                        // Matching the account's own Guid is not a duplicate, so re-saving an
                        // existing account keeps its code.
                        if (same != null && same.Guid != Guid)
                            codeError = $"کد {Code} قبلا برای حساب {same.Name} ثبت شده است";
                        else if (!await IsCodeTafsilInRangeAsync(ContextGuid, Code, TafsilGroupGuid, token, tranName))
                            codeError = $"کد {Code} در محدوده کدهای گروه حساب تفصیلی نیست";
                    }
                    if (codeError == "")
                        break;
                    // For example, with a count of 2, rounds 0 and 1 may replace the code, and an
                    // error in round 2 is reported.
                    if (tryFix >= autoFixValidationErrorsCount)
                    {
                        ret.AddError(codeError);
                        break;
                    }
                    var next = await NextCodeInGroupAsync(ContextGuid, system, TafsilGroupGuid, token, tranName);
                    // The loop stops if the next code cannot be worked out, or if it equals the
                    // code that just failed. Without this, the same failing code would be tried
                    // again.
                    if (next.HasError || next.value <= 0 || next.value == Code)
                    {
                        ret.AddReturnedValue(next);
                        ret.AddError(codeError);
                        break;
                    }
                    // For example, Code 0 in a group whose biggest used code is 1050 becomes 1051,
                    // and the next round checks 1051 for duplicates and range.
                    Code = next.value;
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #endregion

        #region Sync

        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            // The same transaction ownership rule as SaveAsync: an empty tranName opens and ends a
            // transaction here.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Stores the server's answer for this account, such as delivery status and
                // messages, through the repository.
                ret.AddReturnedValue(await Repository(ContextGuid).SetSaveResult(item, token, tryCount, tranName));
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
                // This depends only on autoTran, so an own transaction is always passed to
                // TransactionDestiny, whether or not its begin succeeded.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor("Send2ServerAsync");
            try
            {
                // With the buffer off, this returns an empty, successful result and nothing is
                // sent.
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                    return ret;
                // A new send cancels the previous, still pending send of this instance.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                // Waits on both the caller's token and this send's own token, so a newer send on
                // the same instance can stop this one while it waits or runs.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "TafsilBusiness/Send2ServerAsync", 60000, token, _sendToken.Token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // Only this account is mapped to the web shape and turned into save-request
                    // packets.
                    var lst = new List<WebTafsil> { await TafsilMapper.Instance.MapAsync(ContextGuid, this, new WebTafsil(), "", token) };
                    var paks = WebTafsil.GenerateSaveRequest(lst);
                    // The waiter is created before the packets are queued, so a reply that arrives
                    // quickly already has a listener.
                    using (var waiter = new TafsilWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000))
                    {
                        // Sending runs in the background. This method waits only on the waiter for
                        // the server's save response.
                        _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                        var response = await waiter.WaitForSaveResponse("TafsilBusinessWaiter");
                        ret.AddReturnedValue(response);
                        // The response is stored only when it came back without error and has a
                        // value. Otherwise the stored status stays not sent, and a later resend
                        // picks it up.
                        if (!ret.HasError && response?.value != null)
                            ret.AddReturnedValue(await SetSaveResultAsync(response.value, token));
                    }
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
            return ret;
        }

        /// <summary>
        /// Explicit interface entry point that forwards to the static ResendNotSentsAsync.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ISyncFromClient2Server<TafsilBusiness>.ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask)
            => ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);

        /// <summary>
        /// Sends again every account not yet delivered to the server, at most maxParalelTask at a
        /// time; one resend pass runs at a time for all contexts.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxParalelTask = 5)
        {
            using var monitor = new JaegerMonitor("ResendNotSentsAsync");
            var ret = new ReturnedSaveFuncInfo();
            var lockTaken = false;
            // The progress holder is read before the lock, and it may be null. Each update below
            // is skipped when it is missing.
            var sendData2Server = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Tafsil;
            try
            {
                // Waiting here can throw on cancellation before lockTaken is set, so finally does
                // not release a semaphore it never took.
                await _resendToServerSemaphore.WaitAsync(token);
                lockTaken = true;
                if (sendData2Server != null)
                {
                    sendData2Server.ShortMessage = "در حال ارسال حساب های تفصیلی";
                    sendData2Server.Status = SyncStatus.Sending;
                    sendData2Server.FinalStatus = ret;
                }
                // A missing cache or buffer token ends the pass with an error before anything is
                // read. finally still marks the progress as failed.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    return ret.AddError("کش آنلاین نیست!!!!");
                var guids = await Repository(contextGuid).GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                if (sendData2Server != null)
                    sendData2Server.TotalCount = guids.Count;
                // Nothing pending is reported as information and not as an error, so the progress
                // ends as a success.
                if (guids.Count == 0)
                    return ret.AddInformation("حساب های تفصیلی سینک هستند");
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var count = 0;
                foreach (var guid in guids)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    count++;
                    // Each account is read again from storage. One that has vanished or is already
                    // delivered is counted for progress but not sent.
                    var bus = await GetFromDatabaseAsync(contextGuid, EnSystem.None, guid, tranName, token);
                    if (sendData2Server != null)
                    {
                        sendData2Server.ShortMessage = "حساب تفصیلی جاری:" + bus?.Name;
                        sendData2Server.Count = count;
                    }
                    if (bus == null || bus.ServerStatus == ServerStatusForClient.Delivered || bus.ServerStatus == ServerStatusForClient.DeliveredSuccessfully)
                        continue;
                    // Each send runs as EnSystem.Server on the freshly read instance, so it does
                    // not wait on the send semaphore of an instance held elsewhere.
                    tasks.Add(Task.Run(() => bus.Send2ServerAsync(token, EnSystem.Server), token));
                    // This keeps at most maxParalelTask sends running. With 5 and 12 accounts,
                    // each add past the fifth first waits for one send to finish and records its
                    // result. A maxParalelTask of 0 or less makes the sends run one at a time.
                    if (tasks.Count >= maxParalelTask)
                    {
                        var done = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await done);
                        tasks.Remove(done);
                    }
                }
                // The sends still running are awaited together, and their results are added to the
                // pass result.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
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
                // The lock is released before the final progress is written, so the next pass can
                // start as soon as this one finishes.
                if (lockTaken)
                    _resendToServerSemaphore.Release();
                if (sendData2Server != null)
                {
                    // The final progress reflects every error collected in the pass, from any
                    // send.
                    sendData2Server.ShortMessage = ret.HasError ? "با شکست مواجه شد" : "با موفقیت انجام شد.";
                    sendData2Server.Status = ret.HasError ? SyncStatus.Error : SyncStatus.Success;
                }
            }
            return ret;
        }

        #endregion
    }
}
