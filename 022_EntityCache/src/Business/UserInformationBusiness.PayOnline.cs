/*
 * Holds the profile of the signed-in user for one cache context, and saves, updates, loads and
 * logs in that user through the repository that ClsCache.GetCache(ContextGuid) returns. SaveAsync
 * and UpdateAsync open a transaction named by a new Guid when the caller gives no name, then end
 * it in a finally block through ClsCache.TransactionDestiny. Save calls from every instance and
 * context queue on one shared static semaphore. The credential lookup first asks the cache's
 * customer buffer for a login state, then falls back to a repository lookup by username and
 * password. Read-only print labels are built on each read from the local company settings of the
 * same context.
 */
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Settings.Host;
using PacketParser.Settings.PayOnline;
using Serilog;
using System;
using System.Collections.Generic;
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
        /// Static, so it is shared by every instance in every context, and with a count of one only
        /// a single SaveAsync body holds it at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Backing field shared by UserAccGuid, CashierGuid and UserAccountingGuid, so setting any
        /// of the three changes what the other two return.
        /// </summary>
        private Guid userAccGuid;
        /// <summary>
        /// Holds only null or a non-empty Guid, because the TafsilGuid setter turns Guid.Empty into
        /// null.
        /// </summary>
        private Guid? tafsilGuid;
        public BajeSettings BajeSettings { get; set; }
        public HesabyarSettings HesabyarSettings { get; set; }

        /// <summary>
        /// Computed on each read from UserRegisterDateM with Calendar.MiladiToShamsi; the ignore
        /// attributes keep it out of XML and JSON, so only the DateTime form is stored.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public string UserRegisterDateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(UserRegisterDateM);
            }
        }

        /// <summary>
        /// Same as UserRegisterDateSh, but built from UserExpireDateM and never serialized.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public string UserExpireDateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(UserExpireDateM);
            }
        }

        public string CacheApiURL { get; set; } = "";

        /// <summary>
        /// Returns 0 when CustomerInfo is null, so a caller cannot tell "no customer" from a
        /// customer whose Id is 0.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public int CusId
        {
            get
            {
                if (CustomerInfo == null)
                    return 0;
                else
                    return CustomerInfo.Id;
            }
        }

        /// <summary>
        /// Returns 0 when HesabInfo is null, through the null-conditional and the null-coalescing
        /// fallback.
        /// </summary>
        [XmlIgnore]
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public int HesabTreeId
        {
            get
            {
                return this.HesabInfo?.Id ?? 0;
            }
        }

        public short DepId { get; set; }

        public string PaymentURL { get; set; }

        public string UserName { get; set; }

        public string UserEmail { get; set; }

        public string UserMobile { get; set; }

        /// <summary>
        /// شماره کاربر
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// A Guid.Empty assignment is ignored, so once a value is set it can be replaced by another
        /// non-empty Guid but never cleared back to empty.
        /// </summary>
        public Guid UserAccGuid
        {
            get
            {
                return userAccGuid;
            }

            set
            {
                if (value != Guid.Empty)
                    userAccGuid = value;
            }
        }

        public Guid UserDepGuid { get; set; }

        /// <summary>
        /// تاریخ ثبت کاربر
        /// </summary>
        public DateTime UserRegisterDateM { get; set; }

        public DateTime UserExpireDateM { get; set; }

        /// <summary>
        /// مسیر نسبی تنظیمات در فایل برای همگام سازی در اندروید
        /// </summary>
        public string RelativePath { get; set; }

        /// <summary>
        /// توضیحات کاربر
        /// </summary>
        public string UserDescription { get; set; }

        /// <summary>
        /// آیا در موقع فروش بررسی و ثبت موقعیت جغرافیایی انجام می شود
        /// </summary>
        public bool GpsEnable { get; set; }

        public string SiteUrl { get; set; }
        public SiteType SiteType { get; set; }

        public bool AndroidPrint { get; set; }

        public Sync SyncInfo { get; set; }

        public ENSource Source { get; set; }

        public new LastSavedNumbers LastSaved { get; set; }

        /// <summary>
        /// اطلاعات رابط فروش مربوط به سرویس وب
        /// </summary>
        public WebCus CustomerInfo { get; set; }

        /// <summary>
        /// سفارش فروش کاربر مربوط به سرویس وب
        /// </summary>
        public WebOrder Order { get; set; }

        public byte[] HashedPassword { get; set; }

        /// <summary>
        /// تنظیمات چاپ
        /// </summary>
        public List<AndroidPrintStyle> AndroidPrintStyles { get; set; }

        /// <summary>
        /// آیا اعتبار فعال دارد؟
        /// </summary>
        public bool IsHaveTicketting { get; set; }

        public WebHesabTree HesabInfo { get; set; }

        /// <summary>
        /// real location of corporation information for prints
        /// </summary>
        public string DepartmentDescription { get; set; }

        public string MetaDescription { get; set; }

        public string MetaKeyword { get; set; }

        public string Script { get; set; }

        public string ScriptHeader { get; set; }

        public string ScriptFooter { get; set; }

        public string ScriptCounter { get; set; }

        public string ScriptEnamad { get; set; }

        /// <summary>
        /// Reads the company address from LocalSettingBusiness for this ContextGuid on every access
        /// and puts an address label in front of it; an empty or null address gives an empty
        /// string, with no label.
        /// </summary>
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public string PrintDepAddWithTitle
        {
            get
            {
                var add = "";
                if (!string.IsNullOrEmpty(LocalSettingBusiness.GetSetting(this.ContextGuid).CompanyInfo.Address))
                    add += LocalSettingBusiness.GetSetting(this.ContextGuid).CompanyInfo.Address;
                if (!string.IsNullOrEmpty(add))
                {
                    add = add.Insert(0, "آدرس: ");
                }
                return add;
            }
        }

        /// <summary>
        /// Uses only the first non-empty value in the order Telephone, Mobile, Fax. For example,
        /// with Telephone empty, Mobile "X" and Fax "Y", the result is the phone label followed by
        /// "X", and Fax is never read. When all three are empty, the result is an empty string.
        /// </summary>
        [Newtonsoft.Json.JsonIgnoreAttribute]
        public string PrintDepTelWithTitle
        {
            get
            {
                var tel = "";
                if (!string.IsNullOrEmpty(LocalSettingBusiness.GetSetting(this.ContextGuid).CompanyInfo.Telephone))
                    tel += LocalSettingBusiness.GetSetting(this.ContextGuid).CompanyInfo.Telephone;
                if (string.IsNullOrEmpty(tel))
                {
                    if (!string.IsNullOrEmpty(LocalSettingBusiness.GetSetting(this.ContextGuid).CompanyInfo.Mobile))
                        tel += LocalSettingBusiness.GetSetting(this.ContextGuid).CompanyInfo.Mobile;
                }
                if (string.IsNullOrEmpty(tel))
                {
                    if (!string.IsNullOrEmpty(LocalSettingBusiness.GetSetting(this.ContextGuid).CompanyInfo.Fax))
                        tel += LocalSettingBusiness.GetSetting(this.ContextGuid).CompanyInfo.Fax;
                }
                if (!string.IsNullOrEmpty(tel))
                {
                    tel = tel.Insert(0, "تلفن: ");
                }
                return tel;
            }
        }

        public List<SocialNetwork> LstSocialNetwork { get; set; }

        /// <summary>
        /// تنظیمات پرداخت برخط
        /// </summary>
        public PayOnlineGlobalSettings PayOnline { get; set; }

        public DateTime CurrentServerTime
        {
            get; set;
        }

        public string ContextGuid { get; set; }

        public List<MediaLinks> LstMediaLinks { get; set; }

        /// <summary>
        /// Another view of userAccGuid with the same rule that Guid.Empty is ignored, so reading
        /// CashierGuid returns the user account Guid.
        /// </summary>
        public Guid CashierGuid
        {
            get
            {
                return userAccGuid;
            }

            set
            {
                if (value != Guid.Empty)
                    userAccGuid = value;
            }
        }

        /// <summary>
        /// Empty is stored as null, so a reader only has to test for null. Both null and Guid.Empty
        /// come back as null.
        /// </summary>
        public Guid? TafsilGuid
        {
            get
            {
                return tafsilGuid;
            }

            set
            {
                if ((value ?? Guid.Empty) == Guid.Empty)
                    tafsilGuid = null;
                else
                    tafsilGuid = value;
            }
        }

        //تاریخ آخرین نسخه از اطلاعات سرور- اطلاعاتی همچون نسخه فایل ها- اطلاعات هسته
        public DateTime Version { get; set; } = DateTime.Now;

        /// <summary>
        /// iniailze cache object
        /// </summary>
        /// <param name="contextGuid"></param>
        public UserInformationBusiness(string contextGuid)
        {
            // Every cache lookup in this class goes through ContextGuid, so an instance built with
            // the parameterless constructor needs ContextGuid set before any save, update or
            // print-label call.
            this.ContextGuid = contextGuid;
        }

        public UserInformationBusiness()
        {
        }

        /// <summary>
        /// Marked obsolete with the error flag, so any source that uses it fails to compile. At
        /// runtime it would read and write the same userAccGuid field.
        /// </summary>
        [Obsolete("", true)]
        public new Guid UserAccountingGuid
        {
            get
            {
                return userAccGuid;
            }

            set
            {
                if (value != Guid.Empty)
                    userAccGuid = value;
            }
        }

        public Guid DefaultCusGroup { get; set; }
        /// <summary>
        /// اطلاعایت حساب های تفصیلی او و حساب متد های بانکی
        /// </summary>
        public List<UserAccCompact> UserAccCompacts { get; set; }
        #region Send to Host
        /// <summary>
        /// بررسی خطاهای اطلاعات
        /// </summary>
        /// <returns></returns>
        public ReturnedSaveFuncInfo CheckValidation(CancellationToken token)
        {
            // Only UserName is checked here. An exception is recorded in the returned result
            // instead of being thrown, so callers always get a result object back.
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(UserName))
                {
                    // The second argument names the field, so callers can attach the message to
                    // the UserName input.
                    ret.AddError("نام کاربری وارد شده خالی است", "UserName");
                }
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            return ret;
        }
        /// <summary>
        /// The flow is: take the shared semaphore, begin a transaction when no tranName was given,
        /// validate, then save through the repository. The finally block ends the transaction,
        /// using ret.HasError. tryCount and token are passed on to the repository save.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default(CancellationToken), bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            using (var monitor = new JaegerMonitor())
            {
                // Records how far the method got, so the log messages in the catch block show the
                // step where the exception happened.
                var line = 0;
                var autoTran = string.IsNullOrEmpty(tranName);
                line = 1;
                // An empty tranName means this call owns the transaction. A caller that passes a
                // name keeps control of beginning and ending its own transaction.
                if (autoTran)
                {
                    tranName = Guid.NewGuid().ToString();
                }
                line = 2;
                var ret = new ReturnedSaveFuncInfo();
                bool transactionHasBeenCreated = false;
                try
                {
                    // The guard is taken before the transaction begins, so two saves cannot
                    // interleave their transaction and write steps. Its token is checked after
                    // each step, so a cancellation stops the work before the repository write.
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "UserInformationBusiness/SaveAsync", 60000, token))
                    {
                        line = 4;
                        if (dis.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        // The begin result is merged into ret, so a failure to begin shows up as
                        // an error there and is also seen by the ret.HasError check below.
                        if (autoTran)
                            ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                        line = 5;
                        // This flag is set right after the transaction step. A cancellation seen
                        // before it returns early, and the finally block then does not try to end
                        // a transaction that was never begun.
                        transactionHasBeenCreated = true;
                        if (dis.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();


                        ret.AddReturnedValue(this.CheckValidation(token));
                        if (dis.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();
                        line = 6;
                        // Validation errors, or an earlier error when the transaction began, stop
                        // the save before the repository is called. The finally block still ends
                        // the transaction, and ret.HasError is true at that point.
                        if (ret.HasError) return ret;

                        // The repository gets this same instance together with tranName, so its
                        // write runs inside the transaction begun above or inside the caller's
                        // transaction.
                        ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.IUserInformation.SaveAsync(this, tryCount, token, tranName));

                        line = 7;
                    }
                }
                catch (OperationCanceledException)
                {
                    ret.AddErrorTokenIsCancelled();
                }
                catch (Exception exc)
                {
                    // A missing or disposed cache makes the exception propagate after it is logged
                    // as a warning. Any other exception is folded into ret and returned as an
                    // error.
                    if (ClsCache.GetCache(this.ContextGuid)?.IsDisposed ?? true)
                    {
                        Log.Warning(exc, $"#Line_{line} cache is nulll or disposed!");
                        throw;
                    }
                    else
                    {
                        Log.Error(exc, $"#Line_{line}/Cahce is not disposed or null.");
                        ret.AddReturnedValue(exc);
                    }
                }
                finally
                {
                    // The non-short-circuit & is harmless because both operands are plain bools.
                    // The finally block also runs after the early cancellation returns.
                    if (autoTran & transactionHasBeenCreated)
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError));
                }
                return ret;
            }
        }

        /// <summary>
        /// Works like SaveAsync but takes no semaphore and does no validation. When DefaultCusGroup
        /// is empty, it is filled first, so the stored record always carries a customer group if
        /// any exists.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateAsync(EnSystem system, string username = "", string password = "", short tryCount = 10, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // Takes the Guid of the first group from CusGroupBusiness.GetAllAsync. When the
                // call returns null or no groups, DefaultCusGroup stays Guid.Empty.
                if (this.DefaultCusGroup == Guid.Empty)
                {
                    this.DefaultCusGroup = (await CusGroupBusiness.GetAllAsync(this.ContextGuid, system, true, token: token))?.FirstOrDefault()?.Guid ?? Guid.Empty;
                }
                // The group lookup above runs before the transaction begins, so it is not part of
                // that transaction.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(await ClsCache.GetCache(this.ContextGuid).CacheRepository.IUserInformation.UpdateAsync(this, username, password, tryCount: tryCount, token: token, tranName: tranName));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            finally
            {
                // Runs for every owned transaction, whether the begin or the update succeeded or
                // failed, and passes ret.HasError so the outcome follows the recorded errors.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(this.ContextGuid, tranName, ret.HasError));
            }
            return ret;
        }
        #endregion
        #region Get From Host
        /// <summary>
        /// Waits up to 10 seconds for the cache of this context to expose its IUserInformation
        /// repository, then loads the user through it. Every failure, including the timeout, is
        /// logged and turned into a null return.
        /// </summary>
        public static async Task<UserInformationBusiness> GetAsync(string contextGuid, string tranName = "")
        {
            var line = 0;
            try
            {
                var cache = ClsCache.GetCache(contextGuid);
                // One 10 second source covers both the wait below and the repository GetAsync
                // call, so time spent waiting leaves less time for the load itself.
                var cts = new CancellationTokenSource(10000);
                var token = cts.Token;
                // Polls every 100 ms and looks the cache up again each time, because the cache
                // object may be replaced while it initializes. That gives about 100 attempts
                // before the timeout exception.
                while (!(cache?.CacheRepository?.IUserInformation != null))
                {
                    await Task.Delay(100);
                    cache = ClsCache.GetCache(contextGuid);
                    if (token.IsCancellationRequested)
                    {
                        throw new Exception("cache timedOut for initialization after 10 seconds!");
                    }
                }
                if (cache == null)
                {
                    throw new Exception("cache is null");
                }
                else if (cache?.CacheRepository?.IUserInformation == null)
                    throw new Exception("User info is null");
                line = 1;
                return await ClsCache.GetCache(contextGuid).CacheRepository.IUserInformation.GetAsync(token: token, tranName: tranName);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Looks the cache up again for the diagnostics, so the log shows the state at the
                // moment of failure and not the state when the call began.
                Log.Error(e, $"Line:{line} \r\n ContextGuid:{contextGuid} \r\n TranName:{tranName} \r\n IUserInformation Is Null? {ClsCache.GetCache(contextGuid)?.CacheRepository?.IUserInformation == null} \r\n ClsCache.GetCache Is Null? {ClsCache.GetCache(contextGuid) == null} \r\n CacheRepository.IsDispose:{ClsCache.GetCache(contextGuid)?.CacheRepository?.IsDisposed ?? true}");
                return null;
            }
        }

        private static SemaphoreSlim loginResponseSemaphor = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Posts a login built from the first config only and returns the web call's result.
        /// Further processing of a successful login is started in the background and is not
        /// awaited, so its outcome is not part of the returned value.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> GetFromWebServiceAsync(string contextGuid, List<ClientConfig> configs, CancellationToken token = default(CancellationToken))
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>();
                var line = 0;
                try
                {
                    #region Get LoginResponse

                    line = 1;
                    // Only configs[0] is read. An empty list throws here, and the exception is
                    // logged and returned as an error by the catch below.
                    var wsr = await HttpHelpers.PostToApi<LoginResponseEventArgs, WebServiceRequest<LoginExtention>>(new WebServiceRequest<LoginExtention>()
                    {
                        ConnectionData =configs[0].ToLoginExtention()
                    }, "https://service.example/Webservice/User/NewLogin", null, false, 15000, 3);
                    ret.AddReturnedValue(wsr);
                    // Turns any error recorded from the post into an exception, so a failed call
                    // skips the processing below and reaches the catch.
                    ret.throwExceptionIfError();
                    line = 2;
                    if (wsr.value.HttpClietnStatusCode == System.Net.HttpStatusCode.OK)
                    {
                        line = 3;
                        var loginResponse = wsr.value.Data;
                        line = 4;
                        // When the cache is null, the null-conditional yields null, which is not
                        // equal to Android, so updateAccount is true in that case.
                        var updateAccount = ClsCache.GetCache(contextGuid)?.Source != ENSource.Android;
                        line = 5;
                        // The lifted comparison is false when the cache or BufferConfigs is null,
                        // so processing needs buffered configs, a Success status and a UserInfo.
                        if (ClsCache.GetCache(contextGuid)?.BufferConfigs?.Count() > 0
                            &&  loginResponse != null && loginResponse.Status == PacketParser.Entities.EnLoginResult.Success
                            && loginResponse.UserInfo != null)
                        {
                            // Task.Run starts ProccessLoginResponse without awaiting it, so this
                            // method returns before that work ends, and exceptions from it do not
                            // reach this catch.
                            var tmp = Task.Run(async () => await ProccessLoginResponse(contextGuid, loginResponse, token, updateAccount));
                        }
                    }
                    line = 6;
                    #endregion

                }
                catch (Exception exc)
                {
                    Log.Error(exc, $"line:{line}");
                    ret.AddReturnedValue(exc);
                }
                return ret;
            }
        }

        /// <summary>
        /// Wraps the single config in a one-item list and calls the list overload.
        /// </summary>
        public static Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> GetFromWebServiceAsync(string contextGuid, ClientConfig config, CancellationToken token = default(CancellationToken))
        {
            return GetFromWebServiceAsync(contextGuid, new List<ClientConfig>{ config }, token);
        }


        #region GetFromHost
        /// <summary>
        /// Returns the login status together with the user. A buffered Success state is mapped into
        /// a new instance, and any other state falls back to a stored credential lookup.
        /// watingSeconds is turned into milliseconds, so the default 60 becomes 60000. Exceptions
        /// are logged and rethrown.
        /// </summary>
        public static async Task<Tuple<EnLoginResult,UserInformationBusiness>> GetAsync(string contextGuid, string username, string password, CancellationToken token, int watingSeconds = 60, string tranName = "")
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var temp = await ClsCache.GetCache(contextGuid).GetCustomerBuffer(username, password, token, watingSeconds*1000);
                    await temp.value.GetStateAsync();
                    // GetStateAsync runs first, so LastLoginState holds the refreshed state and
                    // not a stale one.
                    if (temp.value.LastLoginState.Status == EnLoginResult.Success)
                    {
                        UserInformationBusiness userInfo = await UserInformationMapper.Instance.MapAsync(contextGuid, temp.value.LastLoginState.UserInfo, new UserInformationBusiness(contextGuid), "", token);
                        return new Tuple<EnLoginResult, UserInformationBusiness>(temp.value.LastLoginState.Status, userInfo);
                    }
                    else
                    {
                        // Only reached when the buffered state is not Success. The stored record
                        // then decides the result.
                        var userInfo = await ClsCache.GetCache(contextGuid).CacheRepository.IUserInformation
                            .GetByCredentialAsync(username, password, token: token, tranName: tranName);
                        // A user found without a tafsil Guid counts as NotExists, and that user
                        // object is still returned in the tuple. A null user also gives NotExists.
                        if (userInfo != null && userInfo.TafsilGuid != null && userInfo.TafsilGuid != Guid.Empty)
                            return new Tuple<EnLoginResult, UserInformationBusiness>(EnLoginResult.Success, userInfo);
                        else
                            return new Tuple<EnLoginResult, UserInformationBusiness>(EnLoginResult.NotExists, userInfo);
                    }
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    throw;
                }
            }
        }
        #endregion
        public static Task<IEnumerable<UserInformationBusiness>> GetAllAsync(string contextGuid, CancellationToken token, string tranName)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IUserInformation.GetAllAsync(token, tranName);
        }
        #endregion
        // بررسی مشابهت کلمه عبور
        public bool IsTruePassword(string password)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Hashes the candidate password with the same CalcHash that FillHash uses, so
                    // the two byte arrays can be compared directly.
                    var hash = PacketParser.Utilities.CalcHash(password);
                    // A null on either side or a length mismatch fails at once. This means a user
                    // with no stored hash never matches any password.
                    if (hash == null || HashedPassword == null || hash.Length != HashedPassword.Length)
                        return false;
                    else
                    {
                        // Compares byte by byte and returns false at the first differing byte.
                        for (int i = 0; i < hash.Length; i++)
                        {
                            if (hash[i] != HashedPassword[i])
                                return false;
                        }
                    }

                    return true;
                }
                catch (Exception exc)
                {
                    // Unlike most methods here, this one rethrows after logging, so a hashing
                    // failure reaches the caller instead of reading as a wrong password.
                    Log.Error(exc, "");
                    throw;
                }
            }
        }

        public static int DbCount
        {
            get { return 0; }
        }

        /// <summary>
        /// Returns new copies of the styles that are non-null, have non-empty Html and match
        /// printType, so a caller can change them without touching AndroidPrintStyles. The result
        /// is never null: no matches or an exception both give an empty list, or a partly filled
        /// one if the exception happens during copying.
        /// </summary>
        internal List<AndroidPrintStyle> GetAndroidPrintStyles(PrintType printType)
        {
            using (var monitor = new JaegerMonitor())
            {
                List<AndroidPrintStyle> lstStyles = new List<AndroidPrintStyle>();
                try
                {
                    var onlyBase = this.AndroidPrintStyles?.Where(p => p != null && !string.IsNullOrEmpty(p.Html) && p.PrintType == printType)?.ToList();
                    if (onlyBase?.Count > 0)
                    {
                        foreach (var item in onlyBase)
                        {
                            // Only the listed properties are copied. Any other property of
                            // AndroidPrintStyle keeps its default value in the copy.
                            lstStyles.Add(new AndroidPrintStyle()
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
                catch (Exception exc)
                {
                    // The exception is logged only, and the method still returns whatever styles
                    // were copied before it happened.
                    Log.Error(exc, "");
                }
                return lstStyles;
            }
        }

        /// <summary>
        /// Replaces any current Order with an empty, non-temporary order of type
        /// Document.FactorFroosh, dated now. The previous order is dropped.
        /// </summary>
        public void CreateNewOrder()
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    Order = new WebOrder()
                    {
                        ListKala = new List<WebOrderDetail>(),
                        Date = DateTime.Now,
                        FactorType = Document.FactorFroosh,
                        IsTemp = false
                    };
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                }
            }
        }

        /// <summary>
        /// Stores the hash that IsTruePassword later compares against. If CalcHash throws, the
        /// exception is logged and HashedPassword keeps its previous value.
        /// </summary>
        public void FillHash(string Password)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    HashedPassword = PacketParser.Utilities.CalcHash(Password);
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                }
            }
        }

        public bool SyncsKolMoeinTafsil { get; set; }
    }
}
