/*
 * Holds one group of detail accounts: its code range and the Moein accounts its documents post to.
 * It reads groups through the context's cached repository and validates the name, Guid and code
 * range, including overlap with other groups. Saves run inside a transaction under a static gate.
 * A successful save can start a background send to the server, whose reply is written back through
 * SetSaveResultAsync. ResendNotSentsAsync later re-sends stored groups that were never delivered,
 * a few at a time. Every static entry point takes a contextGuid, and every instance carries one,
 * which selects the ClsCache entry used for all database and repository access.
 */
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.MetaData;
using PacketParser.Entities.SerializeData;
using PacketParser.EventArgs;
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
    /// Group (level) of detail accounts: customers, banks, cash desks... It gives its accounts
    /// their code range (CodeMin..CodeMax) and the Moein accounts their documents are posted to
    /// (sell, buy, returns, receipts, payments, deposits).
    /// </summary>
    public class TafsilGroupBusiness : Core.BaseBusiness<TafsilGroupBusiness>, ITafsilGroup, ISyncFromClient2Server<TafsilGroupBusiness>
    {
        /// <summary>
        /// Static, so it is one gate for every instance and every context; SaveAsync and
        /// SaveRangeForHesabyarAsync both pass it to GaurdAsync.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static and taken only by ResendNotSentsAsync, so a second resend pass waits until the
        /// first has released it.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance, so sends of one object are gated against each other while different groups
        /// can be sent at the same time, which ResendNotSentsAsync relies on for its parallel
        /// sends.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        private string _name = "";
        /// <summary>
        /// Guid.Empty here means no main Moein is set, which makes GetMoeinGuidAsync look it up
        /// through the relations.
        /// </summary>
        private Guid _moeinGuid;

        public TafsilGroupBusiness(string contextGuid)
        {
            // Must be set before any read or save, because DatabaseManager, GetRepository and
            // every instance method resolve their cache entry from it.
            ContextGuid = contextGuid;
        }

        #region Properties

        public override string ContextGuid { get; set; }
        /// <summary>
        /// Looked up from ClsCache on each access rather than stored, so it follows whatever cache
        /// is registered under ContextGuid at that moment.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        /// <summary>
        /// A new instance gets a fresh Guid, so a new group needs no explicit id;
        /// CheckValidationAsync rejects Guid.Empty.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; } = DateTime.Now;
        public string Name
        {
            get => _name;
            // Null stays null and is then caught by validation; any other value is trimmed before
            // FixString, so "  Banks " is stored as FixString("Banks").
            set => _name = value != null ? PacketParser.Text.FixString(value.Trim()) : null;
        }
        public string Description { get; set; }
        public string Tbl { get; set; }
        /// <summary>
        /// With CodeMax, this must satisfy 0 &lt;= CodeMin &lt;= CodeMax and must not overlap
        /// another group's range; a single code such as 1000..1000 is a valid range.
        /// </summary>
        public long CodeMin { get; set; }
        public long CodeMax { get; set; }
        public bool Checked { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// New groups start active, and GetAllAsync asks for status true unless told otherwise.
        /// </summary>
        public bool Status { get; set; } = true;
        public short Id { get; set; }
        public EnTafsilGroupType Type { get; set; }
        public TafsilGroupMetaData MetaData { get; set; }
        /// <summary>
        /// Null until one of the eight marketer Moein setters runs; the setters create it on first
        /// write, even when the value written is Guid.Empty.
        /// </summary>
        public DefualtBazaryabGuidInTafsilGroup BazaryabDefaultGuid { get; set; }

        /// <summary>
        /// Main Moein account of the group; SetMoeinGuid changes it, GetMoeinGuidAsync also finds
        /// it through the group's Moein relations when it was never set.
        /// </summary>
        public Guid MoeinGuid
        {
            get => _moeinGuid;
            set => _moeinGuid = value;
        }
        public Guid MoeinSellGuid { get; set; }
        public Guid MoeinBuyGuid { get; set; }
        public Guid MoeinBackSellGuid { get; set; }
        public Guid MoeinBackBuyGuid { get; set; }
        public Guid MoeinReceptionGuid { get; set; }
        public Guid MoeinPardakhtGuid { get; set; }
        public Guid MoeinAmaniMaNazdDigaranGuid { get; set; }
        public Guid MoeinAmaniDigaranNazdMaGuid { get; set; }
        // The marketer ledger accounts are kept in BazaryabDefaultGuid (stored as its JSON column).
        public Guid MoeinBazaryabSell1 { get => BazaryabDefaultGuid?.MoeinBazaryabSell1 ?? Guid.Empty; set => (BazaryabDefaultGuid ??= new DefualtBazaryabGuidInTafsilGroup()).MoeinBazaryabSell1 = value; }
        /// <summary>
        /// As with Sell1, reading a marketer Moein never creates BazaryabDefaultGuid and gives
        /// Guid.Empty while it is null.
        /// </summary>
        public Guid MoeinBazaryabSell2 { get => BazaryabDefaultGuid?.MoeinBazaryabSell2 ?? Guid.Empty; set => (BazaryabDefaultGuid ??= new DefualtBazaryabGuidInTafsilGroup()).MoeinBazaryabSell2 = value; }
        public Guid MoeinBazaryabSell3 { get => BazaryabDefaultGuid?.MoeinBazaryabSell3 ?? Guid.Empty; set => (BazaryabDefaultGuid ??= new DefualtBazaryabGuidInTafsilGroup()).MoeinBazaryabSell3 = value; }
        public Guid MoeinBazaryabSell4 { get => BazaryabDefaultGuid?.MoeinBazaryabSell4 ?? Guid.Empty; set => (BazaryabDefaultGuid ??= new DefualtBazaryabGuidInTafsilGroup()).MoeinBazaryabSell4 = value; }
        public Guid MoeinBazaryabBackSell1 { get => BazaryabDefaultGuid?.MoeinBazaryabBackSell1 ?? Guid.Empty; set => (BazaryabDefaultGuid ??= new DefualtBazaryabGuidInTafsilGroup()).MoeinBazaryabBackSell1 = value; }
        public Guid MoeinBazaryabBackSell2 { get => BazaryabDefaultGuid?.MoeinBazaryabBackSell2 ?? Guid.Empty; set => (BazaryabDefaultGuid ??= new DefualtBazaryabGuidInTafsilGroup()).MoeinBazaryabBackSell2 = value; }
        public Guid MoeinBazaryabBackSell3 { get => BazaryabDefaultGuid?.MoeinBazaryabBackSell3 ?? Guid.Empty; set => (BazaryabDefaultGuid ??= new DefualtBazaryabGuidInTafsilGroup()).MoeinBazaryabBackSell3 = value; }
        public Guid MoeinBazaryabBackSell4 { get => BazaryabDefaultGuid?.MoeinBazaryabBackSell4 ?? Guid.Empty; set => (BazaryabDefaultGuid ??= new DefualtBazaryabGuidInTafsilGroup()).MoeinBazaryabBackSell4 = value; }

        /// <summary>
        /// SaveAsync sets NotSent before storing when a send will follow; ResendNotSentsAsync skips
        /// groups whose stored status is Delivered or DeliveredSuccessfully.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Default text of a document line posted to an account of this group (its description).
        /// </summary>
        public string DefaultValue => Description;

        /// <summary>
        /// Returns Name, which can be null when a null name was assigned.
        /// </summary>
        public override string ToString() => Name;

        /// <summary>
        /// Same effect as the MoeinGuid setter; passing Guid.Empty makes GetMoeinGuidAsync fall
        /// back to the relations again.
        /// </summary>
        public void SetMoeinGuid(Guid moeinGuid) => _moeinGuid = moeinGuid;

        /// <summary>
        /// A set value wins; otherwise the first non-empty MoeinGuid among this group's relations
        /// is returned, in repository order, or Guid.Empty when there is none or the list is null.
        /// The found value is not stored, so each call with an unset Moein repeats the lookup.
        /// </summary>
        public async Task<Guid> GetMoeinGuidAsync(CancellationToken token = default, string tranName = "")
        {
            if (_moeinGuid != Guid.Empty)
                return _moeinGuid;
            var relations = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, Guid, token, tranName);
            return relations?.Select(q => q.MoeinGuid).FirstOrDefault(q => q != Guid.Empty) ?? Guid.Empty;
        }

        #endregion

        #region Read

        /// <summary>
        /// Returns the same repository object that the static Repository helper returns for this
        /// instance's context.
        /// </summary>
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid).CacheRepository.ITafsilGroup;

        private static ITafsilGroupRepository Repository(string contextGuid) => ClsCache.GetCache(contextGuid).CacheRepository.ITafsilGroup;

        public static Task<TafsilGroupBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // An empty Guid returns a completed task with null and never reaches the repository.
            if (guid == Guid.Empty)
                return Task.FromResult<TafsilGroupBusiness>(null);
            return Repository(contextGuid).GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// system is ignored; the lookup is the same as the overload without it.
        /// </summary>
        public static Task<TafsilGroupBusiness> GetAsync(string contextGuid, Guid guid, EnSystem system, CancellationToken token = default, string tranName = "")
            => GetAsync(contextGuid, guid, token, tranName);

        public static Task<TafsilGroupBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).GetAsync(name, token, tranName);

        public static Task<TafsilGroupBusiness> GetAsync(string contextGuid, string name, EnSystem system, CancellationToken token = default, string tranName = "")
            => GetAsync(contextGuid, name, token, tranName);

        /// <summary>
        /// Reads with no transaction name, otherwise the same as GetAsync.
        /// </summary>
        public static Task<TafsilGroupBusiness> LoadAsync(string contextGuid, Guid guid, CancellationToken token = default)
            => GetAsync(contextGuid, guid, token);

        /// <summary>
        /// Blocking variant; an empty Guid gives null without a repository call.
        /// </summary>
        public static TafsilGroupBusiness Get(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => guid == Guid.Empty ? null : Repository(contextGuid).Get(guid, token, tranName);

        /// <summary>
        /// A null search becomes "" and a null repository result becomes an empty list, so callers
        /// can always enumerate the result.
        /// </summary>
        public static async Task<List<TafsilGroupBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string search = "", string tranName = "")
            => await Repository(contextGuid).GetAllAsync(search ?? "", token, status, tranName) ?? new List<TafsilGroupBusiness>();

        /// <summary>
        /// system is ignored, and no search text is applied.
        /// </summary>
        public static Task<List<TafsilGroupBusiness>> GetAllAsync(string contextGuid, EnSystem system, bool? status, CancellationToken token = default, string tranName = "")
            => GetAllAsync(contextGuid, status, token, "", tranName);

        /// <summary>
        /// The first code after the ranges of the existing groups, for a new group.
        /// </summary>
        public static Task<long> NextMinCodeAsync(string contextGuid, CancellationToken token = default, string tranName = "")
            => Repository(contextGuid).NextMinCodeAsync(token, tranName);

        #endregion

        #region Save

        /// <summary>
        /// The group's own checks, then each linked Moein (moeinGuids, when given) must still exist.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName,
            bool isDeleteAction, short autoFixValidationErrorsCount, List<Guid> moeinGuids)
        {
            // The group's own checks run first, and the Moein checks are appended even when those
            // failed. A null list counts as no Moeins, and each missing Moein adds its own error
            // naming its Guid.
            var ret = await CheckValidationAsync(token, tranName);
            foreach (var moeinGuid in moeinGuids ?? new List<Guid>())
                if (await MoeinBusiness.GetAsync(ContextGuid, moeinGuid, token, tranName) == null)
                    ret.AddError(system, $"حساب معین ({moeinGuid}) مرتبط با گروه تفصیلی {Name} وجود ندارد", nameof(Guid));
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Guid == Guid.Empty)
                    ret.AddError("شناسه گروه حساب تفصیلی خالی است");
                if (string.IsNullOrWhiteSpace(Name))
                    ret.AddError("نام گروه حساب تفصیلی را وارد نمایید");
                // For example CodeMin -1 fails, and so does CodeMin 5000 with CodeMax 4999.
                if (CodeMin < 0 || CodeMax < CodeMin)
                    ret.AddError("محدوده کد گروه حساب تفصیلی معتبر نیست");
                // Stops before the database query, so the overlap check only runs for a
                // well-formed range.
                if (ret.HasError)
                    return ret;
                var duplicates = await Repository(ContextGuid).IsDuplicateCodeAsync(CodeMin, CodeMax, Guid, token, tranName);
                // The query's own result is merged first, so any error it reports is kept. Every
                // group it returns is then named in one message, joined with the Persian comma,
                // for example "A، B".
                ret.AddReturnedValue(duplicates);
                if (duplicates?.value?.Any() == true)
                    ret.AddError($"محدوده کد این گروه با گروه {string.Join("، ", duplicates.value.Select(q => q.Name))} تداخل دارد");
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported in ret as an error and is not thrown.
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // Any other failure is logged and added to ret, so this method returns instead of
                // throwing.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Validates and stores the group in its own transaction (or the caller's when tranName is
        /// given), then sends it to the server when sendToServer is set and the buffer is on.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Normal,
            bool awaitOnSemaphore = true, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // With no tranName this call owns the transaction and closes it in finally; with a
            // caller's tranName it only joins that transaction and leaves closing it to the
            // caller.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // The send is dropped when the context's buffer is off or the call comes from the
                // web service, so neither the NotSent flag nor the background send happens then.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable && system != EnSystem.WebService;
                // The begin, the validation and the repository save all run while the shared
                // _databaseSemaphore is held; awaitOnSemaphore is passed through to the gate.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "TafsilGroupBusiness/SaveAsync", 60000, token))
                {
                    // Checks the gate's token, which GaurdAsync hands back, rather than only the
                    // caller's token.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Set even when the begin call returned an error, so finally still passes an
                    // owned transaction to TransactionDestiny with the error flag set.
                    transactionHasBeenCreated = true;
                    // Validation runs inside the same transaction, so the overlap query uses
                    // tranName like the save that follows.
                    ret.AddReturnedValue(await CheckValidationAsync(token, tranName));
                    if (ret.HasError)
                        return ret;
                    // The group is stored already marked NotSent, so ResendNotSentsAsync picks it
                    // up if the background send never records a delivery.
                    if (sendToServer)
                        ServerStatus = ServerStatusForClient.NotSent;
                    ret.AddReturnedValue(await Repository(ContextGuid).SaveAsync(this, tryCount, token, tranName));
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
                // Only a transaction this call opened is closed here, with ret.HasError telling
                // TransactionDestiny whether validation, the save, an exception or a cancellation
                // failed.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                // The send starts only after the transaction is closed and without error. It is
                // not awaited, so its result never reaches ret, and it shares the caller's token.
                if (!ret.HasError && sendToServer)
                    _ = Task.Run(() => Send2ServerAsync(token, system, priority));
            }
            return ret;
        }

        /// <summary>
        /// Saves the group, then makes the given Moeins its only Moein links (none are changed when
        /// the save fails).
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, List<Guid> moeinGuids, CancellationToken token = default)
        {
            // Saves with the default priority, gate wait and retry count. The relations are
            // written afterwards in a separate call that is given no tranName, and only after a
            // save without error.
            var ret = await SaveAsync(system, sendToServer, token: token);
            if (!ret.HasError && moeinGuids != null)
                ret.AddReturnedValue(await MoeinTafsilGroupRelationsBusiness.SaveTafsilRelationsAsync(ContextGuid, Guid, moeinGuids, token: token));
            return ret;
        }

        /// <summary>
        /// Saves the groups one by one. With isRemoveDataWithGuid the stored groups not in the list
        /// are removed first, so the stored set becomes the list.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<TafsilGroupBusiness> list, bool sendToServer = false,
            Priority priority = Priority.Normal, bool isRemoveDataWithGuid = false, CancellationToken cancellationToken = default,
            Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Null entries are dropped; a null or empty list returns an empty result without
                // touching the store.
                var items = list?.Where(q => q != null).ToList();
                if (items == null || items.Count == 0)
                    return ret;
                // The removal step uses the first item's context for the whole list.
                var contextGuid = items[0].ContextGuid;
                if (isRemoveDataWithGuid)
                {
                    var keep = items.Select(q => q.Guid).ToList();
                    // Only the Guids in the list are passed, with 10 tries; if this step reports
                    // an error, no item is saved.
                    ret.AddReturnedValue(await Repository(contextGuid).KeepRangeAsync(keep, 10, cancellationToken));
                    if (ret.HasError)
                        return ret;
                }
                var index = 0;
                foreach (var item in items)
                {
                    // Checked between items, so groups already saved stay saved when cancellation
                    // stops the loop.
                    if (cancellationToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    index++;
                    // Each item is saved in its own transaction, so one failure does not undo
                    // earlier items. Its errors are added to ret and the loop goes on to the next
                    // item.
                    ret.AddReturnedValue(await item.SaveAsync(system, sendToServer, priority, true, 10, cancellationToken));
                    // index is 1-based and counted before the report, so the third of ten items
                    // reports total 10, position 3 and that item's name.
                    percentCompleted?.Invoke(new PercenteCompletedEventArgs(items.Count, index, item.Name, cancellationToken));
                }
            }
            catch (Exception ex)
            {
                // Unlike SaveAsync, a cancellation exception is not caught separately here; it is
                // logged and added to ret like any other exception.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Stores groups as the server sent them, in one transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeForHesabyarAsync(string contextGuid, IEnumerable<WebTafsilGroup> items, CancellationToken token)
        {
            // Always opens its own transaction; there is no parameter for joining a caller's.
            var tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "TafsilGroupBusiness/SaveRangeForHesabyarAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Set before the begin result is checked, so a failed begin still reaches
                    // TransactionDestiny with the error flag.
                    transactionHasBeenCreated = true;
                    if (ret.HasError)
                        return ret;
                    // The server's groups are stored in one repository call without
                    // CheckValidationAsync, so the range and name checks of SaveAsync do not apply
                    // to them.
                    ret.AddReturnedValue(await Repository(contextGuid).SaveRangeAsync(items, token, tranName));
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
            finally
            {
                if (transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        #endregion

        #region Sync

        /// <summary>
        /// Stores the server's reply for this group, opening and closing its own transaction unless
        /// tranName is given, and without taking _databaseSemaphore.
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
            try
            {
                // With the buffer off nothing is sent, and an empty result is returned.
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                    return ret;
                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "TafsilGroupBusiness/Send2ServerAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // This group alone is mapped to its web form and turned into save packets.
                    var lst = new List<WebTafsilGroup> { await TafsilGroupMapper.Instance.MapAsync(ContextGuid, this, new WebTafsilGroup(), "", token) };
                    var paks = WebTafsilGroup.GenerateSaveRequest(lst);
                    // The waiter is created before the packets go out and is tied to this group's
                    // Guid, the gate's token and a wait value of 300000.
                    using (var waiter = new TafsilGroupWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000))
                    {
                        // The packets are handed to SendData on another task; this method awaits
                        // only the reply from the waiter.
                        _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                        var response = await waiter.WaitForSaveResponse("TafsilGroupBusinessWaiter");
                        ret.AddReturnedValue(response);
                        // Only a reply without error and with a value is written back, through
                        // SetSaveResultAsync in its own transaction.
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
        /// Lets the generic sync interface reach the static resend pass through any instance; the
        /// instance itself is not used.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ISyncFromClient2Server<TafsilGroupBusiness>.ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask)
            => ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);

        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxParalelTask = 5)
        {
            var ret = new ReturnedSaveFuncInfo();
            var lockTaken = false;
            try
            {
                // If the token cancels while waiting, lockTaken stays false, so finally does not
                // release a semaphore it never took.
                await _resendToServerSemaphore.WaitAsync(token);
                lockTaken = true;
                // Guids of the groups stored as not sent; a null result is treated as none.
                var guids = await Repository(contextGuid).GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                foreach (var guid in guids)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // Each group is reloaded from the database, not the cache, and skipped if it
                    // is gone or its stored status is Delivered or DeliveredSuccessfully.
                    var bus = await Repository(contextGuid).GetFromDatabaseAsync(guid, token, tranName);
                    if (bus == null || bus.ServerStatus == ServerStatusForClient.Delivered || bus.ServerStatus == ServerStatusForClient.DeliveredSuccessfully)
                        continue;
                    tasks.Add(Task.Run(() => bus.Send2ServerAsync(token, EnSystem.Server), token));
                    // Keeps at most maxParalelTask sends in flight: when the window is full, one
                    // finished send is awaited, recorded and removed before the next group is
                    // loaded. With 5 and 12 pending groups, never more than 5 run at once. A value
                    // of 0 or less makes the window always full, so each send finishes before the
                    // next group is loaded.
                    if (tasks.Count >= maxParalelTask)
                    {
                        var done = await Task.WhenAny(tasks);
                        ret.AddReturnedValue(await done);
                        tasks.Remove(done);
                    }
                }
                // Collects the results of the sends still running after the loop.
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
                // Released only when WaitAsync succeeded, so a cancelled wait leaves the count
                // unchanged.
                if (lockTaken)
                    _resendToServerSemaphore.Release();
            }
            return ret;
        }

        #endregion
    }
}
