/*
 * Holds one user's department, accounting, site and print settings, and reads and writes them
 * through the per-context cache returned by ClsCache.GetCache(ContextGuid). SaveAsync and
 * UpdateAsync open a named transaction when the caller passes none, then hand it to
 * ClsCache.TransactionDestiny with the collected error state. SaveAsync also waits on a static
 * semaphore shared by every instance. Reads either poll until the cache repository exists, post
 * credentials to a web service and process a successful reply on a background task, or fall back
 * from buffered login state to a local credential lookup. Members that reach the cache or local
 * settings need ContextGuid set first.
 */
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Settings.Host;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
namespace EntityCache.Business
{
    public partial class UserInformationBusiness : Serializable<UserInformationBusiness>, IUserInformation, IHasContext
    {
        /// <summary>
        /// Static with a capacity of 1, so only one SaveAsync runs at a time across all instances
        /// and all contexts in the process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        private static SemaphoreSlim loginResponseSemaphor = new SemaphoreSlim(1, 1);

        public BajeSettings BajeSettings { get; set; }
        public HesabyarSettings HesabyarSettings { get; set; }
        [XmlIgnore, JsonIgnore]
        public string UserRegisterDateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(this.UserRegisterDateM);
            }
        }
        [XmlIgnore, JsonIgnore]
        public string UserExpireDateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(this.UserExpireDateM);
            }
        }
        [XmlIgnore, JsonIgnore]
        public int CusId
        {
            get
            {
                // A missing CustomerInfo reads as 0, so callers treat 0 as "no customer" rather
                // than getting a null reference.
                if (this.CustomerInfo == null)
                {
                    return 0;
                }
                return this.CustomerInfo.Id;
            }
        }
        [XmlIgnore, JsonIgnore]
        public int HesabTreeId
        {
            get
            {
                // Same convention as CusId: 0 when HesabInfo is absent.
                if (HesabInfo == null)
                {
                    return 0;
                }
                return HesabInfo.Id;
            }
        }
        public short DepId { get; set; }
        public string PaymentURL { get; set; }
        public string UserName { get; set; }
        public string UserEmail { get; set; }
        public string UserMobile { get; set; }
        public int UserId { get; set; }
        Guid userAccGuid;
        Guid? tafsilGuid;
        /// <summary>
        /// An empty Guid is ignored, so a set value can't be cleared by assigning Guid.Empty.
        /// UserAccountingGuid and CashierGuid write the same userAccGuid field under the same rule.
        /// </summary>
        public Guid UserAccGuid { get => userAccGuid; set { if (value != Guid.Empty) { userAccGuid = value; } } }
        public Guid UserDepGuid { get; set; }
        public DateTime UserRegisterDateM { get; set; }
        public DateTime UserExpireDateM { get; set; }
        public string RelativePath { get; set; }
        public string UserDescription { get; set; }
        public bool GpsEnable { get; set; }
        public string SiteUrl { get; set; }
        public SiteType SiteType { get; set; }
        public bool AndroidPrint { get; set; }
        public Sync SyncInfo { get; set; }
        public ENSource Source { get; set; }
        public LastSavedNumbers LastSaved { get; set; }
        public WebCus CustomerInfo { get; set; }
        public WebOrder Order { get; set; }
        public List<AndroidPrintStyle> AndroidPrintStyles { get; set; }
        public bool IsHaveTicketting { get; set; }
        public WebHesabTree HesabInfo { get; set; }
        public string DepartmentDescription { get; set; }
        public string MetaDescription { get; set; }
        public string MetaKeyword { get; set; }
        public string Script { get; set; }
        public string ScriptHeader { get; set; }
        public string ScriptFooter { get; set; }
        public string ScriptCounter { get; set; }
        public string ScriptEnamad { get; set; }
        public List<SocialNetwork> LstSocialNetwork { get; set; }
        public DateTime CurrentServerTime { get; set; }
        public byte[] HashedPassword { get; set; }
        public List<MediaLinks> LstMediaLinks { get; set; }
        /// <summary>
        /// Guid.Empty and null are both stored as null, so a read never returns Guid.Empty.
        /// </summary>
        public Guid? TafsilGuid { get { return tafsilGuid; } set { if ((value ?? Guid.Empty) == Guid.Empty) { tafsilGuid = null; } else { tafsilGuid = value; } } }
        /// <summary>
        /// Obsolete with error set to true makes any source reference a compile error. The property
        /// still exists for reflection-based serializers and shares the userAccGuid field.
        /// </summary>
        [Obsolete("", true)]
        public Guid UserAccountingGuid { get => userAccGuid; set { if (value != Guid.Empty) { userAccGuid = value; } } }
        public Guid DefaultCusGroup { get; set; }
        public List<UserAccCompact> UserAccCompacts { get; set; }
        public bool SyncsKolMoeinTafsil { get; set; }
        public string CacheApiURL { get; set; } = "";
        public string PortalDomain { get; set; } = "https://portal.example";
        /// <summary>
        /// Starts as the local clock time at construction, so each new instance gets a different
        /// value unless one is assigned.
        /// </summary>
        public DateTime Version { get; set; } = DateTime.Now;
        [JsonIgnore]
        public string PrintDepAddWithTitle
        {
            get
            {
                string result = "";
                // Calls LocalSettingBusiness.GetSetting(ContextGuid) on every read rather than
                // caching it. An empty or null address yields "" with no label, and a non-empty
                // one gets the fixed label inserted at position 0.
                if (String.IsNullOrEmpty(LocalSettingBusiness.GetSetting(ContextGuid).CompanyInfo.Address) == false)
                {
                    result = result + LocalSettingBusiness.GetSetting(ContextGuid).CompanyInfo.Address;
                }
                if (String.IsNullOrEmpty(result) == false)
                {
                    result = result.Insert(0, "آدرس: ");
                }
                return result;
            }
        }
        [JsonIgnore]
        public string PrintDepTelWithTitle
        {
            get
            {
                // Picks one number in priority order: Telephone, then Mobile only if Telephone was
                // empty, then Fax only if both were empty. For example, with Telephone empty,
                // Mobile "123" and Fax "456", the result is the label followed by "123" and Fax is
                // never shown.
                string result = "";
                if (String.IsNullOrEmpty(LocalSettingBusiness.GetSetting(ContextGuid).CompanyInfo.Telephone) == false)
                {
                    result = result + LocalSettingBusiness.GetSetting(ContextGuid).CompanyInfo.Telephone;
                }
                if (String.IsNullOrEmpty(result))
                {
                    if (String.IsNullOrEmpty(LocalSettingBusiness.GetSetting(ContextGuid).CompanyInfo.Mobile) == false)
                    {
                        result = result + LocalSettingBusiness.GetSetting(ContextGuid).CompanyInfo.Mobile;
                    }
                }
                if (String.IsNullOrEmpty(result))
                {
                    if (String.IsNullOrEmpty(LocalSettingBusiness.GetSetting(ContextGuid).CompanyInfo.Fax) == false)
                    {
                        result = result + LocalSettingBusiness.GetSetting(ContextGuid).CompanyInfo.Fax;
                    }
                }
                if (String.IsNullOrEmpty(result) == false)
                {
                    result = result.Insert(0, "تلفن: ");
                }
                return result;
            }
        }
        public string ContextGuid { get; set; } 
        /// <summary>
        /// Another alias of userAccGuid, so setting CashierGuid also changes UserAccGuid.
        /// </summary>
        public Guid CashierGuid { get => userAccGuid; set { if (value != Guid.Empty) { userAccGuid = value; } } }
        public List<DepartmentPaymentGatewayRelation> PaymentGatewayRelation { get; set; }
        public static int DbCount { get; }
        /// <summary>
        /// Binds the instance to a cache context; the cache, settings and transaction calls below
        /// all key off this string.
        /// </summary>
        public UserInformationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Leaves ContextGuid null, so it must be assigned before any member that calls
        /// ClsCache.GetCache or LocalSettingBusiness.
        /// </summary>
        public UserInformationBusiness()
        {

        }
        /// <summary>
        /// The only rule checked is a non-empty UserName; a failure is recorded as an error keyed
        /// by the property name. Exceptions are logged and folded into the result instead of being
        /// thrown.
        /// </summary>
        public ReturnedSaveFuncInfo CheckValidation(CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(UserName))
                {
                    ret.AddError("نام کاربری وارد شده خالی است", nameof(UserName));
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            return ret;
        }

        /// <summary>
        /// When tranName is empty, the method creates its own transaction under a new Guid name and
        /// settles it itself. Otherwise it joins the caller's transaction and leaves it open.
        /// awaitOnSemaphore and the 60-second timeout go to GaurdAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default(CancellationToken), bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var jaegerMonitor = new JaegerMonitor(nameof(SaveAsync));
            try
            {

                // Records the last step reached, so the log message in the catch block shows where
                // the failure happened.
                int line = 0;
                var autoTran = string.IsNullOrEmpty(tranName);
                line = 1;
                if (autoTran)
                {
                    tranName = Guid.NewGuid().ToString();
                }
                line = 2;
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                bool transactionHasBeenCreated = false;
                try
                {
                    // The using scope closes before the outer finally, so sem is disposed before
                    // TransactionDestiny runs. Cancellation is then read from sem.Token rather
                    // than the caller's token.
                    using (SemaphoreUtil sem = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, nameof(UserInformationBusiness) + "/" + nameof(SaveAsync), timeOutMiliSeconds: 60000, token))
                    {
                        line = 4;
                        // Checked before any transaction exists, so an early cancellation returns
                        // with nothing to settle, and the finally block skips TransactionDestiny
                        // because the flag is still false.
                        if (sem.Token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        if (autoTran)
                        {
                            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                        }
                        line = 5;
                        // The flag is set once the transaction is begun. Finally hands the
                        // transaction to TransactionDestiny only when this call opened it and the
                        // flag is set.
                        transactionHasBeenCreated = true;
                        if (sem.Token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        ret.AddReturnedValue(CheckValidation(token));
                        if (sem.Token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        line = 6;
                        // Validation errors stop the save before the repository is touched. The
                        // finally block still settles the auto-created transaction, passing
                        // HasError as true.
                        if (ret.HasError) return ret;
                        // The repository gets tranName, so its writes join the transaction begun
                        // above or the caller's own.
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IUserInformation.SaveAsync(this, tryCount, token, tranName));
                        line = 7;
                    }
                }
                catch (OperationCanceledException)
                {
                    ret.AddErrorTokenIsCancelled();
                }
                catch (Exception cacheEx)
                {
                    // A missing cache counts as disposed through the ?? true. In that case the
                    // exception is logged as a warning and rethrown. Otherwise it is logged and
                    // returned inside ret.
                    if (ClsCache.GetCache(ContextGuid)?.IsDisposed ?? true)
                    {
                        Log.Warning(cacheEx, $"#Line_{line} cache is nulll or disposed!");
                        throw;
                    }
                    Log.Error(cacheEx, $"#Line_{line}/Cahce is not disposed or null.");
                    ret.AddReturnedValue(cacheEx);
                }
                finally
                {
                    if (autoTran && transactionHasBeenCreated)
                    {
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid ,tranName, ret.HasError, true));
                    }
                }
                return ret;
            }
            finally
            {
                // Sits in the outer finally so the monitor is disposed on early returns and on the
                // rethrow path too.
                jaegerMonitor?.Dispose();
            }
        }
        /// <summary>
        /// Unlike SaveAsync, this method neither waits on the shared semaphore nor runs
        /// CheckValidation. Transaction handling follows the same pattern: a Guid-named transaction
        /// when tranName is empty.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateAsync(EnSystem system, string username = "", string password = "", short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // An unset DefaultCusGroup is filled from the first group
                // CusGroupBusiness.GetAllAsync returns; if none come back it stays Guid.Empty.
                // This lookup happens before the transaction is begun.
                if (DefaultCusGroup == Guid.Empty)
                {
                    this.DefaultCusGroup = (await CusGroupBusiness.GetAllAsync(ContextGuid ,system, true, true, token))?.FirstOrDefault()?.Guid ?? Guid.Empty;
                }
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IUserInformation.UpdateAsync(this, username, password, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs whenever this call owns the transaction name, and passes the accumulated
                // HasError so the outcome follows every error recorded above.
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,tranName, ret.HasError, true));
                }
            }
            return ret;
        }
        /// <summary>
        /// Waits for the context's cache repository to come up, then loads the single stored user.
        /// Any failure is logged with diagnostics and turned into a null return, so callers must
        /// check for null.
        /// </summary>
        public static async Task<UserInformationBusiness> GetAsync(string contextGuid, string tranName = "")
        {
            var line = 0;
            try
            {
                var cache = ClsCache.GetCache(contextGuid);

                // One 10-second budget covers both the polling loop and the final repository read,
                // since the same token is passed to GetAsync below.
                var cancellationTokenSource = new CancellationTokenSource(10000);
                var token = cancellationTokenSource.Token;
                // Polls every 100 ms, about 100 checks before the 10000 ms token fires and the
                // timeout exception is thrown.
                while (cache?.CacheRepository?.IUserInformation == null)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested)
                    {
                        throw new Exception("cache timedOut for initialization after 10 seconds!");
                    }
                }
                if (cache == null)
                {
                    throw new Exception("cache is null");
                }
                if (cache?.CacheRepository?.IUserInformation == null)
                {
                    throw new Exception("User info is null");
                }
                line = 1;
                return await ClsCache.GetCache(contextGuid).CacheRepository.IUserInformation.GetAsync(token, tranName);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The log entry re-queries the cache to record which link was null or disposed at
                // failure time. ThreadAbortException alone escapes; everything else ends in the
                // null return below.
                Log.Error(ex, $"Line:{line} \r\n ContextGuid:{contextGuid}" + $" \r\n TranName:{tranName}" +
                        $" {$"\r\n IUserInformation Is Null? {ClsCache.GetCache(contextGuid)?.CacheRepository?.IUserInformation == null} "}" +
                        $"{$"\r\n ClsCache.GetCache Is Null? {ClsCache.GetCache(contextGuid) == null} "}"
                        + $"\r\n CacheRepository.IsDispose:{ClsCache.GetCache(contextGuid)?.CacheRepository?.IsDisposed ?? true}");
                return null;
            }
        }
        /// <summary>
        /// Sends the first config's login data to the fixed NewLogin endpoint. Only configs[0] is
        /// used; an empty list throws inside the try, and that exception ends up in ret.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> GetFromWebServiceAsync(string contextGuid, List<ClientConfig> configs, CancellationToken token = default(CancellationToken))
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(GetFromWebServiceAsync)))
            {
               
                ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs> ret = new ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>();

                var line = 0;
                try
                {
                    var timer = Stopwatch.StartNew();
                    var service = new WebServiceRequest<LoginExtention>();
                    service.ConnectionData = configs[0].ToLoginExtention();

                    line = 1;
                    LoginResponseEventArgs loginResponse = new LoginResponseEventArgs();
                    ReturnedSaveFuncInfoWithValue<WebResponse<LoginResponseEventArgs>> reRaw = 
                        await HttpHelpers.PostToApi<LoginResponseEventArgs, WebServiceRequest<LoginExtention>>(service, "https://service.example/Webservice/User/NewLogin", null);
                    
                    // Errors from the post are merged into ret first, so they are returned whether
                    // or not throwExceptionIfError ends the try here.
                    ret.AddReturnedValue(reRaw);
                    ret.throwExceptionIfError();

                    line = 2;
                    // Any status other than OK skips processing; ret then carries only what was
                    // merged from reRaw.
                    if (reRaw.value.HttpClietnStatusCode == HttpStatusCode.OK)
                    {
                        line = 3;
                        loginResponse = reRaw.value.Data;
                        line = 4;
                        // updateAccount is false only when the cache exists and its Source is
                        // WebApi. A null cache compares as not WebApi and yields true.
                        bool updateAccount = ClsCache.GetCache(contextGuid)?.Source != ENSource.WebApi;
                        line = 5;
                        // Processing needs non-empty buffer configs on the cache, a Succcess
                        // status and non-null UserInfo. A failed login or an empty buffer leaves
                        // local state untouched.
                        if (ClsCache.GetCache(contextGuid)?.BufferConfigs?.Count() > 0 && loginResponse != null && loginResponse.Status == EnLoginResult.Succcess && loginResponse.UserInfo != null)
                        {
                            // Fire-and-forget: the method returns without waiting for
                            // ProccessLoginResponse, and its result is discarded. The caller's
                            // token is captured, so it can still cancel that work after this
                            // method has returned.
                            _ = Task.Run(async () =>
                            {
                                return await ProccessLoginResponse(contextGuid, loginResponse, token, updateAccount);
                            });
                        }
                    }
                    line = 6;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, $"line:{line}");
                    ret.AddReturnedValue(exception);
                }
                return ret;
            }
        }
        /// <summary>
        /// Wraps a single config in a one-element list so both overloads share the same path.
        /// </summary>
        public static Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> GetFromWebServiceAsync(string contextGuid, ClientConfig config, CancellationToken token = default(CancellationToken))
        {
            return GetFromWebServiceAsync(contextGuid, new List<ClientConfig>() { config }, token);
        }
        /// <summary>
        /// The credential login. watingSeconds is turned into milliseconds for the customer buffer,
        /// so the default 60 becomes 60000. Unlike the parameterless GetAsync, errors are logged
        /// and rethrown, not turned into null.
        /// </summary>
        public static async Task<Tuple<EnLoginResult, UserInformationBusiness>> GetAsync(string contextGuid, string username, string password, CancellationToken token, int watingSeconds = 60, string tranName = "")
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(GetAsync)))
            {
                try
                {
                    var temp = await (ClsCache.GetCache(contextGuid)).GetCustomerBuffer(username, password, token, watingSeconds * 1000);
                    // Refreshes the buffered customer's state before LastLoginState is read, so
                    // the status below reflects that refresh.
                    await temp.value.GetStateAsync();
                    if (temp.value.LastLoginState.Status == EnLoginResult.Succcess)
                    {
                        // On a successful remote login, the web user info is mapped into a fresh
                        // instance bound to the same context. The stored record is not read here.
                        var userInfo = await UserInformationMapper.Instance.MapAsync(contextGuid, temp.value.LastLoginState.UserInfo, new UserInformationBusiness(contextGuid), "", token);
                        return new Tuple<EnLoginResult, UserInformationBusiness>(temp.value.LastLoginState.Status, userInfo);
                    }
                    else
                    {
                        // Fallback when the remote state isn't Succcess: look the user up in the
                        // local repository by username and password.
                        var loaclUserInfo = await ClsCache.GetCache(contextGuid).CacheRepository.IUserInformation.GetByCredentialAsync(username, password, token, tranName);
                        // A local match counts as success only if it has a non-empty TafsilGuid.
                        // Otherwise Wrong is returned, together with the local record, which may
                        // be null.
                        if (loaclUserInfo != null && loaclUserInfo.TafsilGuid != null && loaclUserInfo.TafsilGuid != Guid.Empty)
                        {
                            return new Tuple<EnLoginResult, UserInformationBusiness>(EnLoginResult.Succcess, loaclUserInfo);
                        }
                        else
                        {
                            return new Tuple<EnLoginResult, UserInformationBusiness>(EnLoginResult.Wrong, loaclUserInfo);
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    throw;
                }
            }
        }
        /// <summary>
        /// Pass-through to the repository with no null checks, so a missing cache or repository
        /// surfaces as an exception to the caller.
        /// </summary>
        public static Task<IEnumerable<UserInformationBusiness>> GetAllAsync(string contextGuid, CancellationToken token, string tranName)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IUserInformation.GetAllAsync(token, tranName);
        }
        /// <summary>
        /// Hashes the candidate with the same PacketParser.Utilities.CalcHash used by FillHash. A null hash on
        /// either side or a length mismatch returns false. An exception from hashing is logged and
        /// rethrown.
        /// </summary>
        public bool IsTruePassword(string password)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(IsTruePassword)))
            {
                
                try
                {
                    var hashedPassword = PacketParser.Utilities.CalcHash(password);
                    if (hashedPassword == null || HashedPassword == null || hashedPassword.Length != HashedPassword.Length)
                    {
                        return false;
                    }
                    // Lengths already match here, so the loop compares bytes in order and returns
                    // false at the first difference. True means every byte matched.
                    for (int i = 0; i < hashedPassword.Length; i++)
                    {
                        if (hashedPassword[i] != HashedPassword[i])
                        {
                            return false;
                        }
                    }
                    return true;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns new objects, not references into AndroidPrintStyles, carrying only the seven
        /// listed properties. Entries that are null, have empty Html or a different PrintType are
        /// dropped.
        /// </summary>
        internal List<AndroidPrintStyle> GetAndroidPrintStyles(PrintType printType)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(GetAndroidPrintStyles)))
            {
                List<AndroidPrintStyle> result = new List<AndroidPrintStyle>();
                try
                {
                    List<AndroidPrintStyle> resultRaw = this.AndroidPrintStyles?.Where(p => p != null && string.IsNullOrEmpty(p.Html) == false && p.PrintType == printType).ToList();
                    // A null AndroidPrintStyles or no matches leaves result as an empty list.
                    // Errors are logged and return whatever was copied so far, never null.
                    if (resultRaw?.Count > 0)
                    {
                        foreach (var item in resultRaw)
                        {
                            result.Add(new AndroidPrintStyle
                            {
                                Delay = item.Delay,
                                Name = item.Name,
                                PrintType = item.PrintType,
                                ConnectionValue = item.ConnectionValue,
                                ConnectoinType = item.ConnectoinType,
                                Html = item.Html,
                                PrintFormat = item.PrintFormat
                            });
                        }
                    }
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
                return result;
            }

        }
        /// <summary>
        /// Replaces any existing Order with an empty non-temporary sale dated at the local current
        /// time; the previous order object is dropped.
        /// </summary>
        public void CreateNewOrder()
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(CreateNewOrder)))
            {
                try
                {
                    Order = new WebOrder
                    {
                        ListKala = new List<WebOrderDetail>(),
                        Date = DateTime.Now,
                        FactorType = Document.Sale,
                        IsTemp = false
                    };
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            }
        }
        /// <summary>
        /// Stores the hash that IsTruePassword later compares against. If CalcHash throws, the
        /// error is logged and HashedPassword keeps its previous value.
        /// </summary>
        public void FillHash(string Password)
        {
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(FillHash)))
            {
                try
                {
                    this.HashedPassword = PacketParser.Utilities.CalcHash(Password);
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            }
        }
    }
}
