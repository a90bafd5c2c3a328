/*
 * Represents one account record of the Kol kind and handles its lookups, code-range rules,
 * validated saving and synchronisation to a server. The static lookup methods pass through to
 * CacheRepository.IKol of the cache that ClsCache returns for a context id, so ContextGuid must be
 * set before any instance member touches the cache. SaveAsync runs CheckValidationAsync, which
 * calls CheckCodeValidationAsync. It may then fill in a default group, and it saves through the
 * repository inside a transaction under a process-wide semaphore. After that it may call
 * Send2ServerAsync, which maps the record to a WebKol packet, waits for the server's reply through
 * a KolWaiter and stores that reply with SetSaveResultAsync. ResendNotSents goes over records the
 * repository reports as not sent and pushes them with bounded parallelism.
 */
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Interfaces.Sync;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    public class KolBusiness : Core.BaseBusiness<KolBusiness>, IKol, ISyncFromClient2Server<KolBusiness>
    {
        /// <summary>
        /// Static, so one semaphore is shared by every instance: SaveAsync and
        /// SaveRangeForHesabyarAsync both go through it, which serialises these database writes
        /// across the whole process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance: two Send2ServerAsync calls on the same object cannot run their
        /// send-and-wait section at the same time, while different objects can.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static, so only one ResendNotSents pass runs at a time in the process, whatever context
        /// it was called for.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call after the old one is cancelled, so a newer send
        /// on the same instance cancels an older one still waiting on the semaphore or the reply.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        private Guid _guid;
        private Guid _groupGuid;
        private string _name = "";
        private string _description = "";
        /// <summary>
        /// Backing field for DateM; it starts at the creation time, so a record that never has
        /// DateM set still holds a date in the accepted range.
        /// </summary>
        private DateTime dateM = DateTime.Now;

        public DateTime Modified { get; set; } = DateTime.Now;

        /// <summary>
        /// Resolved again on each access from ClsCache by ContextGuid rather than stored, so it
        /// follows whatever cache is currently registered for that id.
        /// </summary>
        public override IDatabaseManager DatabaseManager
        {
            get
            {
                return ClsCache.GetCache(ContextGuid).AccDatabaseManager;
            }
        }
        public override string ContextGuid { get; set; }

        public Guid Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                // The identity can be set once: the setter accepts the value while the field is
                // still empty or when the same value is written again. Any other change raises an
                // exception inside the try, which is logged; the old value stays and the caller
                // sees no error.
                try
                {
                    if (_guid == Guid.Empty || _guid == value)
                    {
                        _guid = value;
                    }
                    else
                    {
                        throw new InvalidOperationException($"change MoeinGuid from ({_guid}) to ({value}) is not valid!");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Null is kept as null; any other value is trimmed and then passed through
                // PacketParser.Text.FixString before it is stored.
                _name = value != null ? PacketParser.Text.FixString(value.Trim()) : null;
            }
        }

        public Guid GroupGuid
        {
            get
            {
                return _groupGuid;
            }
            set
            {
                // Goes through SetGroupGuid as EnSystem.Client, so assigning the property never
                // rejects a change; only an explicit ServerAsClient call is guarded.
                SetGroupGuid(EnSystem.Client, value);
            }
        }

        /// <summary>
        /// Sets the group, but for EnSystem.ServerAsClient it refuses to move a record that already
        /// has a non-empty group to a different one. The refusal is thrown and caught here, so it
        /// only appears in the log and the old group stays. Setting the same value, or setting any
        /// value while the group is empty, always succeeds.
        /// </summary>
        public void SetGroupGuid(EnSystem system, Guid value)
        {
            try
            {
                if (system == EnSystem.ServerAsClient && _groupGuid != Guid.Empty && _groupGuid != value)
                {
                    throw new InvalidOperationException($"HesabGroupGuid change from ({_groupGuid}) to ({value})");
                }
                _groupGuid = value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public ENMahiat Mahiat { get; set; }
        public int Code { get; set; }
        public bool Status { get; set; }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value != null ? PacketParser.Text.FixString(value.Trim()) : null;
            }
        }

        public bool System { get; set; }
        public decimal Account { get; set; }

        public DateTime DateM
        {
            get
            {
                return dateM;
            }
            set
            {
                // Accepts only dates strictly within 100 years before or after now. Anything
                // outside, such as DateTime.MinValue, is replaced by the current time instead of
                // being rejected.
                if (value < DateTime.Now.AddYears(100) && value > DateTime.Now.AddYears(-100))
                {
                    dateM = value;
                    return;
                }
                dateM = DateTime.Now;
            }
        }

        /// <summary>
        /// Chooses the icon bytes for the delivery state. Delivered and DeliveredSuccessfully share
        /// one image, and every status not listed falls through to the "none" image. Null is
        /// returned only if reading an image throws.
        /// </summary>
        public byte[] ServerStatusImage
        {
            get
            {
                try
                {
                    if (ServerStatus == ServerStatusForClient.Delivered || ServerStatus == ServerStatusForClient.DeliveredSuccessfully)
                    {
                        return EntityCache.Utilities.ImageResourceManager.ServerStatusDelivered;
                    }
                    if (ServerStatus == ServerStatusForClient.DeliveryFailed)
                    {
                        return EntityCache.Utilities.ImageResourceManager.ServerStatusDeliveryFailed;
                    }
                    if (ServerStatus == ServerStatusForClient.Sent)
                    {
                        return EntityCache.Utilities.ImageResourceManager.ServerStatusSent;
                    }
                    if (ServerStatus == ServerStatusForClient.SentError)
                    {
                        return EntityCache.Utilities.ImageResourceManager.ServerStatusSentError;
                    }
                    return EntityCache.Utilities.ImageResourceManager.ServerStatusNone;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return null;
            }
        }

        public byte[] GardeshHesab { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Only the context id is set here. The other fields keep their initialisers, so Guid
        /// starts empty and can be assigned once.
        /// </summary>
        public KolBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Reads by identity from the context's repository. Unlike Get, it does not return early
        /// for an empty guid; that value goes to the repository unchanged.
        /// </summary>
        public static Task<KolBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetAsync(guid, token, tranName);
        }
        /// <summary>
        /// An empty guid returns null without calling the repository.
        /// </summary>
        public static KolBusiness Get(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid == Guid.Empty) return null;
            return ClsCache.GetCache(contextGuid).CacheRepository.IKol.Get(guid, token, tranName);
        }

        /// <summary>
        /// Finds the lowest Kol code for a group: the group's code is right-padded with zeros to
        /// the Kol code length from the settings. Example: group code 12 and KolLen 4 give "1200",
        /// which parses to 1200. If the group code is already as long as KolLen, it is used
        /// unchanged. A missing group is thrown, logged and thrown again to the caller.
        /// </summary>
        public static async Task<int> GetStartCodeAsync(string contextGuid, Guid groupGuid, CancellationToken token = default, string tranName = "")
        {
            string startCodeString = "";
            try
            {
                HesabGroupBusiness group = await HesabGroupBusiness.GetAsync(contextGuid, groupGuid, token, tranName) as HesabGroupBusiness;
                if(group==null)
                {
                    throw new NullReferenceException($"HesabGroup({groupGuid}) is not exists");
                }
                AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token, "");
                startCodeString = group.Code.ToString();
                // Pads one digit per pass until the string reaches KolLen; with KolLen 4 and group
                // code 3 this runs three times, giving "3000".
                while (startCodeString.Length < setting.Sanads.KolLen)
                {
                    startCodeString += "0";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return PacketParser.Utilities.ParseToInt(startCodeString,0);
        }
        /// <summary>
        /// Mirrors GetStartCodeAsync but pads with nines, so group 12 with KolLen 4 gives 1299.
        /// Together the two values bound the codes that belong to the group.
        /// </summary>
        public static async Task<int> GetEndCodeAsync(string contextGuid, Guid groupGuid, CancellationToken token = default, string tranName = "")
        {
            string endCodeString = "";
            try
            {

                HesabGroupBusiness group = await HesabGroupBusiness.GetAsync(contextGuid, groupGuid, token, tranName) as HesabGroupBusiness;
                if (group == null)
                {
                    throw new NullReferenceException($"HesabGroup({groupGuid}) is not exists");
                }
                AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token, "");
                endCodeString = group.Code.ToString();
                // Padding with nines gives the largest number of that length that still starts
                // with the group code.
                while (endCodeString.Length < setting.Sanads.KolLen)
                {
                    endCodeString += "9";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return PacketParser.Utilities.ParseToInt(endCodeString, 0);
        }
        /// <summary>
        /// Returns next Kol code in the group
        /// if there is no Kol in the group returns the group's start code
        /// </summary>
        public static async Task<int> NextCodeInGroupAsync(string contextGuid, Guid groupGuid, CancellationToken token = default
            , string tranName = "")
        {
            // Asks the repository for the next free code between the group's start and end codes,
            // for example within 1200..1299 for group 12 and KolLen 4.
            try
            {
                IKolRepository repository = ClsCache.GetCache(contextGuid).CacheRepository.IKol;
                // GetStartCodeAsync and GetEndCodeAsync are awaited before the repository call, so
                // a missing group throws here and no repository query is made.
                int nextCode = await repository.NextCodeInGroupAsync(groupGuid, await GetStartCodeAsync(contextGuid, groupGuid, token, tranName), await GetEndCodeAsync(contextGuid, groupGuid, token, tranName), token, tranName);


                // A result of zero or less is treated as "no code found in the group", and the
                // group's start code (1200 in the example) is used instead, which matches the
                // summary above.
                if (nextCode <= 0)
                    nextCode = await GetStartCodeAsync(contextGuid, groupGuid, token, tranName);
                return nextCode;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Returns true only when startCode &lt;= Code &lt;= endCode for the current group. With
        /// group 12 and KolLen 4 the range is 1200..1299, so Code 1250 passes and 1305 fails. The
        /// end code is checked first, so a code above the range returns false before the start code
        /// is read.
        /// </summary>
        public async Task<bool> CheckCodeInRange(CancellationToken token=default)
        {
            try
            {
                int currentCode = this.Code;
                int endCode = await GetEndCodeAsync(this.ContextGuid, GroupGuid,token);
                if (currentCode > endCode)
                {
                    return false;
                }
                currentCode = Code;
                int startCode = await GetStartCodeAsync(this.ContextGuid, GroupGuid,token);
                if (currentCode < startCode)
                {
                    return false;
                }
                return true;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Looks up a record by its numeric code instead of its guid. CheckCodeValidationAsync uses
        /// this overload to find duplicate codes.
        /// </summary>
        public static Task<KolBusiness> GetAsync(string contextGuid, int codeKol, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetAsync(codeKol, token, tranName);
        }
        /// <summary>
        /// By default status is true, so only active records are returned unless the caller passes
        /// false or null. The search text and group filter are passed to the repository as given.
        /// </summary>
        public static Task<IEnumerable<KolBusiness>> GetAllAsync(string contextGuid, string search = "", CancellationToken token = default,
            bool? status = true, Guid? groupHesab = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetAllAsync(search, token, status, groupHesab, tranName);
        }
        /// <summary>
        /// Both bounds are optional and nullable and are passed to the repository unchanged.
        /// </summary>
        public static Task<IEnumerable<KolBusiness>> GetAllBetweenCodesAsync(string contextGuid,
            long? code1 = default, long? code2 = default, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetAllBetweenCodesAsync(code1, code2, token, tranName);
        }

        /// <summary>
        /// Saves this record. It validates, optionally fixes a missing or unknown group, saves
        /// through the repository and settles the transaction. Only after that does it optionally
        /// push the record to the server. Errors are collected in the returned ReturnedSaveFuncInfo
        /// instead of being thrown; only cancellation and unexpected exceptions are caught and
        /// added to it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool awaitOnSemaphore, bool updateAccount
            , short autoFixValidationErrorsCount, CancellationToken token, Priority priority
            , bool sendToServer, bool await4send = false, short tryCount = 10
            , string tranName = "")
        {
            int line = 0;

            // An empty tranName means this call owns its transaction: it creates a fresh name,
            // begins the transaction and settles it in finally. With a name supplied, the caller's
            // transaction is used and left open.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // Sending is dropped up front when the context's buffer is disabled or when the
                // save comes from EnSystem.WebService, whatever the caller asked for.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable && system != EnSystem.WebService;
                // Takes the static database semaphore through GaurdAsync, passing
                // awaitOnSemaphore, the 60000 timeout value and the token. The using block
                // releases it before finally runs, so the transaction is settled and any send
                // starts outside the lock.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore,"KolBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    line = 200;

                    // Only a self-owned transaction is begun here; transactionHasBeenCreated is
                    // set just after, so finally settles the transaction only when execution got
                    // this far.
                    if (autoTran)
                        ret.AddReturnedValue(await (ClsCache.GetCache(ContextGuid).AccDatabaseManager as IDatabaseManager).BeginTransactionAsync(tranName));

                    line = 201;
                    transactionHasBeenCreated = true;
                    line = 202;
                    // The last argument is !Status, so saving an inactive record goes through the
                    // delete-time checks in CheckValidationAsync.
                    ret.AddReturnedValue(await CheckValidationAsync(token, tranName, autoFixValidationErrorsCount
                        , system, !Status));
                    if (ret.HasError)
                        return ret;

                    line = 5;
                    // The group is filled only when auto-fix is allowed. This matches
                    // CheckValidationAsync, which reports an empty group as an error only when
                    // autoFixValidationErrorsCount is zero or less.
                    if (autoFixValidationErrorsCount > 0)
                    {
                        ret.AddReturnedValue(await FillGroupHesabAndTypeAsync(system, dis.Token));
                    }
                    if (ret.HasError)
                        return ret;
                    Console.WriteLine($"Kol HesabGroup Guid:{GroupGuid}");
                    line = 6;
                    // The repository save joins the named transaction; updateAccount and tryCount
                    // are passed through to it.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IKol
                        .SaveAsync(this, updateAccount, tryCount, token, tranName));

                }

            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // A missing cache (null) or a disposed one is logged only as a warning, because
                // the exception then most likely comes from the context shutting down. Otherwise
                // it is logged as an error. Both cases add the exception to ret.
                if (ClsCache.GetCache(ContextGuid)?.IsDisposed??true)
                {
                    Log.Warning(ex, $"IsDisposed:{base.IsDisposed}//Line:{line}//ClsCache.GetCache(contextGuid).DatabaseManager is null{ClsCache.GetCache(ContextGuid)?.DatabaseManager == null}");
                }
                else
                {
                    Log.Error(ex, $"IsDisposed:{base.IsDisposed}//Line:{line}//ClsCache.GetCache(contextGuid).DatabaseManager is null{ClsCache.GetCache(ContextGuid)?.DatabaseManager == null}");
                }
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // ret.HasError is passed so TransactionDestiny can choose between commit and
                // rollback for the transaction this call began.
                if (autoTran  & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError,true));

                // Sending happens only after the semaphore is released and the transaction is
                // resolved, and only when there are no errors. Under a caller-supplied tranName
                // nothing is sent here; the account stays for the resend pass.
                if (!ret.HasError && sendToServer && autoTran)
                {
                    // With await4send the server reply becomes part of the returned result.
                    // Otherwise the send runs on the thread pool, and its outcome never reaches
                    // this caller.
                    if (await4send)
                    {
                        ret.AddReturnedValue(await this.Send2ServerAsync(token,system, priority));
                    }
                    else
                    {
                        _ = Task.Run(() =>
                        {
                            return this.Send2ServerAsync(token, system,priority);
                        });
                    }
                }

            }

            return ret;
        }

        /// <summary>
        /// Makes sure the record points at a group that exists. An empty group is replaced by the
        /// default current-assets group from ParentDefaults; that group, and its default type, are
        /// created when the cache lacks them. A non-empty group that cannot be found is switched to
        /// the same default, and in that case nothing is created. Exceptions are logged with the
        /// last reached line marker and returned in ret.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> FillGroupHesabAndTypeAsync(EnSystem system, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var line = 0;
            try
            {


                // An empty group takes the branch that may also create the default group and its
                // type.
                if (GroupGuid == Guid.Empty)
                {
                    line = 5;
                    // Uses EnSystem.Client so the assignment cannot be rejected, whatever system
                    // the save runs as.
                    SetGroupGuid(EnSystem.Client, ParentDefaults.HesabGroupGuids.DarayiJari);

                    Accounting.HesabGroupBusiness groupDarayiJari = await Accounting.HesabGroupBusiness.GetAsync(ContextGuid, ParentDefaults.HesabGroupGuids.DarayiJari, token) as Accounting.HesabGroupBusiness;
                    line = 10;
                    // The default group is created only when the cache does not have it. It gets
                    // code 0 and points at the default asset type.
                    if (groupDarayiJari == null)
                    {
                        line = 11;
                        groupDarayiJari = new Accounting.HesabGroupBusiness(ContextGuid)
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
                        // The group's type must exist before the group is saved, so it is looked
                        // up first and created when missing.
                        Accounting.HesabTypeBusiness type = await Accounting.HesabTypeBusiness.GetAsync(ContextGuid, ParentDefaults.HesabTypeGuids.Darayi, token) as Accounting.HesabTypeBusiness;
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        line = 20;
                        // A new type gets only its guid and a fixed name, and is saved on its own
                        // through HesabTypeBusiness.SaveRangeAsync.
                        if (type == null)
                        {
                            line = 25;

                            type = new Accounting.HesabTypeBusiness(ContextGuid)
                            {
                                ContextGuid = ContextGuid,
                                Guid = ParentDefaults.HesabTypeGuids.Darayi,
                                Name = "دارایی - ثبت اتوماتیک"
                            };
                            line = 30;
                            ret.AddReturnedValue(await Accounting.HesabTypeBusiness.SaveRangeAsync(token, new List<HesabTypeBusiness> { type }));
                        }

                        line = 40;
                        // Saved with the caller's system and the passed token; the last argument
                        // is passed as true.
                        ret.AddReturnedValue(await groupDarayiJari.SaveAsync(system, token, true));
                    }

                    line = 45;
                }
                else
                {
                    // A group guid that is set but has no matching group in the cache leads to the
                    // default group below.
                    Accounting.HesabGroupBusiness? groupHesab = await Accounting.HesabGroupBusiness.GetAsync(ContextGuid, GroupGuid, token);
                    if (groupHesab == null)
                    {
                        line = 50;
                        // Only the guid is switched here; unlike the empty-guid branch, the
                        // default group is not looked up or created.
                        SetGroupGuid(EnSystem.Client, ParentDefaults.HesabGroupGuids.DarayiJari);

                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                Log.Error(ex, $"#Line_{line}");
            }
            return ret;
        }

        /// <summary>
        /// اسناد دریافتنی-خالص
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfoWithValue<KolBusiness?>> SaveAsnadDaryaftaniDefaultsync(string contextGuid,EnSystem system)
        {
            // Returns the built-in record stored under ParentDefaults.KolCoding.ClsKol8, creating
            // it when missing. It runs with an uncancellable default token and uses no outside
            // transaction.
            var ret = new ReturnedSaveFuncInfoWithValue<KolBusiness?>();
            CancellationToken token = default;
            try
            {
                ret.value = await KolBusiness.GetAsync(contextGuid, ParentDefaults.KolCoding.ClsKol8,token) as KolBusiness;

                // An existing record is returned as-is only when its guid really matches the
                // default; otherwise a new one is built and saved.
                if (ret.value!=null && ret.value.Guid == ParentDefaults.KolCoding.ClsKol8)
                    return ret;
                // The default is built as a system record with code 1 and zero balance.
                // ServerStatus is Delivered, so ResendNotSents would skip it as already delivered.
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
                    Mahiat = ENMahiat.Bestankar,
                    Modified = DateTime.Now,
                    ServerStatus = ServerStatusForClient.Delivered,
                    Status = true,
                    System = true,
                };
                // SetGroupGuid is called with the caller's system; the new record's group is still
                // empty, so even ServerAsClient accepts it.
                ret.value.SetGroupGuid(system, ParentDefaults.HesabGroupGuids.DarayiJari);
                // Saved with its own transaction, auto-fix count 10, no account update and
                // sendToServer false, so nothing goes to the server from here.
                ret.AddReturnedValue(await ret.value.SaveAsync(system, true, false, 10
                    , token, Priority.Normal, false,false,10,""));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Used by the delete-time validation: a result above zero blocks removal of this record.
        /// </summary>
        internal static Task<int> CountChilderenNotZeroAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IKol.CountChilderenNotZeroAsync(guid, token, tranName);
        }
        /// <summary>
        /// Save List of KolEntity
        /// </summary>
        /// <param name="lstHesabsListKol">list of KolEntity</param>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, IEnumerable<KolBusiness> lstHesabsListKol
            , bool sendToServer, Priority priority = Priority.Normal, bool updateAccount = false, short autoFixValidationErrorsCount = 0
            , bool awaitOnSemaphore=true, CancellationToken token = default,
            bool wait4Send = false
            ,short tryCount=10
            , string tranName = "", Action<PercenteCompletedEventArgs>? percentCompleted = default)
        {
            // Saves the items one by one through SaveAsync, each with awaitOnSemaphore true and
            // the same settings. Errors are added to ret and the loop keeps going, so one bad item
            // does not stop the rest. A null or empty list returns an empty result at once.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                CancellationTokenSource invokeToken = new CancellationTokenSource();
                var currentIndex = 0;
                if (lstHesabsListKol == null || !lstHesabsListKol.Any())
                {
                    return ret;
                }
                foreach (var item in lstHesabsListKol)
                {
                    currentIndex++;
                    ret.AddReturnedValue(await item.SaveAsync(system, true, updateAccount,  autoFixValidationErrorsCount,
                       token, priority, sendToServer, wait4Send, tryCount, tranName)); 
                    // Before each progress report the previous report's token is cancelled and a
                    // new one with a 60000 ms timeout is created. Example: for 3 items the
                    // callback gets (3,1), (3,2) and (3,3); each earlier token is cancelled when
                    // the next report starts.
                    if (percentCompleted != null)
                    {
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        // Count() is evaluated on the enumerable again for every report.
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(lstHesabsListKol.Count(),
                            currentIndex, item.Name, invokeToken.Token));
                    }
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        internal static async Task<ReturnedSaveFuncInfo> SaveRangeForHesabyarAsync(string contextGuid, IEnumerable<WebKol> items, CancellationToken token)
        {
            // Always uses its own transaction, so the whole batch is committed or rolled back
            // together.
            var tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Holds the same static semaphore as SaveAsync while the batch is written, and
                // waits for it (awaitOnSemaphore is true).
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true,"KolBusiness/SaveRangeForHesabyarAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    if (ret.HasError)
                        return ret;
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IKol.SaveRangeAsync(items, token, tranName));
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
                // Runs after the using block, so the semaphore is already released. This matters
                // because the single-item fallback and the recursive halves below take the same
                // semaphore again.
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError,true));
                // A failed batch of one item is retried as a single record: it is mapped to a
                // KolBusiness and saved as EnSystem.Server with auto-fix count 10, account update
                // on, Priority.Error and no send. That result replaces ret.
                if (ret.HasError && items.Count() == 1)
                {
                    ret = await (await EntityCache.Mapping.BusinessMappers.Accounting.KolMapper.Instance.MapAsync(contextGuid, items.Single(), null, "", token)).SaveAsync(EnSystem.Server, false, true, 10, token, Priority.Error, false);
                }
                else if (ret.HasError && items.Count() > 1 && !token.IsCancellationRequested)
                {
                    ret = new ReturnedSaveFuncInfo();
                    List<Task<ReturnedSaveFuncInfo>> lst = new List<Task<ReturnedSaveFuncInfo>>();
                    var itemList = new List<WebKol>();
                    var arrayItems = items.ToArray();
                    // Integer division puts the smaller half first when the count is odd.
                    for (var x = 0; x < (items.Count() / 2); x++)
                    {
                        itemList.Add(arrayItems[x]);
                    }
                    lst.Add(SaveRangeForHesabyarAsync(contextGuid, itemList, token));
                    lst.Add(SaveRangeForHesabyarAsync(contextGuid, items.Except(itemList), token));

                    // Both halves start together, but each waits on the static semaphore, so their
                    // database work runs one after the other; ret holds only the combined result
                    // of the halves.
                    ret.AddReturnedValue(await Task.WhenAll(lst));
                }
            }
            return ret;
        }
        /// <summary>
        /// Marked obsolete with error set to true, so any call to this method fails to compile. The
        /// body keeps the same begin, call, settle pattern as DeleteRangeAsync.
        /// </summary>
        [Obsolete("Apply access implemented on client side", true)]
        public static async Task<ReturnedSaveFuncInfo> KeepRangeAsync(string contextGuid, IEnumerable<Guid> select, short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IKol.KeepRangeAsync(select, tryCount, token, tranName));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);

            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError,true));
            }

            return ret;
        }

        /// <summary>
        /// Collects validation errors in ret instead of throwing. It checks the name and group,
        /// runs the delete-time checks when asked, then runs CheckCodeValidationAsync, whose
        /// results, and any code it changes, are merged in. When not running as ServerAsClient, a
        /// failed validation is also written to the log.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token
            , string tranName, short autoFixValidationErrorsCount, EnSystem system, bool isDeleteAction)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();


            try
            {
                // A name that is empty or only whitespace is rejected; the error is tagged with
                // nameof(GroupGuid).
                if (string.IsNullOrEmpty(Name.Trim()))
                {
                    ret.AddError(system, "نام حساب کل معتبر نمی باشد", nameof(GroupGuid));
                }
                // An empty group is an error only when auto-fix is off; with auto-fix on,
                // SaveAsync fills it in later through FillGroupHesabAndTypeAsync.
                if (GroupGuid == Guid.Empty && autoFixValidationErrorsCount <= 0)
                {
                    ret.AddError(system, $"گروه حساب کل({GroupGuid}) معتبر نمی باشد\r\n{Guid}", "GroupGuid");
                }

                // Delete-time checks run only for ServerAsClient: the group must exist, the
                // balance in Account must be exactly zero, and the count from
                // CountChilderenNotZeroAsync must be zero.
                if (system == EnSystem.ServerAsClient && isDeleteAction)
                {
                    HesabGroupBusiness? hesabGroup = await HesabGroupBusiness.GetAsync(ContextGuid, GroupGuid, token, tranName) as HesabGroupBusiness;

                    var countHesabsHaveSubGroup = await CountChilderenNotZeroAsync(this.ContextGuid, this.Guid, token, tranName);

                    // A missing group is compared as Guid.Empty, so a record whose group is set
                    // but unknown fails this check.
                    if ((hesabGroup == null ? Guid.Empty : hesabGroup.Guid) != GroupGuid)
                    {
                        ret.AddError(system, $"گروه حساب ({GroupGuid}) در جدول گروه حساب ها وجود ندارد.", nameof(GroupGuid));
                    }
                    if (this.Account != 0)
                    {
                        ret.AddError("حساب انتخاب شده به علت داشتن موجودی قابل حذف نمیباشد.");
                    }
                    if (countHesabsHaveSubGroup > 0)
                    {
                        ret.AddError(system, $"حساب انتخاب شده به علت داشتن {countHesabsHaveSubGroup}زیر حساب فعال  قابل حذف نمیباشد.");
                    }
                }
                ret.AddReturnedValue(await CheckCodeValidationAsync(system, token, tranName));

                // Null turns into an empty string through the Description setter; an empty string
                // is written again unchanged.
                if (string.IsNullOrEmpty(Description))
                {
                    Description = "";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (ret.HasError && system != EnSystem.ServerAsClient)
                    Log.Error("KolCheckValidation Has Error:" + ret.GetErrorMessage());
            }
            return ret;
        }

        /// <summary>
        /// Checks the code. It must be positive and not already used by another record. For
        /// ServerAsClient it must also have exactly KolLen digits and start with the group's code.
        /// In other modes a duplicate is replaced by the next free code in the group instead of
        /// being reported.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckCodeValidationAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                HesabGroupBusiness? hesabGroup = await HesabGroupBusiness.GetAsync(ContextGuid, GroupGuid, token, tranName);

                // Zero or negative codes are reported, but the checks below still run on the same
                // value.
                if (Code <= 0)
                {
                    ret.AddError(system, "کد حساب کل معتبر نمی باشد", nameof(Code));
                }

                KolBusiness? anotherHesabKolEntity = await KolBusiness.GetAsync(ContextGuid, Code, token, tranName);

                // A record found with the same code but a different guid counts as a duplicate;
                // finding this record itself is not a conflict.
                if (anotherHesabKolEntity != null && anotherHesabKolEntity.Guid != Guid)
                {
                    if (system == EnSystem.ServerAsClient)
                    {
                        ret.AddError(system, $"کد حساب کل ({Name} - {Code}) تکراری می باشد\r\n" +
                        $"کد تخصیص داده شده جاری مربوط به حساب کلی با نام ذیل میباشد:\r\n" +
                        $"{anotherHesabKolEntity.Name}" +
                        $"CurrentKolGuid:{Guid}\r\n" +
                        $"ExistsKolGuid:{anotherHesabKolEntity.Guid}", nameof(Code));
                    }
                    else
                    {
                        // Outside ServerAsClient the code is changed on this instance, and
                        // SaveAsync stores that new value.
                        Code = await NextCodeInGroupAsync(ContextGuid, GroupGuid, token, tranName);
                    }
                }
                short KolLen = setting.Sanads.KolLen;
                // Only ServerAsClient enforces the length. Example: with KolLen 4, code 120 has 3
                // digits and is rejected.
                if (KolLen != Code.ToString().Length && system == EnSystem.ServerAsClient)
                {
                    ret.AddError(system, $"کد حساب کل ({Name} - {Code}) و طول آن {Code.ToString().Length}  می باشد که با تنظیمات کدینگ {KolLen} همخوانی ندارد", nameof(Code));
                }
                if (system == EnSystem.ServerAsClient)
                {
                    // The check compares text prefixes: group 12 accepts 1250 and rejects 1305.
                    if (!Code.ToString().StartsWith(hesabGroup.Code.ToString()))
                    {
                        ret.AddError($"کد حساب کل({Name})-({Code}) با گروه حساب({hesabGroup.Code}-{hesabGroup.Name}) تطابق ندارد.");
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
                if (ret.HasError && system != EnSystem.ServerAsClient)
                    Log.Error("KolBusiness Validation Has Error:" + ret.GetErrorMessage());
            }

            return ret;
        }



        /// <summary>
        /// Exposes the context's Kol repository as the delivery store used by the base class.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IKol;
        }
        /// <summary>
        /// Stores the server's SaveResponse for this record through the repository. It uses its own
        /// transaction unless tranName is supplied. Cancellation is added to ret without logging;
        /// other exceptions are logged first.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IKol.SetSaveResult(item, token, tryCount, tranName));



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
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError,true));
            }
            return ret;
        }

        /// <summary>
        /// The interface member forwards to the static ResendNotSents, so the instance it is called
        /// on plays no part.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ISyncFromClient2Server<KolBusiness>.ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask)
        {
            return ResendNotSents(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// An empty guid returns a completed null result without calling the repository; other
        /// guids go to the repository's GetFromDatabaseAsync.
        /// </summary>
        public static Task<KolBusiness?> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid == Guid.Empty) return Task.FromResult<KolBusiness?>(null);
            return ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetFromDatabaseAsync(guid, token, tranName);

        }
        /// <summary>
        /// Pushes every record the repository reports as not sent, keeping at most maxParalelTask
        /// sends running, and reports progress through the context's SendData2ServerInstance.Kol
        /// object when one exists. The static semaphore lets only one pass run at a time. The
        /// monitor is disposed in the outer finally, whatever path the method leaves by.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token = default, string tranName = "", short maxParalelTask = 5)
        {
            int line = 0;
            JaegerMonitor monitor;
            monitor = new JaegerMonitor("ResendNotSents");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                bool lockTaken = false;
                ISendData2Server sendData2Server = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Kol;
                try
                {
                    // lockTaken is set only after WaitAsync succeeds, so a wait cancelled by the
                    // token does not release a semaphore it never held.
                    await _resendToServerSemaphore.WaitAsync(token);
                    lockTaken = true;
                    if (sendData2Server != null)
                    {
                        sendData2Server.ShortMessage = "در حال ارسال حساب های کل";
                        sendData2Server.Status = SyncStatus.Sending;
                        sendData2Server.FinalStatus = ret;
                        sendData2Server.Group = SyncPart.HesabBuilding;
                    }
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    else if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    {
                        return ret.AddError("کش آنلاین نیست!!!!");
                    }
                    line = 50;
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    line = 51;
                    if (ClsCache.GetCache(contextGuid).CacheRepository.IKol == null)
                    {
                        throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.IKol is null");
                    }
                    line = 52;
                    // A null list from the repository becomes an empty one, which leads to the
                    // informational "already in sync" return below.
                    var lstGuids = await ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                    line = 53;
                    if (sendData2Server != null)
                    {
                        sendData2Server.TotalCount = lstGuids?.Count() ?? 0;
                    }
                    line = 6;
                    if (lstGuids == null || !lstGuids.Any())
                    {
                        return ret.AddInformation($"حساب های کل سینک هستند. تعداد حساب های سینک شده:{(lstGuids?.Count() ?? 0)}");
                    }
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    var taskList = new List<Task<ReturnedSaveFuncInfo>>();

                    var count2 = 0;
                    if (lstGuids != null && lstGuids.Any())
                        foreach (var currentGuid in lstGuids)
                        {
                            if (token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }
                            count2++;
                            if (token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }
                            // Each record is read again by guid at send time, so its current
                            // status decides whether it is still sent.
                            KolBusiness? bus = await KolBusiness.GetFromDatabaseAsync(contextGuid, currentGuid, token, tranName) as KolBusiness;

                            if (sendData2Server != null)
                            {
                                sendData2Server.ShortMessage = $"حساب کل جاری:" + bus?.Name;
                                sendData2Server.Count = count2;
                            }
                            // A record that has disappeared since the list was built is skipped,
                            // but it still counts in the progress number.
                            if (bus == null)
                                continue;
                            // Records already marked Delivered or DeliveredSuccessfully are
                            // skipped with an informational note instead of being sent again.
                            if (bus.ServerStatus == ServerStatusForClient.Delivered || bus.ServerStatus == ServerStatusForClient.DeliveredSuccessfully)
                            {
                                ret.AddInformation("current status on database is delivered!\r\n" +
                                    "EntityType: Kol \r\n" +
                                    $"EntityGuid:{bus?.Guid ?? Guid.Empty}\r\n" +
                                    "EntityName:" + bus?.Name);
                                continue;
                            }
                            if (token.IsCancellationRequested)
                            {
                                return ret.AddErrorTokenIsCancelled();
                            }
                            // Each send runs on the thread pool as EnSystem.Server with the
                            // default priority.
                            taskList.Add(Task.Run(() =>
                            {
                                return bus.Send2ServerAsync(token, EnSystem.Server);
                            }, token));
                            // Throttle: once maxParalelTask sends are pending, the first to finish
                            // is awaited, its result kept and its task removed before the next is
                            // added. With the default 5, at most 5 sends are pending at any time.
                            if (taskList.Count >= maxParalelTask)
                            {
                                var task = await Task.WhenAny(taskList);
                                ret.AddReturnedValue(await task);
                                taskList.Remove(task);
                            }
                        }
                    // Waits for the sends still pending after the loop and merges their results.
                    ret.AddReturnedValue(await Task.WhenAll(taskList));
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"#Line_{line}\r\nCacheIsNullOrdisposed:{ClsCache.GetCache(contextGuid)?.IsDisposed ?? true}" + "ContextxGuid:" + contextGuid);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Runs on every exit, including the early returns above, so the progress
                    // object always ends as Success or Error.
                    if (lockTaken)
                        _resendToServerSemaphore.Release();
                    if (sendData2Server != null)
                    {
                        if ((ret != null && ret.HasError))
                        {
                            sendData2Server.ShortMessage = $"با شکست مواجه شد";
                            sendData2Server.Status = SyncStatus.Error;
                        }
                        else
                        {
                            sendData2Server.ShortMessage = $"با موفقیت انجام شد.";
                            sendData2Server.Status = SyncStatus.Success;
                        }
                    }
                }
            }
            finally
            {
                monitor?.Dispose();
            }
            return ret;
        }

        /// <summary>
        /// Sends this record to the server and waits for the reply. It returns an empty result at
        /// once when the buffer is disabled. Once a reply arrives without errors, it is stored
        /// through SetSaveResultAsync in its own transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new JaegerMonitor("Send2ServerAsync");
            try
            {
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                    return ret;
                // Cancelling the previous source signals any earlier send on this instance that is
                // still waiting; GaurdAsync gets both the caller's token and the new one.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                CancellationToken cancellationToken = _sendToken.Token;
                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore,true,"KolBusiness/Send2ServerAsync", 60000, token, cancellationToken))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    List<WebKol> lst = new List<WebKol>();
                    // The record is mapped into a new WebKol, and a save request is built as a
                    // list of packets from a one-item list.
                    lst.Add(await EntityCache.Mapping.BusinessMappers.Accounting.KolMapper.Instance.MapAsync(this.ContextGuid, this, new WebKol(), "", token));
                    List<Packet> paks = WebKol.GenerateSaveRequest(lst);
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // The waiter is created before the packets are sent, so a quick reply cannot
                    // arrive before anyone listens. It is keyed on this record's Guid and given
                    // the guarded token and a 300000 timeout value.
                    using (KolWaiter waiter = new KolWaiter(WebContextHolder.GetWebContextHolder(this.ContextGuid), this.Guid, dis.Token, 300000))
                    {
                        _ = Task.Run(() =>
                        {
                            // The packets go out on the thread pool, while this method waits on
                            // the waiter instead of on the send.
                            return ClsCache.GetCache(ContextGuid).SendData(paks, priority);
                        }, token);
                        var saveResponseInfo = await waiter.WaitForSaveResponse("KolBusinessWaiter");
                        ret.AddReturnedValue(saveResponseInfo);
                        if (!ret.HasError)
                        {
                            // A reply without errors but with no value adds nothing more to ret.
                            if (saveResponseInfo?.value != null)
                            {
                                ret.AddReturnedValue(await SetSaveResultAsync(saveResponseInfo.value, token));
                            }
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
        /// Removes the given records through the repository. It uses its own transaction unless
        /// tranName is supplied; the transaction is committed or rolled back on ret.HasError in
        /// finally.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid, IEnumerable<Guid> items, short tryCount = 10
            , CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                    .CacheRepository.IKol.DeleteRangeAsync(items, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);

            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError,true));
            }

            return ret;
        }

        /// <summary>
        /// Builds a new, unsaved record marked as EntityChangeSt.New with the current dates. The
        /// method contains no await, so it runs to completion synchronously; exceptions are logged
        /// and thrown again.
        /// </summary>
        public static async Task<KolBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system, Guid? groupHesabGuid = null, string description = "", Guid? guid = null
            , bool isSystem = false, string tranName = "")
        {
            KolBusiness? ret = null;
            try
            {
                ret = new KolBusiness(contextGuid);

                ret.DateM = DateTime.Now;
                ret.Modified = DateTime.Now;
                ret.ChangeStatus = PacketParser.Entities.EntityChangeSt.New;

                ret.System = isSystem;
                // A null or empty group guid leaves the group empty, so a later save either fills
                // it through auto-fix or reports it in validation.
                if ((groupHesabGuid ?? Guid.Empty) != Guid.Empty)
                    ret.SetGroupGuid(system, (Guid)groupHesabGuid);
                // The text is passed through FixString here, and the Description setter then trims
                // it and applies FixString once more.
                if (!string.IsNullOrEmpty(description))
                    ret.Description = PacketParser.Text.FixString(description);

                // A fresh instance still has an empty Guid, so the one-time setter accepts either
                // the supplied guid or a newly generated one.
                if ((guid ?? Guid.Empty) != Guid.Empty)
                {
                    ret.Guid = (Guid)guid;
                }
                else
                {
                    ret.Guid = Guid.NewGuid();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Returns the account-turnover bytes for the guid straight from the repository; the result
        /// is not stored in the GardeshHesab property.
        /// </summary>
        public static async Task<byte[]> GetGardeshHesabAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IKol.GetGardeshHesabAsync(guid, token, tranName);
        }
    }
}
