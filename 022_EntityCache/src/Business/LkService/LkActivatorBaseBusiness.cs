/*
 * Reads and checks licensing state for software packages: demo status, lock information, serials,
 * warranty days, remaining demo days, activation codes and application levels. Protected instance
 * wrappers pass this object's ContextGuid to public static counterparts, so subclasses and outside
 * callers run the same logic. Most static methods wrap one call on ObdaDexInstances.Instance in a
 * try/catch, log any exception with Serilog and fold the outcome into a ReturnedSaveFuncInfo
 * result. The activation-code and level wrappers return the hub's task directly. Static events
 * carry message, kill and CRM notifications raised by any subclass to shared subscribers.
 */
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.LkService;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using static PacketParser.ResourceManagement;
using Serilog;
using JsonConvert = Newtonsoft.Json.JsonConvert;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.LockService;
using PacketParser.Assistance;
using PacketParser.Entities.Interfaces;
using EntityCache.Business.LkService.Interfaces;

namespace EntityCache.Business.LkService
{
    /// <summary>
    /// This is the base for package activators. The instance methods forward to the static ones
    /// with this object's ContextGuid. Hub access always goes through ObdaDexInstances.Instance,
    /// and most wrappers return status in a result object instead of throwing.
    /// </summary>
    public abstract class LkActivatorBaseBusiness : IHasContext
    {
        /// <summary>
        /// number of Demo days
        /// </summary>
        public const int DemoDaysCount = (int)10;
        /// <summary>
        /// Version شماره بیلدی که در حال حاظر روی سیستم در حال اجرا می باشد
        /// </summary>
        public static string VersionAccounting
        {
            get
            {
                // The executable path is built from AppContext.BaseDirectory plus the current
                // process name with ".exe" appended, and the file version comes from that file.
                // The string RemoveNoNumbers returns is padded on the right with '0' to at least
                // four characters, then cut to its first four. For example, "12" becomes "1200"
                // and "123456" becomes "1234".
                var ret = PacketParser.Text.RemoveNoNumbers(FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(AppContext.BaseDirectory, $"{Process.GetCurrentProcess().ProcessName}.exe")).FileVersion);
                while (ret.Length < 4)
                    ret += "0";
                return ret.Substring(0, 4);
            }
        }
        /// <summary>
        /// Version شماره بیلدی که در حال حاظر روی سیستم در حال اجرا می باشد
        /// </summary>
        public static string VersionScale
        {
            get
            {
                // Same body as VersionAccounting, so both properties always yield the same four
                // characters for a given executable.
                var ret = PacketParser.Text.RemoveNoNumbers(FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(AppContext.BaseDirectory, $"{Process.GetCurrentProcess().ProcessName}.exe")).FileVersion);
                while (ret.Length < 4)
                    ret += "0";
                return ret.Substring(0, 4);
            }
        }
        /// <summary>
        /// Version شماره بیلدی که در حال حاظر روی سیستم در حال اجرا می باشد
        /// </summary>
        public static string VersionHozor
        {
            get
            {
                // Same computation as VersionAccounting. CheckDemoAsync and
                // GetSoftwareSerialHozorAsync pass this value to the hub for the Hozor package.
                var ret = PacketParser.Text.RemoveNoNumbers(FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(AppContext.BaseDirectory, $"{Process.GetCurrentProcess().ProcessName}.exe")).FileVersion);
                while (ret.Length < 4)
                    ret += "0";
                return ret.Substring(0, 4);
            }
        }
        /// <summary>
        /// Version شماره بیلدی که در حال حاظر روی سیستم در حال اجرا می باشد
        /// </summary>
        public static string VersionDepartment
        {
            get
            {
                // Same computation as VersionAccounting. CheckDemoAsync uses this value for the
                // Department package.
                var ret = PacketParser.Text.RemoveNoNumbers(FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(AppContext.BaseDirectory, $"{Process.GetCurrentProcess().ProcessName}.exe")).FileVersion);
                while (ret.Length < 4)
                    ret += "0";
                return ret.Substring(0, 4);
            }
        }
        /// <summary>
        /// The context key handed to every static method by the protected wrappers. It is set only
        /// in the constructor.
        /// </summary>
        public string ContextGuid { get; private set; }
        #region Ctor
        /// <summary>
        /// Plain assignments can't throw here, so the catch only logs. An exception would leave the
        /// properties unset rather than failing construction.
        /// </summary>
        public LkActivatorBaseBusiness(string contextGuid, ENSource source, ILkClientManager instance)
        {
            try
            {
                this.ContextGuid = contextGuid;
                this.ClientManagerInstance = instance;
                this.Source = source;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
        #region Events
        /// <summary>
        /// Static events are shared by every activator instance. A handler added once receives
        /// notifications from all subclasses until it is removed.
        /// </summary>
        public static event Func<List<string>, Task> OnProcessMessage;
        public static event Func<ILkUiFactory, ReturnedSaveFuncInfo, Task> OnKillProcess;
        public static event Func<string, Task> OnProcessCrm;
        #endregion
        #region Methods
        public ILkClientManager ClientManagerInstance { get; private set; }
        public ENSource Source { get; private set; }
        #region Helpful methods
        /// <summary>
        /// With no subscribers the null-conditional call does nothing. The returned Task is not
        /// awaited, so the caller continues without waiting for handlers. For a multicast delegate,
        /// Invoke returns only the last handler's Task.
        /// </summary>
        protected void FireOnProcessMessage(List<string> urlList)
        {
            OnProcessMessage?.Invoke(urlList);
        }
        protected void FireOnKillProcess(ILkUiFactory owner, ReturnedSaveFuncInfo res)
        {
            OnKillProcess?.Invoke(owner, res);
        }
        /// <summary>
        /// Subscribers get a full URL rather than the serial. For serial "123" the URL is
        /// CRMBaseURL followed by "/extend/code/123".
        /// </summary>
        protected void FireOnProcessCrm(string lkSerial)
        {
            OnProcessCrm?.Invoke($"{TextBrandResourceManagement.CRMBaseURL}/extend/code/{lkSerial}");
        }
        #endregion
        /// <summary>
        /// ارزیابی ورژن مورد بررسی آیا دموی بوده یا نسخه نصب شده اصل می باشد بهمراه تعداد روز های استفاده در حالت دمو
        /// </summary>
        /// <param name="package">برنامه مورد بررسی</param>
        protected Task<ReturnedSaveFuncInfoWithValue<LkDemoInformation>> CheckDemoAsync(Package package, CancellationToken token)
        {
            return LkActivatorBaseBusiness.CheckDemoAsync(ContextGuid, package, token);
        }
        /// <summary>
        /// ارزیابی ورژن مورد بررسی آیا دموی بوده یا نسخه نصب شده اصل می باشد بهمراه تعداد روز های استفاده در حالت دمو
        /// </summary>
        /// <param name="package">برنامه مورد بررسی</param>
        public static async Task<ReturnedSaveFuncInfoWithValue<LkDemoInformation>> CheckDemoAsync(string contextGuid, Package package, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfoWithValue<LkDemoInformation>();
            // Ensures value is non-null before any branch runs. A package other than Accounting,
            // Hozor or Department adds nothing and is returned with this empty LkDemoInformation.
            res.value ??= new LkDemoInformation();
            try
            {
                var demo = new LkDemoBusiness(contextGuid);
                // The three checks compare the same package value, so at most one of them runs.
                // Each passes its own version string and IsMiddleware true to the demo check.
                if (Package.Accounting == package)
                    res.AddReturnedValue(await demo.GetIsDemoAsync(LkActivatorBaseBusiness.VersionAccounting, package, IsMiddleware: true, token: token));
                if (Package.Hozor == package)
                    res.AddReturnedValue(await demo.GetIsDemoAsync(LkActivatorBaseBusiness.VersionHozor, package, IsMiddleware: true, token: token));
                if (Package.Department == package)
                    res.AddReturnedValue(await demo.GetIsDemoAsync(LkActivatorBaseBusiness.VersionDepartment, package, IsMiddleware: true, token: token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is logged and also recorded in the result, so callers see the
                // failure without a throw.
                res.AddReturnedValue(ex);
            }
            return res;
        }
        public static async Task<ReturnedSaveFuncInfo> CheckLKWithWebServiceAsync(string contextGuid, Package package, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Exceptions are logged here but not added to res, so a failed call returns a
                // result with no error entry recorded by this method.
                res.AddReturnedValue(await ObdaDexInstances.Instance.CheckActivation.CheckLKWithWebServiceAsync(package, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return res;
        }
        protected Task<ReturnedSaveFuncInfoWithValue<LockInformation>> GetLockInformationAsync(Package package, CancellationToken token)
        {
            return LkActivatorBaseBusiness.GetLockInformationAsync(ContextGuid, package, token);
        }
        public static async Task<ReturnedSaveFuncInfoWithValue<LockInformation>> GetLockInformationAsync(string contextGuid, Package package, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfoWithValue<LockInformation>();
            try
            {
                // The hub result is merged into res, and its value is copied explicitly.
                // CheckDaysAsync and GetRemDaysAsync read res.value directly. After an exception,
                // value keeps its default (null).
                var ret = await ObdaDexInstances.Instance.Environment.GetLockInformationAsync(package, token);
                res.AddReturnedValue(ret);
                res.value = ret.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        protected Task<ReturnedSaveFuncInfoWithValue<long>> GetLkSerialAsync(CancellationToken token)
        {
            return LkActivatorBaseBusiness.GetLkSerialAsync(ContextGuid, token);
        }
        public static async Task<ReturnedSaveFuncInfoWithValue<long>> GetLkSerialAsync(string contextGuid, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfoWithValue<long>();
            try
            {
                    // If the hub instance is missing, this method returns a serial of 0 instead of
                    // throwing. No other method in this class checks Instance for null.
                    var cytaRo = ObdaDexInstances.Instance;
                    if (cytaRo == null)
                    {
                        res.value = 0;
                        return res;
                    }
                    var ret = await cytaRo.Environment.GetLkSerialAsync(token);
                // Unlike GetLockInformationAsync, res.value is not assigned here, so the serial
                // reaches the caller only through AddReturnedValue.
                res.AddReturnedValue(ret);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        protected async Task<ReturnedSaveFuncInfoWithValue<LKInfo>> GetLkInfoAsync(CancellationToken token)
        {
            return await LkActivatorBaseBusiness.GetLkInfoAsync(ContextGuid, token);
        }
        public static async Task<ReturnedSaveFuncInfoWithValue<LKInfo>> GetLkInfoAsync(string contextGuid, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfoWithValue<LKInfo>();
            try
            {
                // Exceptions are logged but not recorded in res.
                res.AddReturnedValue(await ObdaDexInstances.Instance.Environment.GetLkInfoAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return res;
        }
        public static async Task<ReturnedSaveFuncInfo> SetLockInformationAsync(string contextGuid, LockInformation lk, Package package, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // SetLockInformationAsync persists lk for the package. GetRemDaysAsync calls it to
                // store a newly set start date.
                res.AddReturnedValue(await ObdaDexInstances.Instance.Environment.SetLockInformationAsync(lk, package, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return res;
        }
        /// <summary>
        /// These pass-throughs have no try/catch. Exceptions reach the caller, and a missing
        /// Instance throws at call time because the methods are not async.
        /// </summary>
        protected Task<ReturnedSaveFuncInfoWithValue<clsLkError>> CheckValidLkClientAsync(string uniqueId, Package package, CancellationToken token = default)
        {
            return ObdaDexInstances.Instance.Server.CheckValidLkClientAsync(uniqueId, package, token);
        }
        protected Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationCodeAsync(Package package, CancellationToken token)
        {
            return ObdaDexInstances.Instance.CheckActivation.GetActivationCodeAsync(package, token);
        }
        /// <summary>
        /// بررسی دوره گارانتی
        /// </summary>
        protected Task<ReturnedSaveFuncInfoWithValue<bool>> CheckDaysAsync(Package package, LockInformation lkInfo, CancellationToken token)
        {
            return LkActivatorBaseBusiness.CheckDaysAsync(ContextGuid, lkInfo, package, token);
        }
        /// <summary>
        /// بررسی دوره گارانتی
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<bool>> CheckDaysAsync(string contextGuid, LockInformation lkInfo, Package package, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                // A caller may pass null to have the lock information fetched for the package. The
                // fetch's status is merged into this result.
                if (lkInfo == null)
                {
                    var ret = await GetLockInformationAsync(contextGuid, package, token);
                    res.AddReturnedValue(ret);
                    lkInfo = ret.value;
                }
                // NumberOfdays is cleaned by RemoveNoNumbers and parsed to a short. A missing
                // lkInfo or NumberOfdays is replaced with an empty string first.
                var days =PacketParser.Text.RemoveNoNumbers(lkInfo?.NumberOfdays ?? "", "").ParseToShort();
                // A negative day count fails the check immediately.
                if (days < 0)
                {
                    res.value = false;
                    return res;
                }

                // The test is (ActiveDate minus now) in whole days, compared with days. With days
                // 30 and ActiveDate 40 days ahead, 40 > 30 returns the default false. A past
                // ActiveDate gives a negative difference and reaches true. A missing ActiveDate
                // counts as ten years ago, which also passes.
                if (((lkInfo?.ActiveDate ?? DateTime.Now.AddYears(-10)) - DateTime.Now).Days > days)
                    return res;
                res.value = true;
            }
            catch (Exception ex)
            {
                // Any exception forces false and records the exception in the result.
                res.value = false;
                res.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return res;
        }
        protected async Task<ReturnedSaveFuncInfoWithValue<string>> GetClientSetAsync(Package package, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                // GetClientSetAsync is instance-only and has no static counterpart, unlike most
                // methods here.
                var ret = await ObdaDexInstances.Instance.CheckActivation.GetClientSetAsync(package, token);
                res.AddReturnedValue(ret);
                res.value = ret.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        protected Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerialAccountingAsync(CancellationToken token)
        {
            return LkActivatorBaseBusiness.GetSoftwareSerialAccountingAsync(ContextGuid, token);
        }
        public static async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerialAccountingAsync(string contextGuid, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                // The Accounting version string is passed so the serial is tied to the running
                // build. Exceptions are logged but not recorded in res.
                var ret = await ObdaDexInstances.Instance.SoftwareSerialManager.GetSoftwareSerial_AccountingAsync(LkActivatorBaseBusiness.VersionAccounting, token);
                res.AddReturnedValue(ret);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return res;
        }
        protected Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerialHozorAsync(CancellationToken token)
        {
            return LkActivatorBaseBusiness.GetSoftwareSerialHozorAsync(ContextGuid, token);
        }
        public static async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerialHozorAsync(string contextGuid, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                // Only the value is copied. The hub result's status entries are not merged into
                // res, so callers see just the serial or null.
                var ret = await ObdaDexInstances.Instance.SoftwareSerialManager.GetSoftwareSerial_HozorAsync(LkActivatorBaseBusiness.VersionHozor, token);
                res.value = ret.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return res;
        }
        public async static Task<ReturnedSaveFuncInfoWithValue<int>> GetRemDaysAsync(string contextGuid, Package package, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<int>(); ;
            try
            {
                // A failed or empty lock lookup becomes a new LockInformation. Because of ??=, the
                // replacement is also written back to getDate.value.
                var getDate = await GetLockInformationAsync(contextGuid, package, token);
                ret.AddReturnedValue(getDate);
                var regObject = getDate.value ??= new LockInformation();
                // X12Mx is the demo start date. When it is absent, today's date is stored and
                // saved back, so later calls count from the first call.
                if (regObject.X12Mx == null)
                {
                    regObject.X12Mx = DateTime.Now.Date;
                    ret.AddReturnedValue(await SetLockInformationAsync(contextGuid, regObject, package, token));
                }
                var dtDemoEndLimit = Convert.ToDateTime(regObject.X12Mx).AddDays(LkActivatorBaseBusiness.DemoDaysCount);
                int remdays = 0;
                // Since remdays is 0, v equals the whole days from today to the demo end, which is
                // X12Mx plus DemoDaysCount. A start today gives 10. A start 12 days ago gives -2,
                // which is clamped to 0.
                int v = Convert.ToInt32((remdays - (DateTime.Now.Date.Subtract(dtDemoEndLimit)).Days));
                // Values outside 0..DemoDaysCount become 0. A start date 5 days in the future
                // gives 15, so the result is 0 rather than 15.
                ret.value = (v >= 0 && v <= DemoDaysCount) ? v : 0;
            }
            catch (Exception ex)
            {
                // Any failure reports zero remaining demo days and records the exception.
                ret.value = 0;
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }
        protected Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingSadeActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            // The four accounting activation-code wrappers differ only in which hub method they
            // call. They forward every argument unchanged and return the hub's task without
            // catching.
            return ObdaDexInstances.Instance.ActivationCode.GetAccountingSadeActivationCodeAsync(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
        }
        protected Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingMotevasetActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            return ObdaDexInstances.Instance.ActivationCode.GetAccountingMotevasetActivationCodeAsync(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
        }
        protected Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingPishrafteActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            return ObdaDexInstances.Instance.ActivationCode.GetAccountingPishrafteActivationCodeAsync(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
        }
        protected Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingJameActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
        {
            return ObdaDexInstances.Instance.ActivationCode.GetAccountingJameActivationCodeAsync(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
        }
        protected Task<ReturnedSaveFuncInfoWithValue<Level_Accounting>> GetApplicationTypeAsync(string softwareSerial, string hardwareSerial, string activationCode, CancellationToken token)
        {
            // GetApplicationTypeAsync derives the accounting level from the software serial,
            // hardware serial and activation code through the hub.
            return ObdaDexInstances.Instance.CheckActivation.GetApplicationTypeAsync(softwareSerial, hardwareSerial, activationCode, token);
        }
        public async static Task<ReturnedSaveFuncInfoWithValue<Level_Hozor>> GetHozorTypeAsync(string contextGuid, string softwareSerial, string hardwareSerial, string activationCode, bool isDemo, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<Level_Hozor>();
            try
            {
                // isDemo is forwarded to the hub's level check. Exceptions are logged but not
                // recorded, leaving value at the Level_Hozor default.
                var ret = await ObdaDexInstances.Instance.CheckActivation.GetHozorTypeAsync(softwareSerial, hardwareSerial, activationCode, isDemo, token);
                res.AddReturnedValue(ret);
                res.value = ret.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return res;
        }
        #endregion
    }
}
