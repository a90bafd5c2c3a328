/*
 * Represents a customer group bound to one cache context. It validates, saves and removes the
 * group through that context's ICustomerGroup repository, and can then push a saved group to the
 * server and record the server's answer. Static members load, search and count groups, filter them
 * by the current cashier's access, resend undelivered groups with bounded parallelism, and
 * bulk-save groups received from the server. A failing bulk save is split into halves until single
 * items fall back to SaveAsync. Most methods open and close their own named transaction when the
 * transaction name is empty, and join the caller's transaction otherwise.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Mapping;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Extentions;
using EntityCache.Interfaces.Sync;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Kernel.Extensions;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers.Customer;
using EntityCache.Models;

namespace EntityCache.Business
{
    /// <summary>
    /// The repository, database manager and context key used by the BaseBusiness members are
    /// supplied by the overrides in this class.
    /// </summary>
    public class CusGroupBusiness : BaseBusiness<CusGroupBusiness>, ICusGroup
    {
        /// <summary>
        /// Static, so one slot is shared by every instance and every context: SaveAsync and
        /// SaveRangeForHesabyarAsync of all groups wait on it one at a time.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance, so only one Send2ServerAsync of this object holds the send path at a time.
        /// </summary>
        private readonly SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on each send. The previous source is cancelled first, and its token is one of
        /// the tokens handed to the send guard, so an earlier send of this instance that is still
        /// waiting is signalled to give up.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Filled by the first GetCustomers call that gets a non-null result, and reused after
        /// that. Later calls ignore their own context, system and status arguments.
        /// </summary>
        private IEnumerable<CusCompactBusiness> customers;

        /// <summary>
        /// Resolved on every access from the cache registered under ContextGuid, not stored in the
        /// object.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        public override string ContextGuid { get; set; }

        public Guid Guid { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public bool Special { get; set; }

        public bool Status { get; set; }

        private Guid _defaultMoeinGuid = Guid.Empty;

        /// <summary>
        /// Falls back lazily to the default from ParentDefaults.MoeinCoding.CLSMoein9 while the
        /// backing field is Guid.Empty, and keeps that default once read. Setting Guid.Empty makes
        /// the next get load the default again.
        /// </summary>
        public Guid MoeinDefaultGuid
        {
            get
            {
                if (_defaultMoeinGuid == Guid.Empty)
                {
                    _defaultMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;
                }
                return _defaultMoeinGuid;
            }

            set => _defaultMoeinGuid = value;
        }

        public Guid TafsilGroupGuid { get; set; }

        /// <summary>
        /// Parsed again on each access rather than held in a field.
        /// </summary>
        public static Guid DefaultTafsilLevelGuid { get => Guid.Parse("6db9aa94-1a33-4a0a-dfd8-8f30a23fb3ff"); }

        /// <summary>
        /// Set to local DateTime.Now when the object is constructed, so an unchanged instance keeps
        /// its creation time.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        /// <summary>
        /// Excluded from Newtonsoft.Json serialization.
        /// </summary>
        [JsonIgnore]
        public bool IsChecked { get; set; }

        /// <summary>
        /// Only the context key is set, so Guid stays Guid.Empty until a caller or the repository
        /// assigns it.
        /// </summary>
        public CusGroupBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Looks up this group's TafsilGroupGuid in the same context and passes the system, token
        /// and transaction name through.
        /// </summary>
        public Task<TafsilGroupBusiness> GetTafsilGroupAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            return TafsilGroupBusiness.GetAsync(ContextGuid, TafsilGroupGuid, system, token, tranName);
        }

        public TafsilGroupBusiness GetTafsilGroup(CancellationToken token = default, string tranName = "")
        {
            return TafsilGroupBusiness.Get(ContextGuid, TafsilGroupGuid, token, tranName);
        }

        /// <summary>
        /// Loads every compact customer with the given status and keeps those whose GroupGuid
        /// matches this group's Guid. The filter is deferred, so it is re-evaluated each time the
        /// cached sequence is enumerated. A null load leaves the field null, so the next call tries
        /// again.
        /// </summary>
        public async Task<IEnumerable<CusCompactBusiness>> GetCustomers(string contextGuid, EnSystem system, bool? status, CancellationToken token)
        {
            return customers ?? (customers = (await CusCompactBusiness.GetAllAsync(contextGuid, system, token, status: status))?.Where(w => w.GroupGuid == Guid));
        }

        //#########################################################################################################################################################
        //#########################################################################################################################################################
        //#########################################################################################################################################################
        ///<param name="autoFixValidationErrorsCount">
        /// تلاش برای اصلاح خطاها در صورت امکان
        /// </param>

        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, short autoFixValidationErrorsCount, CancellationToken token = default, string tranName = "")
        {
            // Errors and information accumulate in ret. Each auto-fix restarts the whole check
            // through recursion with one attempt fewer, so fixed values are validated again.
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (string.IsNullOrEmpty(Name)) ret.AddError(system, "وارد کردن عنوان گروه الزامی است", nameof(Name));
                // With Sepidar, or with no auto-fix attempts left, an empty detail group is an
                // error right away. Otherwise the lookup below may replace it.
                if (TafsilGroupGuid == Guid.Empty && (autoFixValidationErrorsCount <= 0 || system == EnSystem.Sepidar)) ret.AddError(system, "لطفا گروه تفصیلی را انتخاب نمایید", nameof(TafsilGroupGuid));
                // Runs even when the guid is empty, so a missing group can be repaired or reported
                // here whether or not it was set.
                if (GetTafsilGroup(token, tranName) == null)
                {
                    if (autoFixValidationErrorsCount > 0 && system != EnSystem.Sepidar)
                    {
                        // Kept only so the information message can show the replaced value.
                        var oldGuid = TafsilGroupGuid;
                        // Falls back to the persons-and-company level from ParentDefaults. Sepidar
                        // is excluded by the condition above.
                        TafsilGroupGuid = ParentDefaults.TafsilLevelGuids.PersonsAndCompany;
                        ret.AddInformation("گروه تفصیلی در دیتابیس موجود نیست\r\n" +
                            $"CurrentTafsilGroupGuid:{oldGuid}\r\n" +
                            $"UpdatedGroupGuid:{TafsilGroupGuid}");
                        // The recursive run does the rest of the checks, including the
                        // duplicate-name check. Its result is merged and returned at once. For
                        // example, a count of 2 recurses with 1; if that run has nothing left to
                        // fix it just reports, and at 0 any remaining problem becomes an error.
                        ret.AddReturnedValue(await CheckValidationAsync(system, --autoFixValidationErrorsCount, token, tranName));
                        return ret;
                    }
                    else ret.AddError(system, $"گروه تفصیلی معتبر نیست\r\n" +
                        $"{TafsilGroupGuid}");
                }

                // A group found by the same Name but with a different Guid means the name is
                // taken. Finding this same group is not a duplicate, which lets an existing group
                // be saved again.
                var duplicate = await GetAsync(ContextGuid, Name, token);
                if (duplicate != null && duplicate.Guid != Guid)
                {
                    if (autoFixValidationErrorsCount > 0)
                    {
                        // Appends the remaining attempt count and checks again. For example,
                        // "Retail" with 3 attempts becomes "Retail_3", and if that is also taken
                        // the next run with 2 makes it "Retail_3_2". The name on this object
                        // changes, so the renamed value is what SaveAsync writes.
                        Name = $"{Name}_{autoFixValidationErrorsCount}";
                        ret.AddReturnedValue(await CheckValidationAsync(system, --autoFixValidationErrorsCount, token, tranName));
                        return ret;
                    }
                    else
                        ret.AddError(system, $"گروه {Name} تکراری می باشد", "dup");
                }
            }
            catch (Exception ex)
            {
                // The exception is merged into ret, so callers see it as an error result rather
                // than a throw.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs after every exit, including the early recursive returns. Sepidar validation
                // errors are only returned, not logged.
                if (ret.HasError && system != EnSystem.Sepidar)
                {
                    Log.Error($"CusGroup Validation Has Error:" + ret.GetErrorMessage());
                }
            }

            return ret;
        }

        /// <summary>
        /// Validates and writes this group while holding the static database semaphore, then
        /// settles the transaction. If nothing failed, it sends the group to the server, either
        /// awaited or in the background.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool send2Server, short autoFixValidationErrorsCount, Priority priority = Priority.Primary, bool awaitOnSemaphore = true, bool await4Send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            // An empty tranName means this call owns a new transaction named by a fresh Guid. It
            // closes that transaction itself in the finally block.
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;

            try
            {
                // Sending is dropped when the context's buffer is disabled, whatever the caller
                // asked for.
                send2Server = send2Server && ClsCache.GetCache(ContextGuid).BufferEnable;
                // awaitOnSemaphore and token are handed to the guard. Its Token is checked right
                // after, so a cancelled wait returns before any transaction is opened.
                using (var semaphoreUtil = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "CusGroupBusiness/SaveAsync", tokens: token))
                {
                    if (semaphoreUtil.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Also set when the caller supplied the transaction. The finally block checks
                    // autoTran as well, so only a transaction this call opened is closed here.
                    transactionHasBeenCreated = true;
                    ret.AddReturnedValue(await CheckValidationAsync(system, autoFixValidationErrorsCount, token, tranName));

                    // For systems other than Sepidar, validation errors go to
                    // throwExceptionIfError. For Sepidar, the HasError check below returns them
                    // before anything is written.
                    if (system != EnSystem.Sepidar)
                    {
                        ret.throwExceptionIfError();
                    }

                    if (ret.HasError)
                    {
                        return ret;
                    }

                    // tryCount is passed to the repository save. The repository writes this object
                    // as it stands after validation, including any auto-fixed name or detail
                    // group.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerGroup.SaveAsync(this, tryCount, token, tranName));

                    // Only for Sepidar with an OperatorPlus source does this group's Special flag
                    // get pushed to its customers, inside the same transaction.
                    if (system == EnSystem.Sepidar && !ret.HasError && ClsCache.GetCache(ContextGuid).Source == ENSource.OperatorPlus)
                    {
                        ret.AddReturnedValue(await CusBusiness.UpdateSpecialAsync(ContextGuid, Guid, Special, token, tranName));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"system:{system}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs after the using block has released the semaphore. HasError is passed to
                // TransactionDestiny so it can settle the transaction according to the outcome.
                if (autoTran & transactionHasBeenCreated) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));

                // The send starts only after the transaction is settled and only when nothing
                // failed. With await4Send the send result is merged into ret; otherwise it runs on
                // a background task and its result is not reported to the caller.
                if (!ret.HasError & send2Server)
                {
                    if (await4Send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        Task.Run(() => Send2ServerAsync(token, system, priority));
                }
            }

            return ret;
        }

        /// <summary>
        /// Removes by Guid through the repository, inside its own transaction when tranName is
        /// empty. It does not take the database semaphore.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerGroup.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        //#########################################################################################################################################################
        //#########################################################################################################################################################
        //#########################################################################################################################################################
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<CusGroupBusiness> lst, short autoFixValidationErrorsCount, bool send2Server,
            Priority priority = Priority.Primary, short tryCount = 10, string tranName = "", CancellationToken token = default, Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            // Saves items one by one in order, accumulating results and continuing after a failed
            // item. Only cancellation stops the loop early.
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                // A null or empty list returns an empty result with no progress reports.
                if (!(lst?.Any() ?? false)) return ret;
                var current = 0;
                foreach (var item in lst)
                {
                    current++;
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    // Every item gets the same tranName. When that is empty, each SaveAsync opens
                    // and closes its own transaction, so items are settled separately.
                    ret.AddReturnedValue(await item.SaveAsync(system, send2Server, autoFixValidationErrorsCount, priority, tryCount: tryCount, tranName: tranName, token: token));
                    if (percentCompleted != null)
                    {
                        // Before each report the previous report token is cancelled. Each new
                        // token also cancels itself after 60000 ms.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var invokeTkn = invokeToken.Token;
                        // lst.Count() enumerates the list again for every report. current is
                        // 1-based, so the report after the third item carries 3.
                        percentCompleted(new PercenteCompletedEventArgs(lst.Count(), current, item.Name, invokeTkn));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // A final report with current equal to the total is always raised, even after an
                // error or cancellation. It runs on a background task, so it may arrive after the
                // method returns.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;
                    _ = Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)));
                }
            }
            return ret;
        }

        /// <summary>
        /// Narrows the group list by words taken from the search text.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<IEnumerable<CusGroupBusiness>>> GetAllAsync(string contextGuid, EnSystem system, string search, bool? status = true, string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<IEnumerable<CusGroupBusiness>>();
            var line = 0;
            try
            {
                // A null search becomes "". Splitting "" yields no words, so the full list comes
                // back.
                if (string.IsNullOrEmpty(search)) search = "";
                // Uses the default isLoadWithGuidEmpty, so the "all groups" placeholder is part of
                // the list and is filtered by name like any other entry.
                line = 1; ret.value = await GetAllAsync(contextGuid, system, status, true, token, tranName);
                // Splits on spaces, slashes, line breaks, brackets and the other listed
                // punctuation, including Persian marks. Every non-blank word narrows the list
                // further, so "north east" keeps only names containing both "north" and "east".
                line = 2; var lst = Text.SplitString(search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.ToList();
                line = 3; if (lst?.Count > 0)
                {
                    line = 4; foreach (var item in lst)
                    {
                        line = 5; if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                        {
                            // Deferred filters chain, one per word. A C# foreach gives each
                            // iteration its own item variable, so each filter keeps its own word.
                            // Each word is passed through FixString before matching, while the
                            // names are matched as stored.
                            line = 6; ret.value = ret.value.Where(x => x.Name.Contains(item.FixString()));
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation returns null instead of a result object, so callers must test for
                // null before reading value.
                ret = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Builds the list in this order: an optional placeholder, repository groups sorted by
        /// Name, a status filter, then the Sepidar access filter.
        /// </summary>
        public static async Task<IEnumerable<CusGroupBusiness>> GetAllAsync(string contextGuid, EnSystem system, bool? status = true, bool isLoadWithGuidEmpty = true, CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor();

            var line = 0;
            try
            {
                // A null or empty context returns null, not an empty list.
                if (string.IsNullOrEmpty(contextGuid)) return null;
                IEnumerable<CusGroupBusiness> ret = new List<CusGroupBusiness>();
                line = 1;
                // The placeholder keeps Guid.Empty and Status true. It is added before the sorted
                // items, so it stays first.
                if (isLoadWithGuidEmpty)
                {
                    ((List<CusGroupBusiness>)ret).Add(new CusGroupBusiness(contextGuid) { Name = "[کلیه گروه ها]", Description = "تمام گروه ها", Status = true });
                }
                // A null repository result leaves only the placeholder, if one was added.
                line = 2; var list = (await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.GetAllAsync(token, tranName))?.OrderBy(p => p.Name)?.ToList();
                line = 3; if (list != null && list.Any())
                {
                    ((List<CusGroupBusiness>)ret).AddRange(list);
                }
                line = 4; if (status != null)
                {

                    // With status false the placeholder is dropped, because its Status is true.
                    // With null, active and inactive groups are both kept.
                    ret = ret?.Where(p => p.Status == status);
                }
                // Any exception from the access filter is caught below, so callers get an empty
                // list.
                line = 5; return await ApplyAccessAsync(contextGuid, system, ret, token, tranName);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"1_ #Line_{line}");
                // Other failures are logged with the last reached step and give an empty list,
                // unlike cancellation, which gives null.
                return new List<CusGroupBusiness>();
            }
        }

        /// <summary>
        /// Has no Guid.Empty check, unlike Get and GetFromDatabaseAsync, so the repository decides
        /// what an empty key returns.
        /// </summary>
        public static Task<CusGroupBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.GetAsync(guid, token, tranName);
        }

        public static Task<int> DbCountAsync(string contextGuid, bool? status = default, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.DbCountAsync(status, token, tranName);
        }

        /// <summary>
        /// Guid.Empty returns null without touching the cache.
        /// </summary>
        public static CusGroupBusiness Get(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return guid == Guid.Empty ? null : ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.Get(guid, token, tranName);
        }

        /// <summary>
        /// The lookup by Name that CheckValidationAsync uses to detect duplicate names.
        /// </summary>
        public static Task<CusGroupBusiness> GetAsync(string contextGuid, string Name, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.GetAsync(Name, token, tranName);
        }

        /// <summary>
        /// Guid.Empty gives 0 without a repository call.
        /// </summary>
        public static Task<int> CountInGroupActiveAsync(string contextGuid, Guid selectedGroupGuid, CancellationToken token = default, string tranName = "")
        {
            return selectedGroupGuid == Guid.Empty ? Task.FromResult(0) : ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.CountInGroupActiveAsync(selectedGroupGuid, token, tranName);
        }

        //#########################################################################################################################################################
        //#########################################################################################################################################################
        //#########################################################################################################################################################

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerGroup;
        }

        /// <summary>
        /// Stores the server's SaveResponse through the repository, in its own transaction when
        /// tranName is empty.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerGroup.SetSaveResult(item, token, tryCount, tranName));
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
                if (autoTran) ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        //#########################################################################################################################################################
        //#########################################################################################################################################################
        //#########################################################################################################################################################

        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 5)
        {
            // Instance wrapper that only forwards to the static method and uses none of this
            // object's state.
            return await ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        public static Task<CusGroupBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            // Guid.Empty gives a completed task with null. Otherwise the group is read through
            // GetFromDatabaseAsync rather than Get.
            return guid == Guid.Empty ? Task.FromResult<CusGroupBusiness>(null) : ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Resends every group the repository reports as not sent. It skips groups whose stored
        /// status is already Accepted or Overwrited, and keeps at most maxParalelTask sends running
        /// at once.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 5)
        {
            using var monitor = new JaegerMonitor();

            var line = 0;
            var ret = new ReturnedSaveFuncInfo();
            ISendData2Server iCustomerGroup = null;

            try
            {
                // The progress object may be missing. Every update is guarded, so the resend works
                // without it.
                line = 1; iCustomerGroup = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.CustomerGroup as ISendData2Server;
                line = 2; if (iCustomerGroup != null)
                {
                    iCustomerGroup.ShortMessage = "در حال ارسال گروه اشخاص";
                    iCustomerGroup.Status = SyncStatus.StartToSend;
                    // FinalStatus refers to the same ret object, so results added later are
                    // visible through it.
                    iCustomerGroup.FinalStatus = ret;
                    iCustomerGroup.Group = SyncPart.Customer;
                }

                line = 3; if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // A null BufferCancellationToken is taken to mean the cache is not online. The
                // method stops with an error tagged Hesabyar.
                line = 4; if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                {
                    return ret.AddError(EnSystem.Hesabyar, "کش آنلاین نیست!!!!");
                }

                line = 5; if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                // A null repository throws NullReferenceException, which is caught and logged
                // below. A null list of guids becomes empty.
                var allGuids = ((ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup == null) ? throw new NullReferenceException("ClsCache.GetCache(contextGuid)?.CacheRepository.ICustomerGroup is null") : await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.GetAllNotSentAsync(token, tranName)) ?? new List<Guid>();
                line = 6; if (iCustomerGroup != null) iCustomerGroup.TotalCount = allGuids?.Count ?? 0;

                line = 7; if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // Nothing pending returns information only, so the result has no error and the
                // final status becomes successful.
                line = 8; if (!(allGuids?.Any() ?? false))
                {
                    return ret.AddInformation($"گروه اشخاص سینک هستند. تعداد گروه اشخاص سینک شده:{allGuids?.Count ?? 0}");
                }

                line = 9; if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                line = 10;
                var waiters = new List<Task<ReturnedSaveFuncInfo>>();
                var current = 0;

                if (allGuids != null && allGuids.Any())
                    foreach (var guid in allGuids)
                    {
                        line = 11; if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        line = 12; current++; line = 13; if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // Each group is reread from the database so its current ServerStatus
                        // decides what happens. A missing row is skipped but still counted in
                        // progress.
                        line = 14; var dbItem = await GetFromDatabaseAsync(contextGuid, guid, token, tranName);
                        line = 16; if (iCustomerGroup != null)
                        {
                            iCustomerGroup.ShortMessage = "گروه اشخاص جاری:" + dbItem?.Name;
                            iCustomerGroup.Count = current;
                        }
                        if (dbItem == null)
                        {
                            continue;
                        }

                        line = 17; var status = dbItem.ServerStatus;
                        // Accepted or Overwrited means the server already has this group, so it is
                        // skipped with a note instead of being sent again.
                        if (status == ServerStatusForClient.Accepted || status == ServerStatusForClient.Overwrited)
                        {
                            ret.AddInformation("current status on database is delivered!\r\n" +
                                $"EntityType: CusGroup \r\n" +
                                $"EntityGuid:{dbItem?.Guid ?? Guid.Empty}\r\n" +
                                $"EntityName:" + dbItem?.Name);
                            continue;
                        }

                        line = 24; if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // Each send goes through the instance Send2ServerAsync with the Hesabyar
                        // system and default priority.
                        waiters.Add(Task.Run(() => dbItem.Send2ServerAsync(token, EnSystem.Hesabyar), token));

                        // Once the limit is reached, this waits for whichever send finishes first,
                        // merges its result and frees its place. With a limit of 5 and 12 groups,
                        // no more than 5 run at once. With a limit of 0 or less, the wait happens
                        // after every add, so sends run one at a time.
                        line = 25; if (waiters.Count >= maxParalelTask)
                        {
                            line = 26;
                            var first = await Task.WhenAny(waiters);
                            line = 27; ret.AddReturnedValue(await first);
                            line = 28; waiters.Remove(first);
                        }
                    }
                // Collects the sends still running. WhenAll gives an array of results, which is
                // merged in one call.
                line = 32; ret.AddReturnedValue(await Task.WhenAll(waiters));

                line = 36; if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                waiters = null;
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs after every exit, including early returns on cancellation, so the progress
                // status always matches ret's error state at the end.
                line = 37; if (iCustomerGroup != null)
                {
                    if (ret.HasError)
                    {
                        iCustomerGroup.ShortMessage = "با شکست مواجه شد";
                        iCustomerGroup.Status = SyncStatus.Failed;
                    }
                    else
                    {
                        iCustomerGroup.ShortMessage = "با موفقیت انجام شد.";
                        iCustomerGroup.Status = SyncStatus.Seccessfull;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps this group to a save packet and dispatches it through the context, waits for the
        /// matching save response, and then stores that response locally.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Primary)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // A new call cancels the token of the previous send of this instance before
                // creating its own.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var invokeTkn = _sendToken.Token;

                // Waits with both the caller's token and this send's token, so either one can
                // abandon the wait.
                using (var semaphoreUtil = await _sendToServerSemaphore.GaurdAsync(true, "CusGroupBusiness/Send2ServerAsync", tokens: new[] { token, invokeTkn }))
                {
                    if (semaphoreUtil.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    var paks = new List<Packet>();
                    var items = new List<WebCusGroup>();
                    // A single-item list is mapped and built into packets with Version 0.
                    items.Add(await CusGroupMapper.Instance.MapAsync(ContextGuid, this, new WebCusGroup(),token:token));
                    paks = WebCusGroup.GenerateSaveRequest(items, Version: 0);

                    if (semaphoreUtil.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // The waiter is created for this Guid, with the guard's token, before the
                    // dispatch task starts.
                    using (var waiter = new CusGroupWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, semaphoreUtil.Token, 300000))
                    {
                        // Dispatch runs on a background task. The outcome comes only from the
                        // waiter's response, not from SendData.
                        _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                        var thisCall = await waiter.WaitForSaveResponse("CusGroupBusinessWaiter");
                        ret.AddReturnedValue(thisCall);
                        if (!ret.HasError)
                        {
                            // The response is stored only when no error has been merged so far and
                            // a response value exists. It uses SetSaveResultAsync with its own
                            // transaction.
                            if (thisCall?.value != null) ret.AddReturnedValue(await SetSaveResultAsync(thisCall.value, token));
                        }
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
        /// Filters groups for Sepidar by the current cashier's user access. Other systems, and the
        /// case with no current cashier, return the list unchanged.
        /// </summary>
        private static async Task<IEnumerable<CusGroupBusiness>> ApplyAccessAsync(string contextGuid, EnSystem system, IEnumerable<CusGroupBusiness> ret, CancellationToken token, string tranName)
        {
            try
            {
                if (system != EnSystem.Sepidar) return ret;
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (currentCashier == null) return ret;
                var user = await currentCashier?.GetUserAsync(token, tranName);

                if (user.UserAccess.TafsilGroupGuid?.Any() == true)
                {
                    // When the user has detail-group rights, only those groups are kept. The
                    // Guid.Empty placeholder is always kept.
                    ret = ret?.Where(p => user.UserAccess.TafsilGroupGuid.Contains(p.TafsilGroupGuid) || p.Guid == Guid.Empty);
                }
                if (!user.UserAccess.Customers.Customer_DastrasiBeAshkhaseKhas)
                {
                    // Users without access to special persons do not see groups marked Special.
                    ret = ret?.Where(p => !p.Special);
                }
                // Materialized so the deferred filters run here, inside this try block.
                ret = ret?.ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Logged and rethrown, so GetAllAsync's catch turns the failure into an empty
                // list.
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Bulk-saves groups received from the server in one transaction under the static database
        /// semaphore. If that fails, the batch is retried in halves until single failing items go
        /// through SaveAsync.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> SaveRangeForHesabyarAsync(string contextGuid, IEnumerable<WebCusGroup> items, CancellationToken token)
        {
            // Always opens its own transaction. The finally block always closes it with the final
            // error state.
            var tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var semaphoreUtil = await _databaseSemaphore.GaurdAsync(true, "CusGroupBusiness/SaveRangeForHesabyarAsync", tokens: token))
                {
                    if (semaphoreUtil.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // If the transaction cannot be opened, nothing is written. The failure still
                    // reaches the fallback in the finally block.
                    if (ret.HasError)
                    {
                        return ret;
                    }
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.SaveRangeAsync(items, token, tranName));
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
                // Runs after the semaphore is released, so the fallback below can take the
                // semaphore again without blocking on itself.
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));

                // A single failing item is mapped back to a business object and saved with the
                // Hesabyar system, no send and 10 auto-fix attempts, so its name or detail group
                // may be changed. That result replaces ret.
                if (ret.HasError && items.Count() == 1)
                {
                    ret = await (await CusGroupMapper.Instance.MapAsync(contextGuid, items.Single())).SaveAsync(EnSystem.Hesabyar, false, 10, token: default);
                }
                else if (ret.HasError && items.Count() > 1 && !token.IsCancellationRequested)
                {
                    // The earlier error is discarded, and only the halves' results are returned.
                    // The first half gets Count()/2 items, rounded down, and Except gives the
                    // rest, so 5 items split into 2 and 3. Each half retries in its own
                    // transaction and splits again on failure.
                    ret = new ReturnedSaveFuncInfo();
                    var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    var list = new List<WebCusGroup>();
                    foreach (var item in items.ToArray().Take(items.Count() / 2))
                    {
                        list.Add(item);
                    }
                    tasks.Add(SaveRangeForHesabyarAsync(contextGuid, list, token));
                    tasks.Add(SaveRangeForHesabyarAsync(contextGuid, items.Except(list), token));
                    // Both halves start together but serialize on the static semaphore. Their
                    // results are merged into the new ret.
                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                }
            }

            return ret;
        }
    }
}
