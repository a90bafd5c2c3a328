/*
 * Wraps the licence ("lock") services reached through
 * Services.LockApiCollectionWithHealth.Instance and turns their replies into ReturnedSaveFuncInfo
 * results for derived activator classes. Most operations come in two forms: a public static method
 * that takes a contextGuid, and a protected instance overload that passes the ContextGuid stored
 * by the constructor. The rest are protected one-line forwards to a service. State shared by every
 * instance lives in statics: three events raised through the Fire helpers and a process-wide cache
 * of the lock serial. Composite checks build on the simple reads: CheckDaysAsync and
 * GetRemDaysAsync both start from GetLockInformationAsync, and GetRemDaysAsync may write the lock
 * information back. Error handling differs by method: some log the exception and record it in the
 * result, some only log it, one logs and rethrows, and the plain forwards catch nothing.
 */
using EntityCache.Business.LkService.Interfaces;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.LkService;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Entities.Interfaces;
using PacketParser.LkService;
using static PacketParser.ResourceManagement;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.LkService
{
  /// <summary>
  /// Abstract, so only derived activators are created. Instance state is just the context, source
  /// and client manager set in the constructor; everything else is static or forwards to the
  /// service singleton.
  /// </summary>
  public abstract class LkActivatorBaseBusiness : IHasContext
  {
    #region Properties


    /// <summary>
    /// Length in days of the demo window in GetRemDaysAsync. It is added to the demo start date and
    /// is also the upper bound of the remaining days that method reports.
    /// </summary>
    public const int DemoDaysCount = 10;
    /// <summary>
    /// Static, so a handler attached once receives raises from every activator instance. The Fire
    /// helpers get the handler's Task back from Invoke but do not await it, so the caller continues
    /// once the handler hits its first incomplete await. With several handlers attached, Invoke
    /// returns only the last handler's Task.
    /// </summary>
    public static event Func<List<string>, Task> OnProcessMessage;
    /// <summary>
    /// Receives the UI factory and result given to FireOnKillProcess; the static, unawaited
    /// behaviour described for OnProcessMessage applies here too.
    /// </summary>
    public static event Func<ILkUiFactory, ReturnedSaveFuncInfo, Task> OnKillProcess;
    /// <summary>
    /// Handlers receive the full CRM URL built by FireOnProcessCrm, not the bare serial.
    /// </summary>
    public static event Func<string, Task> OnProcessCrm;

    /// <summary>
    /// Set once by the constructor. The protected overloads pass it to their static counterparts,
    /// so a derived instance always works with the context it was created with.
    /// </summary>
    public string ContextGuid { get; private set; }

    public ILkClientManager ClientManagerInstance { get; private set; }

    public ENSource Source { get; private set; }

    /// <summary>
    /// On every access, reads the FileVersion of &lt;base directory&gt;/&lt;process name&gt;.exe
    /// and keeps what PacketParser.Text.RemoveNoNumbers leaves. It then pads with "0" to at least
    /// four characters and returns the first four: "15" becomes "1500" and "123456" becomes "1234".
    /// VersionScale, VersionHozor and VersionDepartment compute the same string in the same way.
    /// </summary>
    public static string VersionAccounting
    {
      get
      {
        string Result = PacketParser.Text.RemoveNoNumbers(FileVersionInfo.GetVersionInfo(Path.Combine(AppContext.BaseDirectory, Process.GetCurrentProcess().ProcessName + ".exe")).FileVersion, "");
        // The padding guarantees that Substring(0, 4) below has four characters to take when the
        // version string is short.
        while (Result.Length < 4)
          Result += "0";

        return Result.Substring(0, 4);
      }
    }

    public static string VersionScale
    {
      get
      {
        string Result = PacketParser.Text.RemoveNoNumbers(FileVersionInfo.GetVersionInfo(Path.Combine(AppContext.BaseDirectory, Process.GetCurrentProcess().ProcessName + ".exe")).FileVersion, "");
        while (Result.Length < 4)
          Result += "0";

        return Result.Substring(0, 4);
      }
    }

    public static string VersionHozor
    {
      get
      {
        string Result = PacketParser.Text.RemoveNoNumbers(FileVersionInfo.GetVersionInfo(Path.Combine(AppContext.BaseDirectory, Process.GetCurrentProcess().ProcessName + ".exe")).FileVersion, "");
        while (Result.Length < 4)
          Result += "0";

        return Result.Substring(0, 4);
      }
    }

    public static string VersionDepartment
    {
      get
      {
        string Result = PacketParser.Text.RemoveNoNumbers(FileVersionInfo.GetVersionInfo(Path.Combine(AppContext.BaseDirectory, Process.GetCurrentProcess().ProcessName + ".exe")).FileVersion, "");
        while (Result.Length < 4)
          Result += "0";

        return Result.Substring(0, 4);
      }
    }

    #endregion

    #region Constructor

    /// <summary>
    /// Exceptions here are logged to WebErrorLog and swallowed, so construction does not fail from
    /// this body. The arguments are stored without checks, so a null instance or contextGuid is
    /// kept as given.
    /// </summary>
    public LkActivatorBaseBusiness(string contextGuid, ENSource source, EntityCache.Business.LkService.Interfaces.ILkClientManager instance)
    {
      try
      {
        this.ContextGuid = contextGuid;
        this.ClientManagerInstance = instance;
        this.Source = source;
      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
      }
    }

    #endregion

    #region Functions
    /// <summary>
    /// Raising does nothing when no handler is attached, because Invoke is null-conditional.
    /// </summary>
    protected void FireOnProcessMessage(List<string> urlList)
    {
      OnProcessMessage?.Invoke(urlList);
    }
    protected void FireOnKillProcess(ILkUiFactory owner, ReturnedSaveFuncInfo res)
    {
      OnKillProcess?.Invoke(owner, res);
    }
    protected void FireOnProcessCrm(string lkSerial)
    {
      // The serial is inserted unescaped as the last path segment. With serial "12345", handlers
      // receive "<CRMBaseURL>/extend/code/12345".
      OnProcessCrm?.Invoke($"{ResourceManagement.TextBrandResourceManagement.CRMBaseURL}/extend/code/{lkSerial}");
    }
    protected Task<ReturnedSaveFuncInfoWithValue<LkDemoInformation>> CheckDemoAsync(Package package, CancellationToken token)
    {
      return LkActivatorBaseBusiness.CheckDemoAsync(this.ContextGuid, package, token);
    }
    /// <summary>
    /// Asks LkDemoBusiness, built for the given context, for the demo state of Accounting, Hozoor
    /// or Department, passing the version string that matches the package. For any other package no
    /// branch runs, and the result comes back with a fresh LkDemoInformation and no error.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<LkDemoInformation>> CheckDemoAsync(string contextGuid, Package package, CancellationToken token = default(CancellationToken))
    {
      ReturnedSaveFuncInfoWithValue<LkDemoInformation> res = new ReturnedSaveFuncInfoWithValue<LkDemoInformation>();
      // Ensures a non-null value up front, so callers can read res.value even when no package
      // branch matches or the demo lookup throws.
      res.value = res.value ?? (res.value = new LkDemoInformation());

      try
      {
        LkDemoBusiness demo = new LkDemoBusiness(contextGuid);

        // The three ifs are independent, but a package equals at most one of these values, so at
        // most one lookup runs.
        if (package == Package.Accounting)
          res.AddReturnedValue(await demo.GetIsDemoAsync(VersionAccounting, package, true, token).ConfigureAwait(false));
        if (package == Package.Hozoor)
          res.AddReturnedValue(await demo.GetIsDemoAsync(VersionHozor, package, true, token).ConfigureAwait(false));
        if (package == Package.Department)
          res.AddReturnedValue(await demo.GetIsDemoAsync(VersionDepartment, package, true, token).ConfigureAwait(false));
      }
      catch (Exception ex)
      {
        // The exception is both logged and recorded on res, so callers see it through the result
        // instead of as a throw.
        WebErrorLog.Instance.StartLog(ex);
        res.AddReturnedValue(ex);
      }

      return res;
    }

    /// <summary>
    /// The reply is merged into res. Exceptions are only logged and not added to res, so a failed
    /// call returns a result without an error.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> CheckLKWithWebServiceAsync(string contextGuid, Package package, CancellationToken token = default(CancellationToken))
    {
      ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

      try
      {
        res.AddReturnedValue(await Services.LockApiCollectionWithHealth.Instance.CheckActivationService.CheckLKWithWebServiceAsync(package, token).ConfigureAwait(false));
      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
      }

      return res;
    }

    protected Task<ReturnedSaveFuncInfoWithValue<LockInformation>> GetLockInformationAsync(Package package, CancellationToken token)
    {
      return LkActivatorBaseBusiness.GetLockInformationAsync(this.ContextGuid, package, token);
    }
    /// <summary>
    /// After merging, the value is copied explicitly, so res.value holds the service's lock
    /// information whatever AddReturnedValue does with values. On an exception res.value is not
    /// assigned; CheckDaysAsync and GetRemDaysAsync both cope with a null value.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<LockInformation>> GetLockInformationAsync(string contextGuid, Package package, CancellationToken token = default(CancellationToken))
    {
      ReturnedSaveFuncInfoWithValue<LockInformation> res = new ReturnedSaveFuncInfoWithValue<LockInformation>();

      try
      {
        ReturnedSaveFuncInfoWithValue<LockInformation> result = await Services.LockApiCollectionWithHealth.Instance.LkEnvironmentService.GetLockInformationAsync(package, token).ConfigureAwait(false);
        res.AddReturnedValue(result);

        res.value = result.value;

      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
        res.AddReturnedValue(ex);
      }

      return res;
    }

    /// <summary>
    /// Process-wide cache of the lock serial, shared by all instances and contexts. Only
    /// GetLkSerialAsync writes it, only with a positive value, and nothing in this class clears it.
    /// The first positive serial read is therefore reused for the life of the process.
    /// </summary>
    static long? _lkSerialBuffered;
    protected Task<ReturnedSaveFuncInfoWithValue<long>> GetLkSerialAsync(CancellationToken token)
    {
      return LkActivatorBaseBusiness.GetLkSerialAsync(this.ContextGuid, token);
    }
    public static async Task<ReturnedSaveFuncInfoWithValue<long>> GetLkSerialAsync(string contextGuid, CancellationToken token = default)
    {

      ReturnedSaveFuncInfoWithValue<long> res = new ReturnedSaveFuncInfoWithValue<long>();

      try
      {
        // A null cache compares as false under the lifted comparison, so the service is called
        // until a positive serial has been stored. Concurrent first calls can each reach the
        // service before either one stores a value.
        if (_lkSerialBuffered > 0)
        {
          res.AddInformation("از سریال بافر شده استفاده کردم.");
          res.value = _lkSerialBuffered.Value;
          return res;
        }

        Services.LockApiCollectionWithHealth b = Services.LockApiCollectionWithHealth.Instance;
        // When the service singleton is null, this method returns an error result instead of
        // throwing.
        if (b == null)
        {
          res.AddError("instance is null!!");
          return res;
        }

        ReturnedSaveFuncInfoWithValue<long> result = await b.LkEnvironmentService.GetLkSerialAsync(token).ConfigureAwait(false);

        res.AddReturnedValue(result);
        // The cache test reads res.value, not result.value. The serial is cached only when
        // AddReturnedValue has carried the value into res and no error was merged. A zero or
        // negative serial is returned but never cached.
        if (!res.HasError && res.value > 0)
          _lkSerialBuffered = res.value;
      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
        res.AddReturnedValue(ex);
      }

      return res;
    }

    protected async Task<ReturnedSaveFuncInfoWithValue<WebLkInfo>> GetLkInfoAsync(CancellationToken token)
    {
      return await LkActivatorBaseBusiness.GetLkInfoAsync(this.ContextGuid, token).ConfigureAwait(false);
    }
    /// <summary>
    /// res.value is not assigned directly; it holds only what AddReturnedValue carries over.
    /// Exceptions are logged but not recorded, so a failure returns a result without an error.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<WebLkInfo>> GetLkInfoAsync(string contextGuid, CancellationToken token = default)
    {
      ReturnedSaveFuncInfoWithValue<WebLkInfo> res = new ReturnedSaveFuncInfoWithValue<WebLkInfo>();

      try
      {
        ReturnedSaveFuncInfoWithValue<WebLkInfo> result = await Services.LockApiCollectionWithHealth.Instance.LkEnvironmentService.GetLkInfoAsync(token).ConfigureAwait(false);

        res.AddReturnedValue(result);

      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
      }

      return res;
    }
    /// <summary>
    /// Exceptions are only logged. GetRemDaysAsync merges this result into its own, so a throw here
    /// does not stop it from computing remaining days.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> SetLockInformationAsync(string contextGuid, LockInformation lk, Package package, CancellationToken token = default)
    {
      ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

      try
      {
        res.AddReturnedValue(await Services.LockApiCollectionWithHealth.Instance.LkEnvironmentService.SetLockInformationAsync(lk, package, token).ConfigureAwait(false));

      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
      }

      return res;
    }
    /// <summary>
    /// One-line forwards like this have no try/catch. Any exception from the singleton or the
    /// service reaches the caller unlogged, including the NullReferenceException thrown when
    /// Instance is null.
    /// </summary>
    protected Task<ReturnedSaveFuncInfoWithValue<clsLkError>> CheckValidLkClientAsync(string uniqueId, Package package, CancellationToken token = default(CancellationToken))
    {
      return Services.LockApiCollectionWithHealth.Instance.LkServerService.CheckValidLkClientAsync(uniqueId, package, token);
    }

    #region Check-Activation

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationCodeAsync(Package package, CancellationToken token = default)
    {
      // GetCallerIDActivationCodeAsync below is this same call with the package fixed to
      // Package.CallerId.
      return Services.LockApiCollectionWithHealth.Instance.CheckActivationService.GetActivationCodeAsync(package, token);
    }

    protected Task<ReturnedSaveFuncInfo> SetActivationCodeAsync(string value, Package package, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.CheckActivationService.SetActivationCodeAsync(value, package, token);
    }

    /// <summary>
    /// Goes through the static overload, so unlike the neighbouring forwards its exceptions are
    /// logged and swallowed.
    /// </summary>
    protected Task<ReturnedSaveFuncInfo> SetLockInformationAsync(LockInformation lk, Package package, CancellationToken token)
    {
      return LkActivatorBaseBusiness.SetLockInformationAsync(this.ContextGuid, lk, package, token);
    }

    protected Task<ReturnedSaveFuncInfo> SetSerialNumberAsync(long value, Package package, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.LkEnvironmentService.SetSerialNumberAsync(value, package, token);
    }

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetScaleNoAsync(CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.CheckActivationService.GetScaleNoAsync(token);
    }

    /// <summary>
    /// The lock information is read from the licence service, as with a null lkInfo below.
    /// </summary>
    protected Task<ReturnedSaveFuncInfoWithValue<bool>> CheckDaysAsync(Package package, CancellationToken token)
    {
      return CheckDaysAsync(package, null, token);
    }

    protected Task<ReturnedSaveFuncInfoWithValue<bool>> CheckDaysAsync(Package package, LockInformation lkInfo, CancellationToken token)
    {
      return LkActivatorBaseBusiness.CheckDaysAsync(this.ContextGuid, lkInfo, package, token);
    }
    /// <summary>
    /// When lkInfo is null, the lock information is fetched first and its messages are merged into
    /// res; if that fetch yields no value, the checks below run on defaults. The result is true
    /// only when the day count is non-negative and the whole days since ActiveDate do not exceed
    /// it. Any exception yields false, with the exception recorded.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<bool>> CheckDaysAsync(string contextGuid, LockInformation lkInfo, Package package, CancellationToken token = default(CancellationToken))
    {
      ReturnedSaveFuncInfoWithValue<bool> res = new ReturnedSaveFuncInfoWithValue<bool>();

      try
      {
        if (lkInfo is null)
        {
          ReturnedSaveFuncInfoWithValue<LockInformation> lkInfoResult = await GetLockInformationAsync(contextGuid, package, token).ConfigureAwait(false);
          res.AddReturnedValue(lkInfoResult);
          lkInfo = lkInfoResult.value;
        }
        // NumberOfdays is used only when it is a non-null string; what RemoveNoNumbers leaves is
        // parsed to a short. A missing value reaches ParseToShort as an empty string. A stored
        // "30", for example, gives 30 allowed days.
        short numberOfDays = PacketParser.Utilities.ParseToShort((lkInfo?.NumberOfdays is string daysText ? PacketParser.Text.RemoveNoNumbers(daysText) : null) ?? "");
        if (numberOfDays < 0)
        {
          res.value = false;
          return res;
        }

        // A missing ActiveDate is treated as ten years ago, so the check then passes only when
        // numberOfDays covers the roughly 3650 elapsed days.
        DateTime activeDate = lkInfo?.ActiveDate ?? DateTime.Now.AddYears(-10);
        // TimeSpan.Days counts whole elapsed days and drops the remainder. With numberOfDays 30,
        // an activation 30 days and 20 hours ago gives 30 and is still valid, while 31 days gives
        // false. An ActiveDate in the future gives a negative count and passes.
        if ((DateTime.Now - activeDate).Days > numberOfDays)
        {
          res.value = false;
          return res;
        }

        res.value = true;
      }
      catch (Exception ex)
      {
        res.value = false;
        res.AddReturnedValue(ex);
        WebErrorLog.Instance.StartLog(ex);
      }

      return res;
    }

    /// <summary>
    /// Merges the service reply and copies its value explicitly. Exceptions are logged and
    /// recorded, and res.value is then left unassigned.
    /// </summary>
    protected async Task<ReturnedSaveFuncInfoWithValue<string>> GetClientSetAsync(Package package, CancellationToken token)
    {
      ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();

      try
      {
        ReturnedSaveFuncInfoWithValue<string> result = await Services.LockApiCollectionWithHealth.Instance.CheckActivationService.GetClientSetAsync(package, token).ConfigureAwait(false);
        res.AddReturnedValue(result);

        res.value = result.value;
      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
        res.AddReturnedValue(ex);
      }

      return res;
    }

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerialAccountingAsync(CancellationToken token)
    {
      return LkActivatorBaseBusiness.GetSoftwareSerialAccountingAsync(this.ContextGuid, token);
    }
    /// <summary>
    /// Sends VersionAccounting with the request. The value is left to AddReturnedValue, and
    /// exceptions are only logged, so a failure returns a result with no error.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerialAccountingAsync(string contextGuid, CancellationToken token = default)
    {

      ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();

      try
      {
        ReturnedSaveFuncInfoWithValue<string> result = await Services.LockApiCollectionWithHealth.Instance.SoftwareSerialService.GetSoftwareSerial_AccountingAsync(VersionAccounting, token).ConfigureAwait(false);

        res.AddReturnedValue(result);

      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
      }

      return res;
    }

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerialHozorAsync(CancellationToken token)
    {
      return LkActivatorBaseBusiness.GetSoftwareSerialHozorAsync(this.ContextGuid, token);
    }
    /// <summary>
    /// This variant has no default token and does not swallow failures. Cancellation is rethrown
    /// without logging. Any other exception is logged, recorded on res and rethrown, so res is
    /// never returned on failure and callers must catch.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerialHozorAsync(string contextGuid, CancellationToken token)
    {

      ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();

      try
      {
        ReturnedSaveFuncInfoWithValue<string> result = await Services.LockApiCollectionWithHealth.Instance.SoftwareSerialService.GetSoftwareSerial_HozorAsync(VersionHozor, token).ConfigureAwait(false);

        res.AddReturnedValue(result);

        res.value = result.value;
      }
      catch (OperationCanceledException)
      {
        throw;
      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
        res.AddReturnedValue(ex);
        throw;
      }

      return res;
    }

    /// <summary>
    /// Reports the days left in the demo window, counted from the start date kept in the lock
    /// information's X12Mx. If no lock information comes back, an empty LockInformation is used;
    /// its start date is missing, so the branch below sets it.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<int>> GetRemDaysAsync(string contextGuid, Package package, CancellationToken token = default)
    {
      ReturnedSaveFuncInfoWithValue<int> ret = new ReturnedSaveFuncInfoWithValue<int>();
      try
      {
        ReturnedSaveFuncInfoWithValue<LockInformation> lkRes = await GetLockInformationAsync(contextGuid, package, token).ConfigureAwait(false);
        ret.AddReturnedValue(lkRes);
        LockInformation LK = lkRes.value ?? (lkRes.value = new LockInformation());

        WebErrorLog.Instance.Information($"(GetRemDaysAsync){LK}");
        // The first call that finds no start date sets it to today and writes the lock information
        // back, which fixes the window of DemoDaysCount days from then on. The save result is
        // merged into ret, and the count below is computed even if the save fails.
        if (LK.X12Mx is null)
        {
          LK.X12Mx = DateTime.Now.Date;
          ret.AddReturnedValue(await SetLockInformationAsync(contextGuid, LK, package, token).ConfigureAwait(false));
        }
        // The end date is the start plus DemoDaysCount, keeping any time of day in X12Mx. A start
        // two days ago at 15:00 gives an end eight days ahead at 15:00, and the whole-day count
        // below is 8.
        DateTime endd = Convert.ToDateTime(LK.X12Mx).AddDays(DemoDaysCount);

        WebErrorLog.Instance.Information($"(GetRemDaysAsync)d:{endd}");
        var remD = (endd - DateTime.Now.Date).Days;
        WebErrorLog.Instance.Information($"(GetRemDaysAsync)remD:{remD}");
        // Only values from 0 to DemoDaysCount are kept; anything else becomes 0. A start three
        // days ago puts the end seven days ahead, so 7 is returned. A start twelve days ago gives
        // -2, which becomes 0. A start five days in the future gives 15, which is out of range and
        // also becomes 0.
        ret.value = remD >= 0 && remD <= DemoDaysCount ? remD : 0;
        WebErrorLog.Instance.Information($"(GetRemDaysAsync)ret.value: {ret.value}");
      }
      catch (Exception ex)
      {
        // Any failure reports 0 remaining days, the same value as an expired demo, with the
        // exception recorded on ret.
        ret.value = 0;
        ret.AddReturnedValue(ex);
        WebErrorLog.Instance.StartLog(ex);
      }

      return ret;
    }

    /// <summary>
    /// The code the licence service derives for an add-on package from the two serials.
    /// </summary>
    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetPackageActivationCodeAsync(Package package, string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.ActivationCodeService.GetPackageActivationCodeAsync(package, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
    }

    /// <summary>
    /// The per-package shortcuts below only fix the Package value passed to
    /// GetPackageActivationCodeAsync; every other argument is forwarded unchanged.
    /// </summary>
    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetAghsatActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.aghsat, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetBarcodeActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.BarCode, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetCheque_KhazaneActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.Cheque_Khazane, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetCustomerClubActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.CustomerClub, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetMultiCurrencyActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.MultiCurrency, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetProductDepot_PishraftehActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.ProductDepot_Pishrafteh, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetProductSerialActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.ProductSerial, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetServiceActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.Service, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetTaxActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.Tax, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetTolidActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.Tolid, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetVoiceCallActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.VoiceCall, softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);

    /// <summary>
    /// Caller ID takes no accounting package argument and always sends AccountingPackage.General.
    /// </summary>
    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetCallerIdActivationCodeAsync(string softwareSerial, string lkSerial, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.CallerId, softwareSerial, lkSerial, AccountingPackage.General, days, clientNetNumber, expiredDate, token);

    /// <summary>
    /// Scale takes only the two serials. It sends AccountingPackage.General, zero days, zero
    /// network clients and the current time as the expiry date.
    /// </summary>
    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetScaleActivationCodeAsync(string softwareSerial, string lkSerial, CancellationToken token)
      => GetPackageActivationCodeAsync(Package.Scale, softwareSerial, lkSerial, AccountingPackage.General, 0, 0, DateTime.Now, token);

    /// <summary>
    /// The caller-ID code stored on the lock.
    /// </summary>
    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetCallerIDActivationCodeAsync(CancellationToken token)
      => GetActivationCodeAsync(Package.CallerId, token);

    /// <summary>
    /// Passes VersionScale, which equals VersionAccounting.
    /// </summary>
    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerialScaleAsync(CancellationToken token)
      => Services.LockApiCollectionWithHealth.Instance.SoftwareSerialService.GetSoftwareSerial_ScaleAsync(VersionScale, token);

    /// <summary>
    /// Stores the accounting software serial as given; an empty value clears it.
    /// </summary>
    protected Task<ReturnedSaveFuncInfo> SetSoftwareSerialAccounting(string value, CancellationToken token)
      => Services.LockApiCollectionWithHealth.Instance.SoftwareSerialService.SetSoftwareSerial_AccountingAsync(value, token);

    /// <summary>
    /// This method takes the package first and the value second, while the forward passes them in
    /// the service's order, value first.
    /// </summary>
    protected Task<ReturnedSaveFuncInfo> SetClientSetAsync(Package package, string value, CancellationToken token)
      => Services.LockApiCollectionWithHealth.Instance.CheckActivationService.SetClientSetAsync(value, package, token);

    /// <summary>
    /// The accounting-level and attendance-level methods below forward straight to their own
    /// ActivationCodeService methods instead of going through GetPackageActivationCodeAsync. Levels
    /// 4 and 5 also take an extra device count.
    /// </summary>
    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingSadeActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.ActivationCodeService.GetAccountingSadeActivationCodeAsync(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
    }

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingMotevasetActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.ActivationCodeService.GetAccountingMotevasetActivationCodeAsync(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
    }

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingPishrafteActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.ActivationCodeService.GetAccountingPishrafteActivationCodeAsync(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
    }

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingJameActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.ActivationCodeService.GetAccountingJameActivationCodeAsync(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
    }

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetAccountingEducationalActivationCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.ActivationCodeService.GetAccountingEducationalActivationCodeAsync(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token);
    }

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel1(string softwareSerial, string lkSerial, HozoorPackage hozoorPackage, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.ActivationCodeService.GetActivationAttendanceLevel1(softwareSerial, lkSerial, hozoorPackage, days, clientNetNumber, expiredDate, token);
    }

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel2(string softwareSerial, string lkSerial, HozoorPackage hozoorPackage, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.ActivationCodeService.GetActivationAttendanceLevel2(softwareSerial, lkSerial, hozoorPackage, days, clientNetNumber, expiredDate, token);
    }

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel3(string softwareSerial, string lkSerial, HozoorPackage hozoorPackage, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.ActivationCodeService.GetActivationAttendanceLevel3(softwareSerial, lkSerial, hozoorPackage, days, clientNetNumber, expiredDate, token);
    }

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel4(string softwareSerial, string lkSerial, short extraDeviceCount, HozoorPackage hozoorPackage, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.ActivationCodeService.GetActivationAttendanceLevel4(softwareSerial, lkSerial, extraDeviceCount, hozoorPackage, days, clientNetNumber, expiredDate, token);
    }

    protected Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationAttendanceLevel5(string softwareSerial, string lkSerial, short extraDeviceCount, HozoorPackage hozoorPackage, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.ActivationCodeService.GetActivationAttendanceLevel5(softwareSerial, lkSerial, extraDeviceCount, hozoorPackage, days, clientNetNumber, expiredDate, token);
    }

    /// <summary>
    /// The expected special code comes from the licence service. Without one there is nothing to
    /// compare with, so this throws rather than return an empty code that an empty stored code
    /// would match.
    /// </summary>
    protected async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationSpecialCodeAsync(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate, CancellationToken token)
    {
      var res = await Services.LockApiCollectionWithHealth.Instance.ActivationCodeService.GetAccountingSpecialActivationCodeAsync(softwareSerial, lkSerial, accountingPack, days, clientNetNumber, expiredDate, token).ConfigureAwait(false);
      // When res is null, res?.GetErrorMessage() yields null, which string concatenation treats as
      // empty, so the message ends after the fixed text.
      if (res == null || res.HasError || string.IsNullOrEmpty(res.value))
        throw new InvalidOperationException("No special activation code from the licence service. " + res?.GetErrorMessage());
      return res;
    }

    protected Task<ReturnedSaveFuncInfoWithValue<Level_Accounting>> GetApplicationTypeAsync(string softwareSerial, string hardwareSerial, string activationCode, CancellationToken token)
    {
      return Services.LockApiCollectionWithHealth.Instance.CheckActivationService.GetApplicationTypeAsync(softwareSerial, hardwareSerial, activationCode, token);
    }

    /// <summary>
    /// Copies the service's level into res and forwards isDemo unchanged. Exceptions are logged but
    /// not recorded, so a failure returns a result with res.value unassigned and no error.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<LevelHozor>> GetHozorTypeAsync(string contextGuid, string softwareSerial, string hardwareSerial, string activationCode, bool isDemo, CancellationToken token)
    {
      ReturnedSaveFuncInfoWithValue<LevelHozor> res = new ReturnedSaveFuncInfoWithValue<LevelHozor>();

      try
      {
        ReturnedSaveFuncInfoWithValue<LevelHozor> result = await Services.LockApiCollectionWithHealth.Instance.CheckActivationService.GetHozorTypeAsync(softwareSerial, hardwareSerial, activationCode, isDemo, token).ConfigureAwait(false);
        res.AddReturnedValue(result);

        res.value = result.value;
      }
      catch (Exception ex)
      {
        WebErrorLog.Instance.StartLog(ex);
      }

      return res;
    }

    #endregion

    #endregion

  }
}
