/*
 * Handles the Moein ledger accounts of one context. Reads go to the context's cached IMoein
 * repository. Saves validate first, which can replace a bad code with the next free code in the
 * Kol's range, then store inside a transaction named by tranName, which is created here and closed
 * through ClsCache.TransactionDestiny when the caller passes none. After a successful save an
 * account can be mapped to WebMoein, sent through SendData, and the server's reply recorded with
 * SetSaveResultAsync. A static semaphore serializes the saves of all instances, another serializes
 * resend runs, and each instance has its own lock and token for sending.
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
using PacketParser.Settings.Accounting;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Moein (subsidiary ledger) account: the level between Kol and the detail accounts. Its code
    /// starts with its Kol's code and is MoeinLen digits long (Kol 1101 with MoeinLen 7 gives the
    /// range 1101000..1101999); the tafsil groups posted under it are its relations.
    /// </summary>
    public class MoeinBusiness : Core.BaseBusiness<MoeinBusiness>, IMoein, ISyncFromClient2Server<MoeinBusiness>
    {
        /// <summary>
        /// Static, so one SaveAsync or WebMoein SaveRangeAsync at a time holds it across every
        /// instance and context; DeleteRangeAsync and SetSaveResultAsync do not take it.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static, so only one ResendNotSentsAsync run proceeds at a time in the process, whatever
        /// the context.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance: two sends of the same object queue here, while different accounts can send
        /// in parallel, as ResendNotSentsAsync does.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call after the previous one is cancelled, so a newer
        /// send of this object tells an older one to stop.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// The backing fields start as empty strings, but the setters store null when given null,
        /// so readers of Name and Description must handle both.
        /// </summary>
        private string _name = "";
        private string _description = "";
        private DateTime _dateM = DateTime.Now;

        public MoeinBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// For the row classes of the stores, which set the context after reading.
        /// </summary>
        protected MoeinBusiness()
        {
        }

        #region Properties

        public override string ContextGuid { get; set; }
        /// <summary>
        /// Looked up through ContextGuid on every access, so ContextGuid must be set before this or
        /// any instance call that reaches the cache.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        /// <summary>
        /// A new object gets a fresh Guid; CheckValidationAsync still rejects Guid.Empty in case
        /// one is assigned later.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; } = DateTime.Now;
        public string Name
        {
            get => _name;
            // Trimmed before FixString; a null value stays null and is not turned into an empty
            // string.
            set => _name = value != null ? PacketParser.Text.FixString(value.Trim()) : null;
        }
        public Guid KolGuid { get; set; }
        public long Code { get; set; }
        public string Description
        {
            get => _description;
            set => _description = value != null ? PacketParser.Text.FixString(value.Trim()) : null;
        }
        public ENMahiat Mahiat { get; set; }
        /// <summary>
        /// Accounts the program itself created; they cannot be removed.
        /// </summary>
        public bool System { get; set; }
        /// <summary>
        /// Document lines of this account carry a follow-up number.
        /// </summary>
        public bool Peygiri { get; set; }
        /// <summary>
        /// Document lines of this account carry a quantity.
        /// </summary>
        public bool Tedadi { get; set; }
        public decimal Account { get; set; }
        public DateTime DateM
        {
            get => _dateM;
            // Only dates strictly within 100 years either side of the current time are kept;
            // anything else, such as DateTime.MinValue, is replaced by the moment of assignment.
            set => _dateM = value < DateTime.Now.AddYears(100) && value > DateTime.Now.AddYears(-100) ? value : DateTime.Now;
        }
        public byte[] GardeshHesab { get; set; }
        /// <summary>
        /// SaveAsync passes !Status as the delete flag to validation, so saving an inactive account
        /// runs the delete-time checks instead of the code checks.
        /// </summary>
        public bool Status { get; set; } = true;

        /// <summary>
        /// SaveAsync sets NotSent before storing when it will send; ResendNotSentsAsync skips
        /// accounts whose status is Delivered or DeliveredSuccessfully.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// For example, Code 2105 and Name "Cash" give "2105 - Cash".
        /// </summary>
        public string CodeAndName => $"{Code} - {Name}";

        public override string ToString() => Name;

        #endregion

        #region Read

        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.IMoein;

        private static IMoeinRepository Repository(string contextGuid) => ClsCache.GetCache(contextGuid).CacheRepository.IMoein;

        // Preferred where a call fits both Guid forms (a named token only): both read the same account.
        [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public static Task<MoeinBusiness> GetAsync(string contextGuid, Guid guid, string tranName = "", CancellationToken token = default)
        {
            // An empty Guid returns a completed null result without reaching the repository or the
            // cache.
            if (guid == Guid.Empty)
                return Task.FromResult<MoeinBusiness>(null);
            return Repository(contextGuid).GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// These two code overloads differ only in the order of token and tranName and make the
        /// same repository call; no code value is filtered out first.
        /// </summary>
        public static Task<MoeinBusiness> GetAsync(string contextGuid, long code, string tranName = "", CancellationToken token = default)
            => Repository(contextGuid).GetAsync(code, token, tranName);

        public static Task<MoeinBusiness> GetAsync(string contextGuid, long code, CancellationToken token, string tranName)
            => Repository(contextGuid).GetAsync(code, token, tranName);

        /// <summary>
        /// Forwards to the Guid overload above, so the Guid.Empty shortcut applies here too.
        /// </summary>
        public static Task<MoeinBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token, string tranName = "")
            => GetAsync(contextGuid, guid, tranName, token);

        /// <summary>
        /// Reads outside any named transaction by passing an empty tranName.
        /// </summary>
        public static Task<MoeinBusiness> LoadAsync(string contextGuid, Guid guid, CancellationToken token = default)
            => GetAsync(contextGuid, guid, "", token);

        /// <summary>
        /// Synchronous form with the same Guid.Empty shortcut, returning null directly.
        /// </summary>
        public static MoeinBusiness Get(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => guid == Guid.Empty ? null : Repository(contextGuid).Get(guid, token, tranName);

        /// <summary>
        /// ResendNotSentsAsync reloads each pending account through this; Guid.Empty again gives
        /// null.
        /// </summary>
        public static Task<MoeinBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => guid == Guid.Empty ? Task.FromResult<MoeinBusiness>(null) : Repository(contextGuid).GetFromDatabaseAsync(guid, token, tranName);

        /// <summary>
        /// A null search is turned into "" before reaching the repository; kolGuid, tafsilGroupGuid
        /// and status are passed on as given, with status defaulting to true.
        /// </summary>
        public static Task<IEnumerable<MoeinBusiness>> GetAllAsync(string contextGuid, string search = "", Guid? kolGuid = null, Guid? tafsilGroupGuid = null,
            CancellationToken token = default, bool? status = true, string tranName = "")
            => Repository(contextGuid).GetAllAsync(search ?? "", kolGuid, tafsilGroupGuid, token, status, tranName);

        public static Task<IEnumerable<MoeinBusiness>> GetAllBetweenCodesAsync(string contextGuid, long? code1 = null, long? code2 = null,
            CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetAllBetweenCodesAsync(code1, code2, token, tranName);

        public static Task<byte[]> GetGardeshHesabAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetGardeshHesabAsync(guid, token, tranName);

        /// <summary>
        /// Uses this account's KolGuid and context, so both must be set; no Guid.Empty check is
        /// made here.
        /// </summary>
        public Task<KolBusiness> GetKolAsync(CancellationToken token = default, string tranName = "")
            => KolBusiness.GetAsync(ContextGuid, KolGuid, token, tranName);

        public KolBusiness GetKol(CancellationToken token = default, string tranName = "")
            => KolBusiness.Get(ContextGuid, KolGuid, token, tranName);

        /// <summary>
        /// First and last code of the Moein accounts of a Kol: the Kol code padded on the right up
        /// to MoeinLen digits with zeros and with nines.
        /// </summary>
        public static async Task<(long start, long end)> GetCodeRangeAsync(string contextGuid, Guid kolGuid, CancellationToken token = default, string tranName = "")
        {
            // A missing Kol throws; CheckValidationAsync catches it in its general handler, logs
            // it and returns it as an error.
            var kol = await KolBusiness.GetAsync(contextGuid, kolGuid, token, tranName);
            if (kol == null)
                throw new NullReferenceException($"Kol({kolGuid}) is not exists");
            AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token, "");
            var start = kol.Code.ToString();
            var end = start;
            // Pads both strings one digit per pass. Kol 21 with MoeinLen 4: "210"/"219", then
            // "2100"/"2199". A Kol code already MoeinLen digits or longer is not padded, so start
            // and end both equal it.
            while (start.Length < setting.Sanads.MoeinLen)
            {
                start += "0";
                end += "9";
            }
            return (PacketParser.Utilities.ParseToLong(start, 0), PacketParser.Utilities.ParseToLong(end, 0));
        }

        /// <summary>
        /// The next free code under the Kol, or the Kol's first code when it holds no Moein yet.
        /// </summary>
        public static async Task<long> NextCodeInGroupAsync(string contextGuid, Guid kolGuid, CancellationToken token = default, string tranName = "")
        {
            var (start, end) = await GetCodeRangeAsync(contextGuid, kolGuid, token, tranName);
            // The repository searches only inside [start, end] for this Kol.
            var next = await Repository(contextGuid).NextCodeInGroupAsync(kolGuid, start, end, token, tranName);
            // Zero or less is taken as no Moein yet, so the range start is used; for range
            // 2100..2199 that is 2100. The result is not compared with end here.
            return next <= 0 ? start : next;
        }

        public async Task<bool> CheckCodeInRangeAsync(CancellationToken token = default, string tranName = "")
        {
            var (start, end) = await GetCodeRangeAsync(ContextGuid, KolGuid, token, tranName);
            // Both ends are inclusive: with range 2100..2199, 2100 and 2199 pass while 2200 fails.
            return Code >= start && Code <= end;
        }

        #endregion

        #region Save

        public static Task<ReturnedSaveFuncInfo> UpdateAccountAsync(string contextGuid, Guid guid, decimal accountChange, short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            // An empty Guid or a zero change returns an empty success without calling the
            // repository.
            if (guid == Guid.Empty || accountChange == 0)
                return Task.FromResult(new ReturnedSaveFuncInfo());
            return Repository(contextGuid).UpdateAccountAsync(guid, accountChange, tryCount, token, tranName);
        }

        /// <summary>
        /// Collects every problem: no name, no Kol, a code outside the Kol's range or one another
        /// Moein already holds. With autoFixValidationErrorsCount above zero a missing or taken code
        /// is replaced by the next free code of the Kol. A system account cannot be deactivated.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction, short autoFixValidationErrorsCount = 0,
            CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // These checks all run before returning, so a caller sees every basic message
                // together rather than only the first.
                if (Guid == Guid.Empty)
                    ret.AddError("شناسه حساب معین خالی است");
                if (string.IsNullOrWhiteSpace(Name))
                    ret.AddError("نام حساب معین را وارد نمایید");
                if (KolGuid == Guid.Empty)
                    ret.AddError("حساب کل مشخص نشده است");
                if (isDeleteAction && System)
                    ret.AddError($"حساب معین {Name} سیستمی است و امکان حذف آن وجود ندارد");
                // Delete actions stop here, so the code of an account being deactivated is not
                // checked.
                if (ret.HasError || isDeleteAction)
                    return ret;
                // tryFix counts replacement codes already tried. With autoFix 0 the first code
                // error is reported unchanged; with 2, two replacements are tried and a third
                // failure is reported (0 fix, 1 fix, 2 >= 2 report).
                for (var tryFix = 0; ; tryFix++)
                {
                    var codeError = "";
                    if (Code <= 0)
                        codeError = "کد حساب معین را وارد نمایید";
                    else
                    {
                        // The code lookup runs inside the caller's transaction; finding this same
                        // Guid is not an error, so re-saving an account keeps its code.
                        var same = await GetAsync(ContextGuid, Code, tranName, token);
                        if (same != null && same.Guid != Guid)
                            codeError = $"کد {Code} قبلا برای حساب معین {same.Name} ثبت شده است";
                        else if (!await CheckCodeInRangeAsync(token, tranName))
                            codeError = $"کد {Code} در محدوده کدهای حساب کل نیست";
                    }
                    if (codeError == "")
                        break;
                    if (tryFix >= autoFixValidationErrorsCount)
                    {
                        ret.AddError(codeError);
                        break;
                    }
                    var next = await NextCodeInGroupAsync(ContextGuid, KolGuid, token, tranName);
                    // Stops the loop when no usable code comes back or the same failing code would
                    // be tried again, which would otherwise repeat the same error.
                    if (next <= 0 || next == Code)
                    {
                        ret.AddError(codeError);
                        break;
                    }
                    // Changes this object's Code in place, so the caller sees the new code even if
                    // a later step of the save fails.
                    Code = next;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded in the result instead of being rethrown.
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
        /// Validates and stores the account in its own transaction (or the caller's when tranName
        /// is given), then sends it when sendToServer is set and the buffer is on.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool updateAccount = false, short autoFixValidationErrorsCount = 0,
            bool sendToServer = true, Priority priority = Priority.Normal, short tryCount = 10, string tranName = "",
            CancellationToken token = default, bool awaitOnSemaphore = true, bool await4Send = false)
        {
            // Without a caller transaction a new one is named with a fresh Guid string, and this
            // method commits or rolls it back itself.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Decided once before the lock: sending needs the context's buffer on and is
                // skipped for WebService saves. The finally block reuses this value.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable && system != EnSystem.WebService;
                // Waits on the static save lock with a 60000 ms limit; the guard's token is
                // checked first so a cancelled wait returns an error result.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "MoeinBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Set even when the begin reported an error, so finally still passes this
                    // transaction name to TransactionDestiny with hasError true.
                    transactionHasBeenCreated = true;
                    if (ret.HasError)
                        return ret;
                    // Validation runs inside the transaction and lock, so its code lookups see the
                    // same state the save will write to.
                    ret.AddReturnedValue(await CheckValidationAsync(system, !Status, autoFixValidationErrorsCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                    // Set before the repository save so the stored row carries NotSent until a
                    // server reply is recorded.
                    if (sendToServer)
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
                // The outcome of ret decides commit or rollback, but only for transactions begun
                // here; a caller-supplied transaction is left for the caller to close.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                // Sending runs only on success and after the transaction step. Without await4Send
                // it runs in the background, and its result is not added to ret.
                if (!ret.HasError && sendToServer)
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
        /// Saves the accounts one by one through SaveAsync (each validated), reporting progress after
        /// each; a failure does not stop the others.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<MoeinBusiness> list, bool updateAccount = false,
            short autoFixValidationErrorsCount = 0, bool sendToServer = false, Priority priority = Priority.Normal, short tryCount = 10,
            string tranName = "", CancellationToken token = default, Action<PercenteCompletedEventArgs> percentageCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Null entries are dropped; a null or empty list returns an empty success.
                var items = list?.Where(q => q != null).ToList();
                if (items == null || items.Count == 0)
                    return ret;
                var index = 0;
                foreach (var item in items)
                {
                    // Checked between items; accounts already saved stay saved when cancellation
                    // stops the loop.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    index++;
                    // Passing tranName means that with a caller transaction every item shares it,
                    // while with none each SaveAsync begins and closes its own.
                    ret.AddReturnedValue(await item.SaveAsync(system, updateAccount, autoFixValidationErrorsCount, sendToServer, priority,
                        tryCount, tranName, token));
                    // Progress is reported after every item, whether its save failed or not.
                    percentageCompleted?.Invoke(new PercenteCompletedEventArgs(items.Count, index, item.Name, token));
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
        /// Only reorders the token and tranName parameters before calling the overload below.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, EnSystem system, IEnumerable<WebMoein> list, bool updateAccount,
            bool sendToServer, CancellationToken token = default, string tranName = "")
            => SaveRangeAsync(contextGuid, system, list, updateAccount, sendToServer, tranName, token);

        /// <summary>
        /// Stores the accounts of one context as they came over the wire, all in one transaction;
        /// with sendToServer they are then sent on one by one.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, EnSystem system, IEnumerable<WebMoein> list, bool updateAccount,
            bool sendToServer, string tranName, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            // Mapping runs before the lock and transaction; a null list becomes empty, and nothing
            // mapped means an empty success.
            var items = await MoeinMapper.Instance.MapListAsync(contextGuid, list?.Where(q => q != null).ToList() ?? new List<WebMoein>(),
                new List<MoeinBusiness>(), "", token);
            if (items == null || items.Count == 0)
                return ret;
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                // Unlike SaveAsync, this always waits on the save lock.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "MoeinBusiness/SaveRangeAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    transactionHasBeenCreated = true;
                    if (ret.HasError)
                        return ret;
                    foreach (var item in items)
                    {
                        // No validation runs on these items; each gets this context and, when
                        // sending, NotSent before one repository call stores them all with
                        // tryCount 10.
                        item.ContextGuid = contextGuid;
                        if (sendToServer)
                            item.ServerStatus = ServerStatusForClient.NotSent;
                    }
                    ret.AddReturnedValue(await Repository(contextGuid).SaveRangeAsync(items, updateAccount, 10, token, tranName));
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
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
                // Each item is sent in the background with normal priority; this flag is not
                // checked against BufferEnable here, but Send2ServerAsync returns early when the
                // buffer is off.
                if (!ret.HasError && sendToServer)
                    foreach (var item in items)
                        _ = Task.Run(() => item.Send2ServerAsync(token, system, Priority.Normal));
            }
            return ret;
        }

        /// <summary>
        /// Removes the accounts with the given Guids in one transaction (or the caller's).
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid, IEnumerable<Guid> items, short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                // An empty or null set returns before any transaction is begun.
                if (items == null || !items.Any())
                    return ret;
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                // Deletes go straight to the repository, without CheckValidationAsync and without
                // the save lock.
                ret.AddReturnedValue(await Repository(contextGuid).DeleteRangeAsync(items, tryCount, token, tranName));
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
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        #endregion

        #region Sync

        /// <summary>
        /// Records a server response for this account in its own transaction when tranName is
        /// empty; the finally step runs even when the begin itself reported an error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await Repository(ContextGuid).SetSaveResult(item, token, tryCount, tranName));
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

        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor("Send2ServerAsync");
            try
            {
                // With the buffer off, nothing is sent and an empty success is returned.
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                    return ret;
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                // The guard is given both the caller's token and this object's send token, so
                // either one can stop a waiting or running send.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "MoeinBusiness/Send2ServerAsync", 60000, token, _sendToken.Token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // The current state of this object is mapped as a one-item list at send time,
                    // not at the time of saving.
                    var lst = new List<WebMoein> { await MoeinMapper.Instance.MapAsync(ContextGuid, this, new WebMoein(), "", token) };
                    var paks = WebMoein.GenerateSaveRequest(lst);
                    // The waiter is keyed on this account's Guid and exists before SendData is
                    // started, with a 300000 ms limit.
                    using (var waiter = new MoeinWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000))
                    {
                        // Sending runs in the background while this method waits for the matching
                        // response.
                        _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                        var response = await waiter.WaitForSaveResponse("MoeinBusinessWaiter");
                        ret.AddReturnedValue(response);
                        // The result is recorded only when the response had no error and carries a
                        // value; SetSaveResultAsync then begins and closes its own transaction.
                        if (!ret.HasError && response?.value != null)
                            ret.AddReturnedValue(await SetSaveResultAsync(response.value, token));
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is added to the result as an exception rather than rethrown.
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
        /// Explicit interface member that forwards unchanged to the public static method.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ISyncFromClient2Server<MoeinBusiness>.ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask)
            => ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);

        /// <summary>
        /// Sends again every Moein account not yet delivered, at most maxParalelTask at a time.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxParalelTask = 5)
        {
            using var monitor = new JaegerMonitor("ResendNotSentsAsync");
            var ret = new ReturnedSaveFuncInfo();
            var lockTaken = false;
            // Read before the lock; it may be null, and every progress update below is skipped in
            // that case.
            var sendData2Server = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Moein;
            try
            {
                // Static lock; lockTaken stays false if the wait is cancelled, so finally releases
                // only an acquired lock.
                await _resendToServerSemaphore.WaitAsync(token);
                lockTaken = true;
                if (sendData2Server != null)
                {
                    sendData2Server.ShortMessage = "در حال ارسال حساب های معین";
                    sendData2Server.Status = SyncStatus.Sending;
                    // FinalStatus holds this same ret object, so results added later are visible
                    // through it.
                    sendData2Server.FinalStatus = ret;
                }
                // A missing buffer token is treated as the cache being offline, which ends the run
                // with an error.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    return ret.AddError("کش آنلاین نیست!!!!");
                // A null result becomes an empty list, which returns an information message rather
                // than an error.
                var guids = await Repository(contextGuid).GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                if (sendData2Server != null)
                    sendData2Server.TotalCount = guids.Count;
                if (guids.Count == 0)
                    return ret.AddInformation("حساب های معین سینک هستند");
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var count = 0;
                foreach (var guid in guids)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    count++;
                    var bus = await GetFromDatabaseAsync(contextGuid, guid, token, tranName);
                    if (sendData2Server != null)
                    {
                        sendData2Server.ShortMessage = "حساب معین جاری:" + bus?.Name;
                        sendData2Server.Count = count;
                    }
                    // Accounts that no longer load, or that the server already confirmed, are
                    // skipped and start no send.
                    if (bus == null || bus.ServerStatus == ServerStatusForClient.Delivered || bus.ServerStatus == ServerStatusForClient.DeliveredSuccessfully)
                        continue;
                    // Each send is labelled EnSystem.Server and uses normal priority.
                    tasks.Add(Task.Run(() => bus.Send2ServerAsync(token, EnSystem.Server), token));
                    // Keeps at most maxParalelTask sends running: with 5, adding the fifth waits
                    // until one finishes and its result is recorded. With 0 or less the check
                    // holds after every add, so sends run one at a time.
                    if (tasks.Count >= maxParalelTask)
                    {
                        var done = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await done);
                        tasks.Remove(done);
                    }
                }
                // The sends still running after the loop are awaited and their results added.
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
                // Released only when the wait succeeded, so a cancelled WaitAsync does not release
                // a lock it never took.
                if (lockTaken)
                    _resendToServerSemaphore.Release();
                if (sendData2Server != null)
                {
                    // The final message and status follow ret, including errors from individual
                    // sends.
                    sendData2Server.ShortMessage = ret.HasError ? "با شکست مواجه شد" : "با موفقیت انجام شد.";
                    sendData2Server.Status = ret.HasError ? SyncStatus.Error : SyncStatus.Success;
                }
            }
            return ret;
        }

        #endregion
    }
}
