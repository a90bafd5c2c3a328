/*
 * Represents a customer group and drives its validation, local persistence, removal, listing and
 * upload to a server, working through the per-context cache returned by
 * ClsCache.GetCache(ContextGuid). A save runs under a static semaphore, inside a transaction, and
 * through CheckValidationAsync, which can repair a missing detail group or a duplicate name. Only
 * after the transaction is finalized does the save start Send2ServerAsync, either awaited or in
 * the background. Send2ServerAsync maps the group to a WebCusGroup, sends it, and waits for a
 * response keyed by the group's Guid, then stores that response through SetSaveResultAsync.
 * ResendNotSentsAsync replays every unsent group with a bounded number of sends in flight, and the
 * static GetAllAsync overloads list groups with search and per-user access filters applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;

namespace EntityCache.Business
{

    public class CusGroupBusiness : BaseBusiness<CusGroupBusiness>, ICusGroup, IDeliverableEntity, IHasGuid
    {
        /// <summary>
        /// Customers of this group, filled lazily by GetCustomers; once it is non-null it is
        /// returned as it is.
        /// </summary>
        private IEnumerable<CusCompactBusiness> customers;
        /// <summary>
        /// Resolved again on every access from the cache registered for ContextGuid, so it follows
        /// whatever that cache currently holds.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        public override string ContextGuid { get; set; }

        public Guid Guid { get; set; }
        public string Description { get; set; }
        public string Name { get; set; }
        public bool Special { get; set; }
        public bool Status { get; set; }

        /// <summary>
        /// Falls back to ParentDefaults.MoeinCoding.CLSMoein9 whenever the backing field is
        /// Guid.Empty, so assigning Guid.Empty brings the default back on the next read.
        /// </summary>
        public Guid MoeinDefaultGuid
        {
            get
            {
                if (_defaultMoeinGuid == Guid.Empty)
                {
                    _defaultMoeinGuid = PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein9;
                }
                return _defaultMoeinGuid;
            }
            set { _defaultMoeinGuid = value; }
        }

        ///<summary>
        ///<para>گروه تفصیلی اشخاص</para>
        ///</summary>
        public EnCustomerGroupType Type { get; set; }
        public Guid TafsilGroupGuid { get; set; }

        /// <summary>
        /// Set when the object is constructed; nothing in this class updates it afterwards.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        /// <summary>
        /// Expression-bodied, so the string is parsed again on every read; no member of this class
        /// reads it.
        /// </summary>
        public static Guid DefaultTafsilLevelGuid => Guid.Parse("6db9aa94-1a33-4a0a-dfd8-8f30a23fb3ff");

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public bool IsChecked { get; set; }

        /// <summary>
        /// Per-instance, so it lets one Send2ServerAsync run at a time for the same object, while
        /// different groups can send in parallel.
        /// </summary>
        private readonly SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);

        public CusGroupBusiness(string contextGuid) => ContextGuid = contextGuid;

        /// <summary>
        /// Replaced on every Send2ServerAsync call after the previous source is cancelled, so only
        /// the newest send on this object keeps a live custom token.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        /// <summary>
        /// Looks up the detail group by TafsilGroupGuid in the same context; CheckValidationAsync
        /// calls the synchronous twin below to test that the group exists.
        /// </summary>
        public async Task<TafsilGroupBusiness> GetTafsilGroupAsync(CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return await TafsilGroupBusiness.GetAsync(ContextGuid, TafsilGroupGuid, token, tranName);
        }

        public TafsilGroupBusiness GetTafsilGroup(CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return TafsilGroupBusiness.Get(ContextGuid, TafsilGroupGuid, token, tranName);
        }

        private Guid _defaultMoeinGuid = Guid.Empty;

        /// <summary>
        /// The contextGuid, system and status arguments only matter on the first call. Later calls
        /// return the stored sequence, a deferred filter on GroupGuid == Guid over the first
        /// fetched list. If GetAllAsync returns null the field stays null, and the next call
        /// fetches again.
        /// </summary>
        public async Task<IEnumerable<CusCompactBusiness>> GetCustomers(string contextGuid, EnSystem system, bool? status, CancellationToken token)
        {
            return customers ??= (await CusCompactBusiness.GetAllAsync(contextGuid, system, token, null, null, status))?.Where(w => w.GroupGuid == Guid);
        }

        /// <summary>
        /// Collects errors instead of throwing. When autoFixValidationErrorsCount is positive, a
        /// fixable problem is repaired and the method calls itself with the count reduced by one,
        /// merging that result and returning straight away, so the count caps how many repairs are
        /// tried.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, short autoFixValidationErrorsCount, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // An empty name is reported but does not stop the detail-group and duplicate
                // checks below.
                if (string.IsNullOrEmpty(Name))
                {
                    ret.AddError(system, "وارد کردن عنوان گروه الزامی است", nameof(Name));
                }

                // The empty-guid error is skipped only when an auto-fix will follow, that is, when
                // the count is positive and the system is not Mobile, the same condition tested
                // below.
                if (TafsilGroupGuid == Guid.Empty && (autoFixValidationErrorsCount <= 0 || system == EnSystem.Mobile))
                {
                    ret.AddError(system, "لطفا گروه تفصیلی را انتخاب نمایید", nameof(TafsilGroupGuid));
                }

                // Runs even when TafsilGroupGuid is empty, so an empty guid that is not fixed
                // reports both the "select a group" error and the "not valid" error.
                if (GetTafsilGroup(token, tranName) == null)
                {
                    // Auto-fix replaces the missing detail group with
                    // TafsilLevelGuids.PersonsAndCompany, records the old and new guids as
                    // information, and validates again. Mobile never gets this repair.
                    if (autoFixValidationErrorsCount > 0 && system != EnSystem.Mobile)
                    {
                        var currentTafsilGroupGuid = TafsilGroupGuid;
                        TafsilGroupGuid = PacketParser.DefaultsCoding.ParentDefaults.TafsilLevelGuids.PersonsAndCompany;
                        ret.AddInformation($@"گروه تفصیلی در دیتابیس موجود نیست
CurrentTafsilGroupGuid:{currentTafsilGroupGuid}
UpdatedGroupGuid:{TafsilGroupGuid}");
                        ret.AddReturnedValue(await CheckValidationAsync(system, (short)(autoFixValidationErrorsCount - 1), token, tranName));
                        return ret;
                    }

                    ret.AddError(system, $@"گروه تفصیلی معتبر نیست
{TafsilGroupGuid}", "");
                }

                // Looks up a group by name. A match with a different Guid is a duplicate, while a
                // match with this object's own Guid is this group being saved again.
                var obj = await GetAsync(ContextGuid, Name, token);
                if (obj != null && obj.Guid != Guid)
                {
                    // Unlike the detail-group fix, this repair also runs for Mobile. For example,
                    // with a count of 2 and a duplicate name "A", the name becomes "A_2" and is
                    // checked with 1. If that is also taken it becomes "A_2_1" and is checked with
                    // 0, and a further clash then adds the duplicate error.
                    if (autoFixValidationErrorsCount > 0)
                    {
                        Name = $@"{Name}_{autoFixValidationErrorsCount}";
                        ret.AddReturnedValue(await CheckValidationAsync(system, (short)(autoFixValidationErrorsCount - 1), token, tranName));
                        return ret;
                    }
                    ret.AddError(system, "گروه " + Name + " تکراری می باشد", "dup");
                }
            }
            catch (Exception e)
            {
                // An exception is turned into an error on the result rather than thrown to the
                // caller.
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Errors are written to the log for every system except Mobile, including errors
                // merged from the recursive calls.
                if (ret.HasError && system != EnSystem.Mobile)
                {
                    Log.Error($@"CusGroup Validation Has Error:" + ret.GetErrorMessage());
                }
            }
            return ret;
        }

        /// <summary>
        /// Validates and stores this group in the repository and can then push it to the server. An
        /// empty tranName makes the method own a fresh transaction and finalize it. A given
        /// tranName joins the caller's transaction and leaves it open.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool send2Server,
            short autoFixValidationErrorsCount, Priority priority = Priority.Urgent,
            bool awaitOnSemaphore = true, bool await4Send = false, short tryCount = 10, string tranName = "",
            CancellationToken token = new CancellationToken())
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;

            try
            {
                // Sending is only attempted when the caller asks for it and the context's buffer
                // is enabled.
                send2Server = send2Server && ClsCache.GetCache(ContextGuid).BufferEnable;
                {
                    // _databaseSemaphore is static, so this save is serialized with every other
                    // SaveAsync and SaveRangeForHesabyarAsync call on any group. awaitOnSemaphore
                    // is passed to the guard to decide whether it waits.
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $@"CusGroupBusiness/SaveAsync", 60000, token))
                    {
                        if (dis.Token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        if (autoTran)
                        {
                            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                                .AccDatabaseManager.BeginTransactionAsync(tranName));
                        }
                        // Set even when joining a caller's transaction, but it is only read
                        // together with autoTran, so a borrowed transaction is never finalized
                        // here.
                        transactionHasBeenCreated = true;
                        ret.AddReturnedValue(await CheckValidationAsync(system, autoFixValidationErrorsCount, token, tranName));

                        // On non-Mobile systems a validation error becomes an exception. The catch
                        // block logs it and adds it to the result. Mobile instead gets the errors
                        // back unthrown.
                        if (system != EnSystem.Mobile)
                        {
                            ret.throwExceptionIfError();
                        }

                        if (ret.HasError)
                        {
                            return ret;
                        }

                        ret.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerGroup.SaveAsync(this, tryCount,
                                token, tranName));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, $@"system:{system}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // The transaction is finalized only if this call began it, and it is passed
                // ret.HasError so the outcome depends on whether any step failed.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }


                // Sending runs after the transaction is finalized and only if nothing failed. With
                // await4Send false it runs as a background task, and its result never reaches ret.
                if (!ret.HasError && send2Server)
                {
                    if (await4Send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }
                    else
                    {
                        Task.Run(() => Send2ServerAsync(token, system, priority));
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Deletes this group's row by Guid through the repository. The transaction handling is the
        /// same as in SaveAsync, but with no semaphore and no validation.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10,
            CancellationToken token = new CancellationToken(), string tranName = "")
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
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                ret.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerGroup.RemoveAsync(Guid, tryCount,
                        token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // The transaction is finalized whenever it was self-created, even if
                // BeginTransactionAsync itself reported an error.
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }

        /// <summary>
        /// Saves items one after another by calling SaveAsync on each and merges every result, so
        /// one failed item does not stop the rest. A shared tranName places them all in the
        /// caller's transaction. An empty one makes each item use its own.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system,
            IEnumerable<CusGroupBusiness> lst, short autoFixValidationErrorsCount, bool send2Server,
            Priority priority = Priority.Urgent, short tryCount = 10, string tranName = "",
            CancellationToken token = new CancellationToken(), Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                {
                    // A null or empty list returns an empty result, though the finally block still
                    // reports final progress.
                    if ((!(lst?.Any() ?? false)))
                    {
                        return ret;
                    }
                    var current = 0;
                    foreach (var item in lst)
                    {
                        current++;
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        ret.AddReturnedValue(await item.SaveAsync(system, send2Server, autoFixValidationErrorsCount, priority, tryCount: tryCount, token: token, tranName: tranName));

                        // Before each report the previous report's token is cancelled and a new
                        // one is issued, and it is passed to PercenteCompletedEventArgs. Because
                        // lst.Count() runs on every report, a lazy sequence is enumerated again
                        // each time.
                        if (percentCompleted != null)
                        {
                            invokeToken?.Cancel();
                            invokeToken = new CancellationTokenSource(60000);
                            var invokeTkn = invokeToken.Token;

                            percentCompleted(new PercenteCompletedEventArgs(lst.Count(), current, item.Name, invokeTkn));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Always sends a final total-of-total report with an empty name on a background
                // task, even after cancellation or an exception. For example, if 3 of 10 items
                // were saved before cancellation, the event still reads 10 of 10.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;

                    Task.Run(() =>
                        percentCompleted(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "",
                            invokeTkn)));
                }
            }
            return ret;
        }

        /// <summary>
        /// Each word of search narrows the list further, so all words must appear in Name. For
        /// example, "ab cd" keeps only groups whose names contain both "ab" and "cd". line records
        /// the last step reached, for the error log.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<IEnumerable<CusGroupBusiness>>> GetAllAsync(string contextGuid, EnSystem system,
            string search, bool? status = true, string tranName = "", CancellationToken token = new CancellationToken())
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<IEnumerable<CusGroupBusiness>>();

            var line = 0;
            try
            {
                if (string.IsNullOrEmpty(search))
                {
                    search = "";
                }
                line = 1;
                {
                    // Calls the overload below with isLoadWithGuidEmpty left true, so the
                    // placeholder "all groups" entry is included and can itself be filtered out by
                    // the search.
                    ret.value = await GetAllAsync(contextGuid, system, status, token: token, tranName: tranName);
                }
                line = 2;
                {
                    // The separator set covers spaces, slashes, brackets, punctuation and the
                    // Persian question mark and comma, so those characters split words instead of
                    // being searched for.
                    var searchSplited = search?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")?.ToList();
                    line = 3;
                    if (searchSplited?.Count > 0)
                    {
                        line = 4;
                        foreach (var item in searchSplited)
                        {
                            line = 5;
                            if (!string.IsNullOrEmpty(item) && item.Trim() != "")
                            {
                                line = 6;
                                // Filters are deferred, and each word is normalized with FixString
                                // before the Contains test, while Name is compared as stored.
                                ret.value = ret.value.Where(x => x.Name.Contains(item.FixString()));
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // On cancellation the whole result is null, not a result carrying an error, so
                // callers must test for null.
                ret = null;
            }
            catch (Exception e)
            {
                Log.Error(e, $@"#Line_{line}");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Builds the list in this order: an optional placeholder entry, the repository's groups
        /// sorted by Name, the status filter, then the access filter. A null or empty contextGuid
        /// and cancellation both return null, while any other exception is logged and returns an
        /// empty list.
        /// </summary>
        public static async Task<IEnumerable<CusGroupBusiness>> GetAllAsync(string contextGuid, EnSystem system, bool? status = true, bool isLoadWithGuidEmpty = true, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            var line = 0;
            try
            {
                if (string.IsNullOrEmpty(contextGuid))
                {
                    return null;
                }

                IEnumerable<CusGroupBusiness> ret = new List<CusGroupBusiness>();
                line = 1;
                // The placeholder keeps the default Guid.Empty and has Status true, so a status
                // filter of false removes it, and ApplyAccessAsync keeps it on purpose.
                if (isLoadWithGuidEmpty)
                {
                    ((List<CusGroupBusiness>)ret).Add(new CusGroupBusiness(contextGuid) { Name = "[کلیه گروه ها]", Description = "تمام گروه ها", Status = true });
                }
                line = 2;
                {
                    var list = (await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.GetAllAsync(token, tranName))?.OrderBy(p => p.Name).ToList();
                    line = 3;
                    if (list != null && list.Any())
                    {
                        ((List<CusGroupBusiness>)ret).AddRange(list);
                    }
                }
                line = 4;
                // A null status leaves both active and inactive groups in the list.
                if (status != null)
                {
                    ret = ret?.Where(p => p.Status == status.Value);
                }
                line = 5;
                return await ApplyAccessAsync(contextGuid, system, ret, token, tranName);
            }
            catch (OperationCanceledException)
            {
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e, $@"1_ #Line_{line}");
                return new List<CusGroupBusiness>();
            }
        }

        /// <summary>
        /// An empty guid returns a completed null task without touching the repository. The name
        /// and ResendNotSentsAsync's use suggest a read past the cache, though that depends on the
        /// repository.
        /// </summary>
        public static Task<CusGroupBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return guid != Guid.Empty ? ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.GetFromDatabaseAsync(guid, token, tranName) : Task.FromResult<CusGroupBusiness>(null);
        }

        /// <summary>
        /// Unlike GetFromDatabaseAsync and Get, this passes an empty guid on to the repository.
        /// </summary>
        public static Task<CusGroupBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.GetAsync(guid, token, tranName);
        }

        public static Task<int> DbCountAsync(string contextGuid, bool? status = null, CancellationToken token = new CancellationToken(),
            string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.DbCountAsync(status, token, tranName);
        }

        public static CusGroupBusiness Get(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return guid != Guid.Empty ? ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.Get(guid, token, tranName) : null;
        }

        public static Task<CusGroupBusiness> GetAsync(string contextGuid, string Name, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.GetAsync(Name, token, tranName);
        }

        /// <summary>
        /// An empty group guid counts as 0 without querying.
        /// </summary>
        public static Task<int> CountInGroupActiveAsync(string contextGuid, Guid selectedGroupGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return selectedGroupGuid != Guid.Empty ? ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.CountInGroupActiveAsync(selectedGroupGuid, token, tranName) : Task.FromResult(0);
        }

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerGroup;
        }

        /// <summary>
        /// Stores a server SaveResponse for this group through the repository, with the same
        /// own-or-join transaction rule as SaveAsync. A cancellation is added to the result without
        /// being logged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = new CancellationToken(), short tryCount = 10, string tranName = "")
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
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ICustomerGroup.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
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
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
                }
            }
            return ret;
        }

        /// <summary>
        /// An instance wrapper that ignores this object's state and forwards to the static method.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 5)
        {
            return await ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// Reports progress on the context's CustomerGroup sync client when there is one. The final
        /// status is set in finally, so it is always updated to failed or success.
        /// client.FinalStatus points at the live result object.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token, string tranName, short maxParalelTask = 5)
        {
            using var monitor = new JaegerMonitor();
            short line = 0;
            var ret = new ReturnedSaveFuncInfo();
            ISendData2Server client = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.CustomerGroup;
            try
            {
                if (client != null)
                {
                    client.ShortMessage = "در حال ارسال گروه اشخاص";
                    client.Status = SyncStatus.Syncing;
                    client.FinalStatus = ret;
                    client.Group = SyncPart.Person;
                }

                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                // A missing cache or buffer token counts as offline and returns an error before
                // any data is read.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                {
                    return ret.AddError(EnSystem.WareHouseWeb, "کش آنلاین نیست!!!!", "");
                }
                line = 5;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup == null)
                {
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.ICustomerGroup is null");
                }
                // A null list from the repository becomes empty, so the count and the
                // already-synced message below see 0.
                var notSents = await ClsCache.GetCache(contextGuid).CacheRepository.ICustomerGroup.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                if (client != null)
                {
                    client.TotalCount = notSents?.Count ?? 0;
                }
                line = 6;
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if ((!(notSents?.Any() ?? false)))
                {
                    return ret.AddInformation($@"گروه اشخاص سینک هستند. تعداد گروه اشخاص سینک شده:{notSents?.Count ?? 0}");
                }
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                IList<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();

                var current = 0;

                if (notSents != null && notSents.Any())
                {
                    foreach (var guid in notSents)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        current++;
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // Each group is loaded again here. Missing rows and rows already Delivered
                        // or in Validation are skipped, the latter with an information note, so
                        // they are not sent twice.
                        var obj = await CusGroupBusiness.GetFromDatabaseAsync(contextGuid, guid: guid, token: token, tranName: tranName);
                        if (client != null)
                        {
                            client.ShortMessage = $"گروه اشخاص جاری:{obj?.Name}";
                            client.Count = current;
                        }
                        if (obj == null)
                        {
                            continue;
                        }
                        if (obj.ServerStatus == ServerStatusForClient.Delivered ||
                            obj.ServerStatus == ServerStatusForClient.Validation)
                        {
                            ret.AddInformation($@"current status on database is delivered!
EntityType: CusGroup 
EntityGuid:{obj?.Guid ?? Guid.Empty}
EntityName:{obj?.Name}");
                            continue;
                        }
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // Keeps at most maxParalelTask sends in flight. For example, with 5,
                        // adding the fifth task waits for any one to finish, stores its result and
                        // removes it before the loop continues. Sends started here always report
                        // EnSystem.WareHouseWeb.
                        tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.WareHouseWeb), token));
                        if (tasks.Count >= maxParalelTask)
                        {
                            var finishedTask = await Task.WhenAny(tasks);
                            var result = await finishedTask;
                            ret.AddReturnedValue(result);
                            tasks.Remove(finishedTask);
                        }
                    }
                }
                // Waits for the sends still running and merges their results. A cancellation
                // before this point returns early without awaiting tasks already started.
                ret.AddReturnedValue(await Task.WhenAll(tasks));
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                tasks = null;
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception e)
            {
                Log.Error(e, $"Line:{line}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (client != null)
                {
                    if (ret.HasError)
                    {
                        client.ShortMessage = "با شکست مواجه شد";
                        client.Status = SyncStatus.Failed;
                    }
                    else
                    {
                        client.ShortMessage = "با موفقیت انجام شد.";
                        client.Status = SyncStatus.Success;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Sends only this group and waits for the server's answer. If the answer has no error and
        /// carries a value, it is stored through SetSaveResultAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system,
            Priority priority = Priority.Urgent)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                {
                    // Cancels the custom token of any earlier send on this instance before
                    // creating a new one. Both the caller's token and the new token go to the
                    // guard, whose returned token is checked below.
                    _sendToken?.Cancel();
                    _sendToken = new CancellationTokenSource();
                    var customCancelToke = _sendToken.Token;
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true,
                               $@"CusGroupBusiness/Send2ServerAsync", 60000, token, customCancelToke))
                    {
                        if (dis.Token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        // The group is mapped into a new WebCusGroup and wrapped as a one-item
                        // save request.
                        var paks = WebCusGroup.GenerateSaveRequest(new List<WebCusGroup>
                        {
                            await CusGroupMapper.Instance.MapAsync(ContextGuid, this, new WebCusGroup(), token: token)
                        });
                        if (dis.Token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        // The waiter is created for this Guid before the send is queued. It is
                        // bound to the guard's token and given 300000.
                        using var waiter = new CusGroupWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000);
                        // Queued on a background task, so this method waits only through the
                        // waiter, and exceptions from SendData are not observed here.
                        Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                        var result = await waiter.WaitForSaveResponse("CusGroupBusinessWaiter");
                        ret.AddReturnedValue(result);
                        if (!ret.HasError)
                        {
                            if (result?.value != null)
                            {
                                ret.AddReturnedValue(await SetSaveResultAsync(result.value, token));
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Filters only for Mobile. Other systems, and a Mobile context with no current cashier,
        /// get the list unchanged. For a cashier's user, the allowed detail groups restrict the
        /// list, and special groups are removed unless the user has
        /// Customer_DastrasiBeAshkhaseKhas.
        /// </summary>
        private static async Task<IEnumerable<CusGroupBusiness>> ApplyAccessAsync(string contextGuid, EnSystem system, IEnumerable<CusGroupBusiness> ret, CancellationToken token, string tranName)
        {
            try
            {
                if (system != EnSystem.Mobile)
                {
                    return ret;
                }
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token);
                if (currentCashier == null)
                {
                    return ret;
                }
                var user = await currentCashier?.GetUserAsync(token, tranName);
                if (user.UserAccess.TafsilGroupGuid?.Any() ?? false)
                {
                    // The Guid.Empty test keeps the placeholder "all groups" entry no matter which
                    // detail groups are allowed.
                    ret = ret?.Where(p => user.UserAccess.TafsilGroupGuid.Contains(p.TafsilGroupGuid) || p.Guid == Guid.Empty);
                }

                if (!user.UserAccess.Customers.Customer_DastrasiBeAshkhaseKhas)
                {
                    ret = ret?.Where(p => !p.Special);
                }

                // Materialized so the closures over user are evaluated once, here, rather than on
                // every enumeration by callers.
                ret = ret?.ToList();
            }
            catch (Exception e)
            {
                // Logs and rethrows, so GetAllAsync decides the result: null for cancellation, an
                // empty list otherwise.
                Log.Error(e,"");
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Stores a batch of WebCusGroup items in one self-created transaction under the same
        /// static semaphore as SaveAsync. The items go straight to the repository without
        /// CheckValidationAsync.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> SaveRangeForHesabyarAsync(string contextGuid, IEnumerable<WebCusGroup> items, CancellationToken token)
        {
            var tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, $@"CusGroupBusiness/SaveRangeForHesabyarAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // If beginning the transaction fails, the method returns at once, but finally
                    // still finalizes the named transaction with the error flag.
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
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Runs on every path, including a cancelled guard where no transaction was begun.
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }

        /// <summary>
        /// Shared by all instances and both static save paths, with a count of 1, so only one such
        /// database write for customer groups runs at a time across the process.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
