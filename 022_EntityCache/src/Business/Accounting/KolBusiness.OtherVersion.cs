/*
 * Defines the KolBusiness entity, which is identified by a Guid and belongs to a group Guid. It
 * loads records through the IKol repository of the cache registered for its context string. It
 * derives the allowed code range from the group's code, padded to the KolLen setting. It validates
 * and saves records inside a transaction. It pushes records to the server and records the server's
 * save response. Saves from every instance, including the static range saves, queue on one static
 * database semaphore. Resend passes queue on a second static semaphore. Sends of a single object
 * queue on that object's own semaphore and cancellation source.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Utilities;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DatabaseLayer.Helpers;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// KolBusiness holds an entity's fields together with static helpers that resolve the
    /// per-context cache through ClsCache.GetCache(contextGuid). Each instance keeps its
    /// ContextGuid, so instance methods always work against the cache it was created for.
    /// </summary>
    public class KolBusiness : BaseBusiness<KolBusiness>, IKol
    {
        #region BaseFactory
        // چند وظیفه ای نبودن برای ذخیره روی دیتابیس الزامی است
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(initialCount: 1, maxCount: 1);
        /// <summary>
        /// This semaphore is per instance, so only sends of the same object wait on each other in
        /// Send2ServerAsync. Different objects can be sent in parallel, which ResendNotSents relies
        /// on.
        /// </summary>
        SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(initialCount: 1, maxCount: 1);
        /// <summary>
        /// This semaphore is static, so only one ResendNotSents pass runs at a time across all
        /// contexts and instances.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(initialCount: 1, maxCount: 1);
        /// <summary>
        /// Send2ServerAsync replaces this source on every call after cancelling the old one, so a
        /// newer send of this object cancels an older send that is still waiting.
        /// </summary>
        CancellationTokenSource _sendToken = new CancellationTokenSource();
        Guid _guid;
        // متن معرف هر رکورد
        public Guid Guid
        {
            get
            {
                return _guid;
            }
            // A Guid can be assigned once, from empty to any value. Reassigning the same value is
            // allowed. A change to a different value is caught and logged rather than thrown, so
            // the old Guid stays in place and the caller sees no exception.
            set
            {
                try
                {
                    if (_guid == Guid.Empty || _guid == value)
                        _guid = value;
                    else
                        throw new InvalidOperationException($"change MoeinGuid from ({_guid}) to ({value}) is not valid!");
                }
                catch (Exception ext_e)
                {
                    Log.Error(ext_e, "");
                }
            }
        }
        Guid _groupGuid;
        public Guid GroupGuid
        {
            get
            {
                return _groupGuid;
            }
            // The setter goes through SetGroupGuid with EnSystem.General, which never restricts
            // changes. Only an explicit call with EnSystem.Client guards an existing group.
            set
            {
                SetGroupGuid(EnSystem.General, value);
            }
        }

        /// <summary>
        /// For EnSystem.Client, a non-empty group cannot be replaced by a different one. The
        /// InvalidOperationException is caught and logged, so the assignment is skipped and the old
        /// group remains. Any other system value, or an empty current group, lets the value
        /// through.
        /// </summary>
        public void SetGroupGuid(EnSystem system, Guid value)
        {
            try
            {
                if (system == EnSystem.Client && _groupGuid != Guid.Empty && _groupGuid != value)
                    throw new InvalidOperationException($"HesabGroupGuid change from ({_groupGuid}) to ({value})");
                _groupGuid = value;
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
            }
        }
        string _name = "";
        public string Name
        {
            get
            {
                return _name;
            }
            // A non-null value is trimmed and passed through FixString. Null is stored as null,
            // which replaces the empty default. CheckValidationAsync calls Name.Trim() on this
            // value.
            set
            {
                _name = value == null ? value : value.Trim().FixString();
            }
        }
        public DateTime Modified { get; set; } = DateTime.Now;
        public ENMahiat Mahiat { get; set; }
        public int Code { get; set; }
        public bool Status { get; set; }
        string _description = "";
        public string Description
        {
            get
            {
                return _description;
            }
            // Description follows the same trim-and-FixString rule as Name. CheckValidationAsync
            // later turns a null or empty Description back into "".
            set
            {
                _description = value == null ? value : value.Trim().FixString();
            }
        }
        public bool System { get; set; }
        public decimal Account { get; set; }
        DateTime dateM = DateTime.Now;
        public DateTime DateM
        {
            get
            {
                return dateM;
            }
            // Values more than 100 years before or after the current time are replaced with
            // DateTime.Now instead of being stored. For example, DateTime.MinValue becomes the
            // current time.
            set
            {
                if (value < DateTime.Now.AddYears(100) && value > DateTime.Now.AddYears(-100))
                    dateM = value;
                else
                    dateM = DateTime.Now;
            }
        }
        /// <summary>
        /// The getter maps ServerStatus to an image. Delivered and ServerDeliverySeen share one
        /// image. NotSent and any unlisted enum value fall to the default image. Null is returned
        /// only if the lookup throws.
        /// </summary>
        public byte[] ServerStatusImage
        {
            get
            {
                try
                {
                    switch (ServerStatus)
                    {
                        case ServerStatusForClient.Delivered:
                        case ServerStatusForClient.ServerDeliverySeen:
                            return ImageResourceManager.ServerStatusDelivered;
                        case ServerStatusForClient.DeliveryFailed:
                            return ImageResourceManager.ServerStatusDeliveryFailed; ;
                        case ServerStatusForClient.Sent:
                            return ImageResourceManager.ServerStatusSent;
                        case ServerStatusForClient.SentError:
                            return ImageResourceManager.ServerStatusSentError;
                        case ServerStatusForClient.NotSent:
                        default:
                            return ImageResourceManager.ServerStatusNone;
                    }
                }
                catch (Exception ext_e)
                {
                    Log.Error(ext_e, "");
                }
                return null;
            }
        }
        public byte[] GardeshHesab { get; set; }
        private ServerStatusForClient _ServerStatus;
        public ServerStatusForClient ServerStatus
        {
            get { return _ServerStatus; }
            set
            {
                _ServerStatus = value;
            }
        }

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion
        /// <summary>
        /// The database manager is resolved on every access from the cache for ContextGuid.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        public override string ContextGuid { get; set; }
        public KolBusiness(string contextGuid) : base()
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// This overload looks a record up by Guid through the cache repository. Unlike Get, it
        /// does not short-circuit an empty Guid.
        /// </summary>
        public static Task<KolBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetAsync(guid, token: token, tranName: tranName);
        }
        /// <summary>
        /// An empty Guid returns null without touching the cache.
        /// </summary>
        public static KolBusiness Get(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return guid == Guid.Empty ? null : ClsCache.GetCache(contextGuid).CacheRepository.IKol.Get(guid, token: token, tranName: tranName);
        }
        /// <summary>
        /// The lowest code allowed in a group is the group's code with zeros appended until it
        /// reaches KolLen digits. For example, group code 12 with KolLen 4 becomes "1200", which is
        /// 1200. A group code that already has KolLen or more digits is used unchanged. A missing
        /// group throws after logging.
        /// </summary>
        public static async Task<int> GetStartCodeAsync(string contextGuid, Guid groupGuid, CancellationToken token = default, string tranName = "")
        {
            var strCode = "";
            try
            {
                var group = await HesabGroupBusiness.GetAsync(contextGuid, groupGuid, token: token, tranName: tranName);
                if (group == null)
                    throw new NullReferenceException($"HesabGroup({groupGuid}) is not exists");
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token: token);
                strCode = group.Code.ToString();
                while (strCode.Length < setting.Sanads.KolLen)
                    strCode += "0";
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                throw;
            }
            return strCode.ParseToInt();
        }
        /// <summary>
        /// This mirrors GetStartCodeAsync but pads with nines. Group code 12 with KolLen 4 gives
        /// 1299, so codes 1200 to 1299 belong to that group.
        /// </summary>
        public static async Task<int> GetEndCodeAsync(string contextGuid, Guid groupGuid, CancellationToken token = default, string tranName = "")
        {
            var strCode = "";
            try
            {
                var group = await HesabGroupBusiness.GetAsync(contextGuid, groupGuid, token: token, tranName: tranName);
                if (group == null)
                    throw new NullReferenceException($"HesabGroup({groupGuid}) is not exists");
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token: token);
                strCode = group.Code.ToString();
                while (strCode.Length < setting.Sanads.KolLen)
                    strCode += "9";
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                throw;
            }
            return strCode.ParseToInt();
        }
        /// <summary>
        /// The start and end codes are computed and passed to the repository, which returns the
        /// next free code in that range. A result of zero or less is treated as "none found", and
        /// the start code is returned instead, for example 1200 for group 12. Errors are logged and
        /// rethrown.
        /// </summary>
        public static async Task<int> NextCodeInGroupAsync(string contextGuid, Guid groupGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var repository = ClsCache.GetCache(contextGuid).CacheRepository.IKol;
                var startCode = await GetStartCodeAsync(contextGuid, groupGuid, token: token, tranName: tranName);
                var endCode = await GetEndCodeAsync(contextGuid, groupGuid, token: token, tranName: tranName);
                var result = await repository.NextCodeInGroupAsync(
                    groupGuid,
                    startCode,
                    endCode,
                    token: token,
                    tranName: tranName);
                if (result <= 0)
                    result = await GetStartCodeAsync(contextGuid, groupGuid, token: token, tranName: tranName);
                return result;
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                throw;
            }
        }
        /// <summary>
        /// The method checks the upper bound first and then the lower bound, and each check reloads
        /// the group and settings. If the group is missing, the exception from the bound lookup is
        /// logged and rethrown instead of returning false.
        /// </summary>
        public async Task<bool> CheckCodeInRange(CancellationToken token = default)
        {
            try
            {
                if (Code > await GetEndCodeAsync(ContextGuid, GroupGuid, token: token))
                    return false;
                if (Code < await GetStartCodeAsync(ContextGuid, GroupGuid, token: token))
                    return false;
                return true;
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                throw;
            }
        }
        /// <summary>
        /// This overload looks a record up by its numeric code. CheckCodeValidationAsync uses it to
        /// detect another record that already holds the same code.
        /// </summary>
        public static Task<KolBusiness> GetAsync(string contextGuid, int codeKol, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetAsync(codeKol, tranName: tranName, token: token);
        }

        /// <summary>
        /// By default, only records with Status true are returned. Passing null for status lifts
        /// that filter in the repository call.
        /// </summary>
        public static Task<IEnumerable<KolBusiness>> GetAllAsync(string contextGuid, string search = "", CancellationToken token = default, bool? status = true, Guid? groupHesab = null, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetAllAsync(search: search, token: token, status: status, groupHesab: groupHesab, tranName: tranName);
        }
        public static Task<IEnumerable<KolBusiness>> GetAllBetweenCodesAsync(string contextGuid, long? code1 = null, long? code2 = null, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetAllBetweenCodesAsync(code1: code1, code2: code2, token: token, tranName: tranName);
        }

        /// <summary>
        /// The method saves this record and optionally sends it to the server. Send is enabled only
        /// when the caller asked for it, the cache buffer is enabled, and the system is not Server.
        /// Work runs under the static database semaphore with a 60-second value and the caller's
        /// token. The method opens its own transaction only when tranName is empty. It validates
        /// the record, optionally repairs the group, and then saves through the repository. Every
        /// step adds to ret, and the first error returns early, which lets the finally block decide
        /// the transaction's outcome.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool awaitOnSemaphore, bool updateAccount, short autoFixValidationErrorsCount, CancellationToken token, Priority priority, bool sendToServer, bool await4send = false, short tryCount = 10, string tranName = "")
        {
            // The line variable records the last step reached, and the catch block writes it into
            // the log entry.
            var line = 0;
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                sendToServer = (sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable && system != EnSystem.Server);
                // The token on the guard, rather than the caller's token alone, is checked before
                // any work is done inside the lock.
                using (var dis = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, jsonString: "KolBusiness/SaveAsync", 60000, tokens: new[] { token }))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    line = 200;
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeoutMiliSec: 60000));
                    line = 201;
                    transactionHasBeenCreated = true;
                    line = 202;
                    // A record with Status false is validated as a delete. On Client, that adds
                    // the group existence, Account, and child-count checks.
                    ret.AddReturnedValue(await CheckValidationAsync(token, tranName, autoFixValidationErrorsCount, system: system, isDeleteAction: !Status));
                    if (ret.HasError)
                        return ret;
                    line = 5; //بدلیل کلید خارجی در جدول حساب های تفصیلی قویا گروه حساب باید به روز باشد در سینک حساب کتاب بودن الزامی است
                    // The group repair runs only when auto-fixing is allowed. With
                    // autoFixValidationErrorsCount 0, an empty group has already failed validation
                    // above.
                    if (autoFixValidationErrorsCount > 0)
                        ret.AddReturnedValue(await FillGroupHesabAndTypeAsync(system, dis.Token));
                    if (ret.HasError)
                        return ret;
                    line = 6;
                    Console.WriteLine($"Kol HesabGroup Guid:{GroupGuid}");
                    // The repository save receives the same tranName, so it joins the transaction
                    // opened here or the one supplied by the caller.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IKol.SaveAsync(this, updateAccount, tryCount: tryCount, token: token, tranName: tranName));
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ext_e)
            {
                // When the cache for the context is missing or already disposed, the failure is
                // logged as a warning instead of an error. Either way, the exception is added to
                // ret.
                if (ClsCache.GetCache(ContextGuid)?.IsDisposed ?? true)
                    Log.Warning(ext_e, $"IsDisposed:{IsDisposed}//Line:{line}//ClsCache.GetCache(contextGuid).DatabaseManager is null{ClsCache.GetCache(ContextGuid)?.DatabaseManager == null}");
                else
                    Log.Error(ext_e, $"IsDisposed:{IsDisposed}//Line:{line}//ClsCache.GetCache(contextGuid).DatabaseManager is null{ClsCache.GetCache(ContextGuid)?.DatabaseManager == null}");
                ret.AddReturnedValue(ext_e);
            }
            finally
            {
                // The transaction is settled only if this call opened it; a caller that passes its
                // own tranName keeps control of commit or rollback, and nothing is sent for it
                // here; the account stays for the resend pass.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, withCommit: true));
                // The send starts only after the transaction has been settled and only when
                // nothing failed. When await4send is false, Task.Run starts the send without
                // awaiting it, so its result never reaches ret.
                if (!ret.HasError && sendToServer && autoTran)
                    if (await4send)
                        ret.AddReturnedValue(await Send2ServerAsync(token: token, system: system, priority: priority));
                    else
                        Task.Run(() => Send2ServerAsync(token: token, system: system, priority: priority));
            }
            return ret;
        }

        /// <summary>
        /// The method makes sure the record points at a group that exists. An empty GroupGuid is
        /// replaced with the DarayiJari default. If that group is not stored yet, it is created
        /// with Code 0 under the Darayi default type, and the type is created first when it is
        /// missing too. A non-empty GroupGuid that cannot be found is only redirected to the
        /// default Guid in this method.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> FillGroupHesabAndTypeAsync(EnSystem system, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            var line = 0;
            try
            {
                // Setting the group Guid before the lookup means the record already carries the
                // default group even if creating that group later fails.
                if (GroupGuid == Guid.Empty)
                {
                    line = 5;
                    SetGroupGuid(EnSystem.General, ParentDefaults.HesabGroupGuids.DarayiJari);
                    var groupDarayiJari = await HesabGroupBusiness.GetAsync(ContextGuid, ParentDefaults.HesabGroupGuids.DarayiJari, token: token);
                    line = 10;
                    if (groupDarayiJari == null)
                    {
                        line = 11;
                        groupDarayiJari = new HesabGroupBusiness(ContextGuid)
                        {
                            ContextGuid = ContextGuid,
                            Guid = ParentDefaults.HesabGroupGuids.DarayiJari,
                            Modified = DateTime.Now,
                            Name = "دارایی های جاری-ثبت اتومات",
                            Status = true,
                            Code = 0,
                            TypeGuid = ParentDefaults.HesabTypeGuids.Darayi
                        };
                        line = 15;
                        var typeDarayi = await HesabTypeBusiness.GetAsync(ContextGuid, ParentDefaults.HesabTypeGuids.Darayi, token: token);
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        line = 20;
                        if (typeDarayi == null)
                        {
                            line = 25;
                            typeDarayi = new HesabTypeBusiness(ContextGuid)
                            {
                                ContextGuid = ContextGuid,
                                Guid = ParentDefaults.HesabTypeGuids.Darayi,
                                Name = "دارایی - ثبت اتوماتیک"
                            };
                            line = 30;
                            // The type is saved before the group because the new group refers to
                            // it through TypeGuid.
                            ret.AddReturnedValue(await HesabTypeBusiness.SaveRangeAsync(token: token, lstItems: new List<HesabTypeBusiness> { typeDarayi }, tryCount: 10));
                        }
                        line = 40;
                        // The group save has no transaction name passed here. Its result, success
                        // or error, is merged into ret for the caller.
                        ret.AddReturnedValue(await groupDarayiJari.SaveAsync(system: system, token: token, updateOrginal: true, tryCount: 10));
                    }
                    line = 45;
                    return ret;
                }
                if (await HesabGroupBusiness.GetAsync(ContextGuid, GroupGuid, token: token) == null)
                {
                    line = 50;
                    // In this branch the default group Guid is assigned but not looked up or
                    // created.
                    SetGroupGuid(EnSystem.General, ParentDefaults.HesabGroupGuids.DarayiJari);
                }
            }
            catch (Exception ext_e)
            {
                ret.AddReturnedValue(ext_e);
                Log.Error(ext_e, $"#Line_{line}");
            }
            return ret;
        }

        /// <summary>
        /// The method returns the default record stored under the ClsKol8 Guid when it exists.
        /// Otherwise it builds that record with fixed values, Code 1, Delivered status and System
        /// true, and saves it. The save uses auto-fix 10 and no send. The token is the default
        /// token, so this path cannot be cancelled.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfoWithValue<KolBusiness>> SaveAsnadDaryaftaniDefaultsync(string contextGuid, EnSystem system)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<KolBusiness>();
            var token = default(CancellationToken);
            try
            {
                ret.value = await GetAsync(contextGuid, ParentDefaults.KolCoding.ClsKol8, token: token);
                // The Guid comparison guards against the repository returning a different record.
                // Only an exact match skips the save.
                if (ret.value != null && ret.value.Guid == ParentDefaults.KolCoding.ClsKol8)
                    return ret;
                ret.value = new KolBusiness(contextGuid)
                {
                    Account = 0,
                    Code = 1,
                    DateM = DateTime.Now,
                    DeliveryDate = DateTime.Now,
                    ContextGuid = contextGuid,
                    DeliveryId = 0,
                    DeliveryMessage = "",
                    DeliveryShortMessage = "",
                    Description = "",
                    Guid = ParentDefaults.KolCoding.ClsKol8,
                    Name = "اسناد دریافتنی",
                    HostRefrenced = "",
                    Mahiat = ENMahiat.Mandeh,
                    Modified = DateTime.Now,
                    ServerStatus = ServerStatusForClient.Delivered,
                    Status = true,
                    System = true
                };
                // The group is set with the caller's system value. On a freshly built object the
                // current group is empty, so even Client accepts it.
                ret.value.SetGroupGuid(system: system, ParentDefaults.HesabGroupGuids.DarayiJari);
                // On non-Client systems, CheckCodeValidationAsync replaces Code 1 with the next
                // free code in the group when another record already uses it. On Client, that case
                // fails validation.
                ret.AddReturnedValue(await ret.value.SaveAsync(system: system, awaitOnSemaphore: true, updateAccount: false, autoFixValidationErrorsCount: 10, token: token, priority: Priority.Normal, sendToServer: false));
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                ret.AddReturnedValue(ext_e);
            }
            return ret;
        }

        internal static Task<int> CountChilderenNotZeroAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IKol.CountChilderenNotZeroAsync(guid, token: token, tranName: tranName);
        }

        /// <summary>
        /// Each item is saved one after another through SaveAsync, and all results are merged into
        /// one ret. A failing item does not stop the loop. With an empty tranName, every item gets
        /// its own transaction, so earlier successes stay committed. A null or empty list returns
        /// an empty result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<KolBusiness> lstHesabsListKol, bool sendToServer, Priority priority = Priority.Normal, bool updateAccount = false, short autoFixValidationErrorsCount = 0, bool awaitOnSemaphore = true, CancellationToken token = default, bool wait4Send = false, short tryCount = 10, string tranName = "", Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var invokeToken = new CancellationTokenSource();
                int current = 0;
                if (lstHesabsListKol == null || !lstHesabsListKol.Any())
                    return ret;
                foreach (var kol in lstHesabsListKol)
                {
                    current++;
                    var stopwatch = Stopwatch.StartNew();
                    ret.AddReturnedValue(await kol.SaveAsync(system: system, awaitOnSemaphore: true, updateAccount: updateAccount, autoFixValidationErrorsCount: autoFixValidationErrorsCount, token: token, priority: priority, sendToServer: sendToServer, await4send: wait4Send, tryCount: tryCount, tranName: tranName));
                    if (percentCompleted != null)
                    {
                        // Before each progress callback, the previous callback's token source is
                        // cancelled and replaced by a new one that expires after 60 seconds. Only
                        // the latest event carries a live token.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var token2 = invokeToken.Token;
                        // Count() enumerates the sequence again on every item. For a list of 3,
                        // the events report 1/3, 2/3 and 3/3 with each item's Name.
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(lstHesabsListKol.Count(), current, kol.Name, token: token2));
                    }
                }
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                ret.AddReturnedValue(ext_e);
            }
            return ret;
        }

        /// <summary>
        /// The method saves items received as WebKol in one batch. It always opens its own
        /// transaction and holds the same static semaphore as SaveAsync, so it never overlaps a
        /// single-record save. The finally block commits or rolls back depending on whether any
        /// step added an error.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> SaveRangeForHesabyarAsync(string contextGuid, IEnumerable<WebKol> items, CancellationToken token)
        {
            var tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(true, "KolBusiness/SaveRangeForHesabyarAsync", 60000, new[] { token }))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeoutMiliSec: 60000));
                    if (ret.HasError)
                        return ret;
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IKol.SaveRangeAsync(items, token: token, tranName: tranName));
                }
            }
            catch (OperationCanceledException ext_e)
            {
                // Cancellation is added to the result without being logged, unlike other
                // exceptions.
                ret.AddReturnedValue(ext_e);
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                ret.AddReturnedValue(ext_e);
            }
            finally
            {
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, withCommit: true));
            }
            return ret;
        }

        /// <summary>
        /// With the error flag set to true on Obsolete, any call site that uses this method fails
        /// to compile.
        /// </summary>
        [Obsolete("Apply access implemented on client side", true)]
        public static async Task<ReturnedSaveFuncInfo> KeepRangeAsync(string contextGuid, IEnumerable<Guid> select, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeoutMiliSec: 60000));
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IKol.KeepRangeAsync(select, tryCount: tryCount, token: token, tranName: tranName));
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                ret.AddReturnedValue(ext_e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, withCommit: true));
            }
            return ret;
        }
        /// <summary>
        /// Validation collects every problem into ret rather than stopping at the first one. An
        /// empty group is accepted when auto-fixing is enabled, because SaveAsync repairs it
        /// afterwards. The delete checks run only on Client. Code checks always run.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName, short autoFixValidationErrorsCount, EnSystem system, bool isDeleteAction)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(Name.Trim()))
                    ret.AddError(system: system, message: $"نام حساب کل معتبر نمی باشد", propertyName: "GroupGuid");
                if (GroupGuid == Guid.Empty && autoFixValidationErrorsCount <= 0)
                    ret.AddError(system: system, message: $"گروه حساب کل({GroupGuid}) معتبر نمی باشد\r\n{Guid}", propertyName: "GroupGuid");
                if (system == EnSystem.Client && isDeleteAction)
                {
                    // Both lookups run before the checks so that all three delete conditions are
                    // reported together.
                    var hesabGroup = await HesabGroupBusiness.GetAsync(ContextGuid, GroupGuid, token: token, tranName: tranName);
                    var count = await CountChilderenNotZeroAsync(ContextGuid, Guid, token: token, tranName: tranName);
                    // A missing group yields an empty Guid here, which differs from any non-empty
                    // GroupGuid and so produces the error.
                    if ((hesabGroup?.Guid ?? Guid.Empty) != GroupGuid)
                        ret.AddError(system, $"گروه حساب ({GroupGuid}) در جدول گروه حساب ها وجود ندارد.", "GroupGuid");
                    // A nonzero Account blocks deletion. This message is added without a system
                    // value, unlike the others.
                    if (Account != 0)
                        ret.AddError("حساب انتخاب شده به علت داشتن موجودی قابل حذف نمیباشد.");
                    if (count > 0)
                        ret.AddError(system, $"حساب انتخاب شده به علت داشتن {count}زیر حساب فعال  قابل حذف نمیباشد.");
                }
                ret.AddReturnedValue(await CheckCodeValidationAsync(system, token: token, tranName: tranName));
                // A null Description is normalized to "" here, so the record is saved with an
                // empty string.
                if (string.IsNullOrEmpty(Description))
                    Description = "";
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                ret.AddReturnedValue(ext_e);
            }
            finally
            {
                // Errors are logged here only for non-Client systems. On Client they are returned
                // to the caller without logging.
                if (ret.HasError && system != EnSystem.Client)
                    Log.Error("KolCheckValidation Has Error:" + ret.GetErrorMessage());
            }
            return ret;
        }

        /// <summary>
        /// Several code rules are checked here. Code must be positive. It must not belong to
        /// another record. On Client, it must have exactly KolLen digits and start with the group's
        /// code. For example, with group 12 and KolLen 4, 1205 passes, while 1305 and 120 fail. On
        /// other systems, a duplicate code is silently replaced with NextCodeInGroupAsync instead
        /// of being reported.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckCodeValidationAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token: token);
                var hesabGroup = await HesabGroupBusiness.GetAsync(ContextGuid, GroupGuid, token: token, tranName: tranName);
                if (Code <= 0)
                    ret.AddError(system: system, $"کد حساب کل معتبر نمی باشد", propertyName: "Code");
                var grp = await GetAsync(ContextGuid, Code, token: token, tranName: tranName);
                // A record found with the same Guid is this record itself, so saving an unchanged
                // code never counts as a duplicate.
                if (grp != null && grp.Guid != Guid)
                {
                    if (system == EnSystem.Client)
                        ret.AddError(system: system, $"کد حساب کل ({Name} - {Code}) تکراری می باشد\r\n"
                            + "کد تخصیص داده شده جاری مربوط به حساب کلی با نام ذیل میباشد:\r\n"
                            + grp.Name
                            + $"CurrentKolGuid:{Guid}\r\n"
                            + $"ExistsKolGuid:{grp.Guid}", propertyName: "Code");
                    else
                        Code = await NextCodeInGroupAsync(ContextGuid, GroupGuid, token: token, tranName: tranName);
                }
                var kolLen = setting.Sanads.KolLen;
                if (kolLen != Code.ToString().Length && system == EnSystem.Client)
                    ret.AddError(system: system, $"کد حساب کل ({Name} - {Code}) و طول آن {Code.ToString().Length}  می باشد که با تنظیمات کدینگ {kolLen} همخوانی ندارد", propertyName: "Code");
                // The prefix check compares digit strings, so group code 1 accepts any code
                // starting with 1, such as 1999.
                if (system == EnSystem.Client)
                {
                    var gcode = $"{hesabGroup.Code}";
                    if (!Code.ToString().StartsWith(gcode))
                        ret.AddError($"کد حساب کل({Name})-({Code}) با گروه حساب({hesabGroup.Code}-{hesabGroup.Name}) تطابق ندارد.");
                }

            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                ret.AddReturnedValue(ext_e);
            }
            finally
            {
                if (ret.HasError && system != EnSystem.Client)
                    Log.Error("KolBusiness Validation Has Error:" + ret.GetErrorMessage());
            }
            return ret;
        }
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IKol;
        }

        /// <summary>
        /// The method applies a server save response to the stored record through the repository.
        /// It uses its own transaction unless a tranName is supplied.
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
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeoutMiliSec: 60000));
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IKol.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException ext_e)
            {
                ret.AddReturnedValue(ext_e);
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                ret.AddReturnedValue(ext_e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, withCommit: true));
            }
            return ret;
        }
        /// <summary>
        /// The explicit interface member forwards to the static ResendNotSents, so sync code can
        /// trigger it through an instance.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ISyncFromClient2Server<KolBusiness>.ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask) => ResendNotSents(contextGuid, token, tranName, maxParalelTask);
        /// <summary>
        /// An empty Guid returns a completed null task without touching the cache. Other values are
        /// read through the repository's database lookup.
        /// </summary>
        public static Task<KolBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return guid == Guid.Empty ? Task.FromResult((KolBusiness)null) :
                ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetFromDatabaseAsync(guid, token: token, tranName: tranName);
        }
        /// <summary>
        /// The method resends every record the repository lists as not sent. It runs one pass at a
        /// time, and at most maxParalelTask sends are in flight together. Progress and the final
        /// status are written to the cache's send-progress object when that object exists. The
        /// outcome is returned as ret, and every failure is folded into it.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token = default, string tranName = "", short maxParalelTask = 5)
        {
            var monitor = new JaegerMonitor(operationName: nameof(ResendNotSents));
            try
            {
                int current = 0;
                var ret = new ReturnedSaveFuncInfo();
                var ISendData2Server = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Kol;
                // The flag is set only after WaitAsync succeeds, so the finally block releases the
                // semaphore only when this call actually holds it.
                var seccess = false;
                try
                {
                    await _resendToServerSemaphore.WaitAsync(token);
                    seccess = true;
                    if (ISendData2Server != null)
                    {
                        ISendData2Server.ShortMessage = $"در حال ارسال حساب های کل";
                        ISendData2Server.Status = SyncStatus.Syncing;
                        ISendData2Server.FinalStatus = ret;
                        ISendData2Server.Group = SyncPart.KolBusiness;
                    }
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // A cache without a buffer cancellation token is treated as offline, and the
                    // pass ends with an error.
                    if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                        return ret.AddError(EnSystem.Web, "کش آنلاین نیست!!!!");
                    current = 50;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    current = 51;
                    if (ClsCache.GetCache(contextGuid).CacheRepository.IKol == null)
                        throw new NullReferenceException($"{nameof(ClsCache)}.{nameof(ClsCache.GetCache)}(contextGuid) .CacheRepository.IKol is null");
                    current = 52;
                    var lstItems = (await ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetAllNotSentAsync(token: token, tranName: tranName)) ?? new List<Guid>();
                    current = 53;
                    if (ISendData2Server != null)
                        ISendData2Server.TotalCount = lstItems?.Count ?? 0;
                    current = 6;
                    if (lstItems == null || !lstItems.Any())
                        return ret.AddInformation($"حساب های کل سینک هستند. تعداد حساب های سینک شده:{lstItems?.Count ?? 0}");
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    var stasks = new List<Task<ReturnedSaveFuncInfo>>();
                    int count = 0;
                    if (lstItems != null && lstItems.Any())
                        foreach (var item in lstItems)
                        {
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();
                            count++;
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();
                            var obj = await GetFromDatabaseAsync(contextGuid, item, token: token, tranName: tranName);
                            if (ISendData2Server != null)
                            {
                                ISendData2Server.ShortMessage = $"حساب کل جاری:{obj?.Name}";
                                ISendData2Server.Count = count;
                            }
                            // A record that is missing from the database is skipped.
                            if (obj == null)
                                continue;
                            // Records already Delivered or ServerDeliverySeen in the database are
                            // reported as information and not resent.
                            if (obj.ServerStatus == ServerStatusForClient.Delivered || obj.ServerStatus == ServerStatusForClient.ServerDeliverySeen)
                            {
                                ret.AddInformation($"current status on database is delivered!\r\n" +
                                    $"EntityType: Kol \r\n" +
                                    $"EntityGuid:{obj?.Guid ?? Guid.Empty}\r\n" +
                                    $"EntityName:{obj?.Name}");
                                continue;
                            }
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();
                            stasks.Add(Task.Run(() => obj.Send2ServerAsync(token: token, EnSystem.Web), token));//بدلیل قفل بودن کش جدیدی باز نمی شود
                            // The window fills to maxParalelTask, then waits for any task to
                            // finish, merges its result, and drops it. With the default of 5, the
                            // sixth send starts only after one of the first five has completed. A
                            // value of 0 or less makes each send wait for itself, one by one.
                            if (stasks.Count >= maxParalelTask)
                            {
                                var xTask = await Task.WhenAny(stasks);
                                ret.AddReturnedValue(await xTask);
                                stasks.Remove(xTask);
                            }
                        }
                    // Sends still running after the loop are awaited together, and their results
                    // are merged into ret.
                    ret.AddReturnedValue((await Task.WhenAll(stasks)));
                }
                catch (OperationCanceledException ext_e)
                {
                    ret.AddReturnedValue(ext_e);
                }
                catch (Exception ext_e)
                {
                    Log.Error(ext_e, $"#Line_{current}\r\nCacheIsNullOrdisposed:{ClsCache.GetCache(contextGuid)?.IsDisposed ?? true}\r\nContextxGuid:{contextGuid}");
                    ret.AddReturnedValue(ext_e);
                }
                finally
                {
                    if (seccess)
                        _resendToServerSemaphore.Release();
                    // The final status depends only on ret.HasError, so a pass that ended with a
                    // cancellation error also shows as failed.
                    if (ISendData2Server != null)
                        if (ret.HasError)
                        {
                            ISendData2Server.ShortMessage = "با شکست مواجه شد";
                            ISendData2Server.Status = SyncStatus.Failed;
                        }
                        else
                        {
                            ISendData2Server.ShortMessage = "با موفقیت انجام شد.";
                            ISendData2Server.Status = SyncStatus.Success;
                        }
                }
                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// The method sends this record to the server and waits for the answer. It returns an empty
        /// result when the cache buffer is disabled. It cancels any earlier send of this object and
        /// takes the instance semaphore. It maps the record to WebKol and builds the save request.
        /// A waiter keyed by this Guid is created with a 300-second value before SendData is
        /// started without being awaited.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            var monitor = new JaegerMonitor();
            try
            {
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                    return ret;
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var innerToken = _sendToken.Token;
                // Both the caller's token and this send's own token go to the guard, so a newer
                // call on the same object can cancel this one through innerToken.
                using (var dis = await _sendToServerSemaphore.GaurdAsync(awaitOnSemapfore: true, jsonString: "KolBusiness/Send2ServerAsync", 60000, tokens: new[] { token, innerToken }))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    var lstToSave = new List<WebKol>();
                    lstToSave.Add(await KolMapper.Instance.MapAsync(ContextGuid, this, new WebKol(), token: token));
                    var pak = WebKol.GenerateSaveRequest(lstToSave);
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    using (var waiter = new KolWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, timeoutMiliSec: 300000))
                    {
                        Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(pak, priority: priority), token);
                        var saveResponse = await waiter.WaitForSaveResponse("KolBusinessWaiter");
                        ret.AddReturnedValue(saveResponse);
                        // The server's response is written back through SetSaveResultAsync only
                        // when it carries a value and nothing failed earlier. That step uses its
                        // own transaction.
                        if (!ret.HasError && saveResponse?.value != null)
                            ret.AddReturnedValue(await SetSaveResultAsync(saveResponse.value, token: token));
                    }
                }
            }
            catch (OperationCanceledException ext_e)
            {
                ret.AddReturnedValue(ext_e);
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                ret.AddReturnedValue(ext_e);
            }
            finally
            {
                monitor?.Dispose();
            }
            return ret;
        }



        /// <summary>
        /// The Guids are deleted through the repository, inside a transaction that is opened here
        /// when tranName is empty. No validation runs on this path, so the Account and child checks
        /// in CheckValidationAsync do not apply.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid, IEnumerable<Guid> items, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeoutMiliSec: 60000));

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IKol.DeleteRangeAsync(items, tryCount, token: token, tranName: tranName));

            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                ret.AddReturnedValue(ext_e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, withCommit: true));
            }
            return ret;
        }

        /// <summary>
        /// The method builds an unsaved record marked Edited, with the current dates, an optional
        /// group, an optional description, and a given or new Guid. Code and Name are left unset,
        /// so validation fails until the caller fills them in.
        /// </summary>
        public static async Task<KolBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system, Guid? groupHesabGuid = null, string description = "", Guid? guid = null, bool isSystem = false, string tranName = "")
        {
            KolBusiness objret = null;
            try
            {
                objret = new KolBusiness(contextGuid);
                objret.DateM = DateTime.Now;
                objret.Modified = DateTime.Now;
                objret.ChangeStatus = EntityChangeSt.Edited;
                objret.System = isSystem;
                // The group is set through SetGroupGuid with the caller's system. On a new object
                // it is always accepted, because the current group is empty.
                if ((groupHesabGuid ?? Guid.Empty) != Guid.Empty)
                    objret.SetGroupGuid(system, groupHesabGuid.Value);
                if (!string.IsNullOrEmpty(description))
                    objret.Description = description.FixString();
                if ((guid ?? Guid.Empty) != Guid.Empty)
                    objret.Guid = guid.Value;
                else
                    objret.Guid = Guid.NewGuid();
            }
            catch (Exception ext_e)
            {
                Log.Error(ext_e, "");
                throw;
            }
            return objret;
        }

        /// <summary>
        /// The method returns the raw bytes that the repository produces for the given Guid.
        /// </summary>
        public static async Task<byte[]> GetGardeshHesabAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return (await ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetGardeshHesabAsync(guid, token: token, tranName: tranName));
        }
    }
}
