/*
 * Decides which attendance or accounting level an entered activation code unlocks, and reads or
 * writes single fields of the lock information stored for a package. Both level checks build an
 * activation record from the environment's license info. They then ask the activation instance for
 * each level's code in turn and return the first level whose code equals the input. The lock
 * accessors fetch LockInformation for a package, change or read one field, and save it back when
 * they changed it. Methods that take a token rethrow cancellation unlogged; the others log
 * exceptions and then either rethrow them or report them in the returned result.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.Entities;
using PacketParser;
using PacketParser.LkService;
using PacketParser.Entities.Department;
using PacketParser.BusinessLayer;
using SharedActivation.LKLogics.ActivationClass;
using JALLEDEX;

namespace FenviRel.Business
{
    /// <summary>
    /// Every member is static, so `_isClientSet` is shared by all callers in the process.
    /// </summary>
    public class CLSActivation
    {


        /// <summary>
        /// Returns the attendance level for a code without throwing from its body, because failures
        /// are recorded in the result with Level None. An empty hardware serial skips every code
        /// check: demo installs get Level4, others get None. Otherwise levels 1 to 5 are tried in
        /// that order and the first match returns. If two levels produced the same code, the lower
        /// level would win.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<LevelHozor>> ApplicationHozorTypeAsync(string softwareSerial, string hardwareSerial, string activationCode, bool isDemo)
        {
            ReturnedSaveFuncInfoWithValue<LevelHozor> ret = new ReturnedSaveFuncInfoWithValue<LevelHozor>();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    if (string.IsNullOrEmpty(hardwareSerial))
                    {
                        if (isDemo)
                            ret.value = LevelHozor.Level4;
                        else
                            ret.value = LevelHozor.None;
                        return ret;
                    }
                    // The activation implementation is chosen by the software serial, so the same
                    // entered code can map to different levels for different serials.
                    IActivation result = clsActivationBase.GetInstance(softwareSerial);
                    WebLkInfo wInfo = await EnvironmentBusiness.GetLkInfoAsync().ConfigureAwait(false);
                    // Days falls back to 99 both when there is no license info and when the stored
                    // maximum is 0, so the record never carries 0. For example, MaxActivationDays
                    // 30 stays 30, and 0 becomes 99.
                    short Days = wInfo != null ? wInfo.MaxActivationDays : (short)99;
                    if (Days == 0)
                        Days = 99;
                    // Every field here feeds the code generators, so a change to any of them
                    // changes the expected codes. Without license info the net number is 0 and the
                    // expiry date is one year in the past.
                    AttendanceActivationRecord rec = new AttendanceActivationRecord()
                    {
                        SoftwareSerial = softwareSerial,
                        HardwareSerial = hardwareSerial,
                        SoftwarePackage = HozoorPackage.Basic,
                        Days = Days,
                        ClientNetNumber = wInfo != null ? wInfo.Net_Accounting : (short)0,
                        ExpiredDate = wInfo == null ? DateTime.Now.AddYears(-1) : wInfo.EffectiveExpireDate
                    };
                    // The surplus device count is used only by the level 4 and level 5 generators,
                    // and it defaults to 0 when no license info is returned.
                    WebLkInfo lkInfo = await EnvironmentBusiness.GetLkInfoAsync().ConfigureAwait(false);
                    short LkDeviceCount = lkInfo != null ? lkInfo.SurplusDevicesCount : (short)0;
                    // Each comparison is exact string equality against what ReturnActiveCode
                    // produces, so the input must match that formatting character for character.
                    if (activationCode == ActivationCodeClass.ReturnActiveCode(result.AttendanceLevel1(rec)))
                    {
                        ret.value = LevelHozor.Level1;
                        return ret;
                    }
                    if (activationCode == ActivationCodeClass.ReturnActiveCode(result.AttendanceLevel2(rec)))
                    {
                        ret.value = LevelHozor.Level2;
                        return ret;
                    }
                    if (activationCode == ActivationCodeClass.ReturnActiveCode(result.AttendanceLevel3(rec)))
                    {
                        ret.value = LevelHozor.Level3;
                        return ret;
                    }
                    if (activationCode == ActivationCodeClass.ReturnActiveCode(result.AttendanceLevel4(rec, LkDeviceCount)))
                    {
                        ret.value = LevelHozor.Level4;
                        return ret;
                    }
                    if (activationCode == ActivationCodeClass.ReturnActiveCode(result.AttendanceLevel5(rec, LkDeviceCount)))
                    {
                        ret.value = LevelHozor.Level5;
                        return ret;
                    }
                    // Reached only when none of the five codes matched.
                    ret.value = LevelHozor.None;
                    result = null;
                    rec = null;
                }
                catch (Exception ex)
                {
                    // The exception is stored in the result and logged rather than rethrown, so
                    // callers must check the result to tell an error from an unmatched code.
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex);
                    ret.value = LevelHozor.None;
                }
                return ret;
            }
        }

        /// <summary>
        /// Accounting counterpart of the attendance check. It has no early return for an empty
        /// hardware serial, and none of its generators take a device count. It tries the simple,
        /// medium, advanced, full and educational codes in that order.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfoWithValue<Level_Accounting>> ApplicationTypeAsync(string softwareSerial, string hardwareSerial, string activationCode)
        {
            ReturnedSaveFuncInfoWithValue<Level_Accounting> ret = new ReturnedSaveFuncInfoWithValue<Level_Accounting>();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    IActivation result = clsActivationBase.GetInstance(softwareSerial);
                    WebLkInfo wInfo = await EnvironmentBusiness.GetLkInfoAsync().ConfigureAwait(false);
                    short Days = wInfo != null ? wInfo.MaxActivationDays : (short)99;
                    if (Days == 0)
                        Days = 99;
                    AccountingActivationRecord rec = new AccountingActivationRecord()
                    {
                        SoftwareSerial = softwareSerial,
                        HardwareSerial = hardwareSerial,
                        AccountingPack = AccountingPackage.General,
                        Days = Days,
                        ClientNetNumber = wInfo != null ? wInfo.Net_Accounting : (short)0,
                        ExpiredDate = wInfo?.EffectiveExpireDate ?? DateTime.Now.AddYears(-1)
                    };
                    if (activationCode == ActivationCodeClass.ReturnActiveCode(result.AccountingSimpleVersion(rec)))
                    {
                        ret.value = Level_Accounting.ForoshgahiSade;
                        return ret;
                    }
                    if (activationCode == ActivationCodeClass.ReturnActiveCode(result.AccountingMediumVersion(rec)))
                    {
                        ret.value = Level_Accounting.ForoshgahiMotavaset;
                        return ret;
                    }
                    // Only this check passes the entered code through Text.RemoveNoNumbers before
                    // comparing it; the other levels compare the input unchanged.
                    if (Text.RemoveNoNumbers(activationCode, "") == ActivationCodeClass.ReturnActiveCode(result.AccountingAdvancedVersion(rec)))
                    {
                        ret.value = Level_Accounting.ForoshgahiPishrafteh;
                        return ret;
                    }
                    if (activationCode == ActivationCodeClass.ReturnActiveCode(result.AccountingFullVersion(rec)))
                    {
                        ret.value = Level_Accounting.Jame;
                        return ret;
                    }
                    // A matching educational code returns Level_Accounting.none, which is the same
                    // value callers get when nothing matches.
                    if (activationCode == ActivationCodeClass.ReturnActiveCode(result.AccountingEducationalVersion(rec)))
                    {
                        ret.value = Level_Accounting.none;
                        return ret;
                    }
                    ret.value = Level_Accounting.none;
                    result = null;
                }
                catch (Exception ex)
                {
                    // As in the attendance check, failures come back in the result with level none
                    // instead of being thrown.
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex);
                    ret.value = Level_Accounting.none;
                }
                return ret;
            }
        }

        /// <summary>
        /// Strips embedded fields from a long activation code and returns the remaining core. Null
        /// or empty codes come back unchanged. A code shorter than 10 characters comes back
        /// unchanged with an information note. Codes of 10 to 12 characters pass through untouched.
        /// Longer codes lose their outer characters and two inner digits; for example, 16
        /// characters become 14, then 12, then a 10-character result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<string>> RemoveDaysAsync(string activationCode, Package? package, LockInformation lkInfo = null, bool isInherited = false, CancellationToken token = default)
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>() { value = activationCode };
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    if (string.IsNullOrEmpty(activationCode))
                        return ret;
                    if (activationCode.Length < 10)
                        { ret.AddInformation("activationCode.Length < 10"); return ret; }
                    if (activationCode.Length > 12)
                    {
                        // A caller-supplied lkInfo is used and modified in place; otherwise it is
                        // loaded. When package is null, GetValueOrDefault passes the enum's
                        // default value to the loader, but no lock fields are then changed or
                        // saved.
                        lkInfo = lkInfo ?? await EnvironmentBusiness.GetLockInformationAsync(package.GetValueOrDefault(), token).ConfigureAwait(false);

                        if (activationCode.Length == 16)
                        {
                            if (package != null)
                                lkInfo.SoftwareType = activationCode.Substring(activationCode.Length - 1, 1) + activationCode.Substring(0, 1);
                            activationCode = activationCode.Remove(0, 1);//first
                            activationCode = activationCode.Remove(activationCode.Length - 1, 1);
                        }
                        else
                        {
                            // Codes that are not exactly 16 characters carry no software type, so
                            // "00" is stored instead.
                            if (package != null)
                                lkInfo.SoftwareType = "00";
                        }
                        if (package != null)
                            lkInfo.ClientNetNumber = activationCode.Substring(activationCode.Length - 1, 1) + activationCode.Substring(0, 1);
                        activationCode = activationCode.Remove(0, 1);//first
                        activationCode = activationCode.Remove(activationCode.Length - 1, 1);//last
                        // The day count is read from indexes 11 and 4 of the 12-character working
                        // code, which are c13 and c6 in the 16-character example. These reads need
                        // at least 12 characters at this point, so a long code must be at least 14
                        // characters.
                        short a = Utilities.ParseToShort(activationCode.Substring(11, 1) + activationCode.Substring(4, 1));
                        if (package != null)
                        {
                            // A parsed day count of 0 is stored as "99", the same convention
                            // SetNumberOfDaysAsync uses.
                            if (a == 0)
                                lkInfo.NumberOfdays = "99";
                            else
                                lkInfo.NumberOfdays = a.ToString();
                        }
                        // With isInherited true, nothing is persisted here, but a passed-in lkInfo
                        // object still carries the new field values.
                        if (!isInherited && package != null)
                            await EnvironmentBusiness.SetLockInformationAsync(lkInfo, package.Value, token).ConfigureAwait(false);

                        // The second Remove indexes the already-shortened string, so index 10
                        // there is the character that was at index 11. Both day digits are
                        // removed, leaving c2..c5 followed by c7..c12, which is 10 characters.
                        activationCode = activationCode.Remove(4, 1).Remove(10, 1);
                        ret.value = activationCode;
                    }
                    ret.value = activationCode;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation propagates to the caller without being logged.
                    throw;
                }
                catch (Exception ex)
                {
                    // Unlike the level checks, this method logs other exceptions and rethrows
                    // them, so the caller never receives a partial code.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return ret;
            }
        }

        public static string _scaleNO = "";

        /// <summary>
        /// Process-wide cache of the ClientSet value. It is overwritten by both the setter and the
        /// getter, so the most recent call of either wins.
        /// </summary>
        public static string _isClientSet = "";

        /// <summary>
        /// The cache is updated before the lock record is loaded, so it holds the new value even if
        /// the load or the save later fails.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> SetClientSetAsync(string value, Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    _isClientSet = value;
                    LockInformation lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                    lkInfo.ClientSet = value;
                    await EnvironmentBusiness.SetLockInformationAsync(lkInfo, package, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return ret;
            }
        }

        internal static async Task<ReturnedSaveFuncInfoWithValue<string>> GetClientSetAsync(Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    LockInformation lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                    // A missing record or ClientSet field yields "". Otherwise the stored value is
                    // passed through RemoveNoNumbers before it is cached and returned.
                    _isClientSet = lkInfo?.ClientSet?.RemoveNoNumbers("") ?? "";
                    ret.value = _isClientSet ?? "";
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// Stores a lock serial; demo installs always get the fixed serial instead of `value`. Both
        /// software serials are regenerated only when `value` differs from the stored serial. The
        /// comparison uses `value` even in demo mode. All sub-results are merged into the returned
        /// info, and the record is saved once at the end.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetLKSerialAsync(string version, Package package, long value, bool isDemo, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    LockInformation lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                    if (isDemo)
                        lkInfo.LkSerial = 1234567890;
                    else
                        lkInfo.LkSerial = value;
                    // This separate read returns the persisted serial, because the assignment
                    // above has not been saved yet. oldValue is therefore the serial from before
                    // this call.
                    ReturnedSaveFuncInfoWithValue<long> l = await GetLKSerialAsync(package, token).ConfigureAwait(false);
                    ret.AddReturnedValue(l);
                    long oldValue = l.value;

                    if (oldValue != value)
                    {
                        // The accounting and attendance serials are generated from `version` and
                        // written into the same lkInfo, so the final save persists them together
                        // with the new serial.
                        ReturnedSaveFuncInfoWithValue<string> lk = await SoftwareSerialManager.Generate_SoftwareSerial_AccountingAsync(version, token).ConfigureAwait(false);
                        ret.AddReturnedValue(lk);
                        string serial_Accounting = lk.value;
                        lkInfo.SoftwareSerialAccounting = serial_Accounting;

                        ReturnedSaveFuncInfoWithValue<string> or = await SoftwareSerialManager.Generate_SoftwareSerial_HozorAsync(version, token).ConfigureAwait(false);
                        ret.AddReturnedValue(or);
                        string serial_Hozor = or.value;
                        lkInfo.SoftwareSerialHozor = serial_Hozor;
                    }
                    await EnvironmentBusiness.SetLockInformationAsync(lkInfo, package, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// Read-modify-write of the net number with no validation, so any string, including empty,
        /// is saved.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetClientNetNumberAsync(string value, Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    LockInformation lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                    lkInfo.ClientNetNumber = value;
                    await EnvironmentBusiness.SetLockInformationAsync(lkInfo, package, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// The day count is stored as text, and 0 is written as "99" so a zero day count is never
        /// persisted.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> SetNumberOfDaysAsync(short value, Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    LockInformation lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                    if (value == 0)
                        lkInfo.NumberOfdays = "99";
                    else
                        lkInfo.NumberOfdays = value.ToString();
                    await EnvironmentBusiness.SetLockInformationAsync(lkInfo, package, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Parses the stored day count back to a short. Because of the setter's convention, writing
        /// 0 reads back as 99. A missing record or field passes an empty string to ParseToShort.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfoWithValue<short>> GetNumberOfDaysAsync(Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<short> ret = new ReturnedSaveFuncInfoWithValue<short>();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    LockInformation lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                    ret.value = Utilities.ParseToShort(lkInfo?.NumberOfdays?.RemoveNoNumbers("") ?? "");
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// Unlike SetActivationCodeAsync, this saves the value even when it is null or empty, so it
        /// can clear the stored code.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetHoghoghActivationCodeAsync(string value, Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    LockInformation lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                    lkInfo.HoghoghActivationCode = value;
                    await EnvironmentBusiness.SetLockInformationAsync(lkInfo, package, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// Overwrites the activation date regardless of the value's DateTime kind or range.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetActiveDateAsync(DateTime value, Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    LockInformation lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                    lkInfo.ActiveDate = value;
                    await EnvironmentBusiness.SetLockInformationAsync(lkInfo, package, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// Only the HoghoghVaDastmozd and Accounting packages map to a stored code; any other
        /// package leaves ret.value as constructed. A missing record gives "".
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationCodeAsync(Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    LockInformation lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                    switch (package)
                    {
                        case Package.HoghoghVaDastmozd:
                            ret.value = lkInfo?.HoghoghActivationCode ?? "";
                            break;
                        case Package.Accounting:
                            ret.value = lkInfo?.AccountingActivationCode ?? "";
                            break;
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    ret.value = "";
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// An empty value returns before anything is loaded, so this cannot clear a code. Packages
        /// other than the two handled cases are loaded and saved back unchanged.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetActivationCodeAsync(string value, Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    if (string.IsNullOrEmpty(value))
                        return ret;
                    LockInformation lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                    switch (package)
                    {
                        case Package.HoghoghVaDastmozd:
                            lkInfo.HoghoghActivationCode = value;
                            break;
                        case Package.Accounting:
                            lkInfo.AccountingActivationCode = value;
                            break;
                    }
                    await EnvironmentBusiness.SetLockInformationAsync(lkInfo, package, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Falls back to ten years before now when the record is missing and also on failure.
        /// Non-cancellation errors are logged and returned in the result rather than rethrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<DateTime>> GetActiveDateAsync(Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<DateTime> ret = new ReturnedSaveFuncInfoWithValue<DateTime>();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    LockInformation lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                    ret.value = lkInfo?.ActiveDate ?? DateTime.Now.AddYears(-10);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    ret.value = DateTime.Now.AddYears(-10);
                    ret.AddReturnedValue(ex);
                    WebErrorLog.Instance.StartLog(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Returns 0 when there is no lock record. SetLKSerialAsync relies on this value to decide
        /// whether to regenerate the software serials.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<long>> GetLKSerialAsync(Package package, CancellationToken token)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    ReturnedSaveFuncInfoWithValue<long> ret = new ReturnedSaveFuncInfoWithValue<long>();
                    LockInformation lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                    ret.value = lkInfo?.LkSerial ?? 0;
                    return ret;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        public static ReturnedSaveFuncInfoWithValue<string> RemoveScaleNoAndDays(string activationCode)
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                return ret;
            }
        }
        public static ReturnedSaveFuncInfoWithValue<string> GetScaleNo()
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                return ret;
            }
        }

        public static ReturnedSaveFuncInfo SetScaleNo(string value)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                return ret;
            }
        }
    }
}
