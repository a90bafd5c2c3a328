/*
 * Decides the activation level of the attendance package for one context, using the demo status,
 * the stored lock information, the software and hardware serials, and activation codes computed
 * for five levels. When neither demo nor a stored code settles the level, it shows the demo or
 * activation form through the client manager. The static entry point runs the instance check once
 * per context GUID and caches the resulting package in a static dictionary, so later calls for
 * that context return the cached object without any lock, web or UI work. A static flag shared by
 * all instances records that a demo was accepted, so the demo form is not shown again in this
 * process.
 */
using EntityCache.Business.LkService.Interfaces;
using Newtonsoft.Json;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.LkService;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using static PacketParser.ResourceManagement;
using PacketParser.Utility;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.Business.LkService
{
    /// <summary>
    /// Runs the lock, demo and activation-code helpers in order for Package.Attendance and reports
    /// every step's outcome through one accumulated result object.
    /// </summary>
    public class AttendanceLkActivatorBusiness : LkActivatorBaseBusiness
    {
        /// <summary>
        /// All state goes to the base constructor; callers normally reach this through the static
        /// CheckActivationAsync, which creates one instance per uncached context.
        /// </summary>
        public AttendanceLkActivatorBusiness(string contextGuid,ENSource source, ILkClientManager instance)
            :base(contextGuid, source,instance)
        {
        }

        /// <summary>
        /// Errors from each awaited helper are merged into ret through AddReturnedValue, so callers
        /// must check ret for errors and not rely only on LevelHozor, which stays None unless a
        /// branch below assigns it.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<AttendancePackageClass>> CheckActivationAsync(ILkUiFactory owner, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<AttendancePackageClass> ret = new ReturnedSaveFuncInfoWithValue<AttendancePackageClass>();

            try
            {
                // Created before any await so that every early return still carries a non-null
                // package object.
                ret.value = new AttendancePackageClass();
                // The demo check runs first, and its error stops the method before any lock
                // hardware or web call is made.
                ReturnedSaveFuncInfoWithValue<LkDemoInformation> pack = await CheckDemoAsync(Package.Attendance, token).ConfigureAwait(false);
                ret.AddReturnedValue(pack);
                if (pack.HasError)
                    return ret;
                ReturnedSaveFuncInfoWithValue<LockInformation> info = await GetLockInformationAsync(Package.Attendance, token).ConfigureAwait(false);
                ret.AddReturnedValue(info);
                // Serial and demo values from the lock are copied only when the read succeeded;
                // otherwise the package keeps its defaults.
                if (!info.HasError)
                {
                    ret.value.SoftwareSerialHozor = info.value.SoftwareSerialHozor;
                    ret.value.LkSerial = info.value.LkSerial;
                    ret.value.IsDemo = info.value.IsDemo;
                }
                await GetLockInformationAsync(Package.Attendance, token).ConfigureAwait(false);
                ret.AddReturnedValue(info);

                ReturnedSaveFuncInfoWithValue<string> CurrentSerialSoftHozor = await GetSoftwareSerialHozorAsync(token).ConfigureAwait(false);
                ret.AddReturnedValue(CurrentSerialSoftHozor);
                // This current serial, after RemoveNoNumbers, overwrites the serial just copied
                // from the lock information and feeds every activation-code call below.
                string softwareSerial = CurrentSerialSoftHozor.value;
                softwareSerial = PacketParser.Text.RemoveNoNumbers(softwareSerial, "");
                ret.value.SoftwareSerialHozor = softwareSerial;

                ReturnedSaveFuncInfoWithValue<long> CurrentLkSerial = await GetLkSerialAsync(token).ConfigureAwait(false);
                // lkSerial is null only when the result object itself is null; otherwise it is the
                // cleaned text of the long value.
                string lkSerial = CurrentLkSerial == null ? null : PacketParser.Text.RemoveNoNumbers(CurrentLkSerial.value.ToString(), "").Trim();

                // A demo package never reaches the activation-code comparison; this branch always
                // returns, with either the Demo level or an error.
                if (pack.value.IsDemo)
                {
                    List<string> lst = new List<string>(3);
                    lst.Add($"http://{TextBrandResourceManagement.Url3}");
                    lst.Add($"http://{TextBrandResourceManagement.Url1}");
                    lst.Add($"http://{TextBrandResourceManagement.Url2}");

                    bool resDemo = true;
                    // Once any instance has accepted the demo, the static _flag makes later checks
                    // skip the form and treat the demo as accepted.
                    if (!_flag)
                        resDemo = this.ClientManagerInstance.ShowDemoForm(Package.Attendance);

                    if (resDemo)
                    {
                        // The lock information is read again if the earlier read produced no
                        // value, so the demo flag can be set on a real object.
                        if (info?.value == null)
                            info = await GetLockInformationAsync(Package.Attendance, token).ConfigureAwait(false);
                        info.value.IsDemo = true;
                        _flag = true;
                        info = await GetLockInformationAsync(Package.Attendance, token).ConfigureAwait(false);
                        // The lock information is persisted for this context before the package is
                        // marked as Demo; a save failure is merged into ret but does not stop the
                        // Demo result.
                        ReturnedSaveFuncInfo setInfoRet = await SetLockInformationAsync(this.ContextGuid, info.value, Package.Attendance, token).ConfigureAwait(false);
                        ret.AddReturnedValue(setInfoRet);
                        ret.value.LevelHozor = LevelHozor.Demo;
                        return ret;
                    }
                    else
                    {
                        // When the user declines the demo form, only an error is added and
                        // LevelHozor stays None.
                        ret.AddError(PacketParser.Utilities.GetTranslate("لغو فعالسازی نرم افزار توسط کاربر."));
                        return ret;
                    }
                }
                else
                {
                    // Client validation only runs on a client installation whose lock information
                    // is not already marked as demo.
                    if (this.ClientManagerInstance.LkClient.IsClient && string.IsNullOrEmpty(pack.value?.TinyErrorCode) && pack.value.TinyErrorCode != "0" && info?.value?.IsDemo != true)
                    {
                        string uniqueId = PacketParser.Utilities.UniqueIdentifier();
                        ReturnedSaveFuncInfoWithValue<clsLkError> errors = await CheckValidLkClientAsync(uniqueId, Package.Attendance, token).ConfigureAwait(false);
                        ret.AddReturnedValue(errors);
                        ReturnedSaveFuncInfoWithValue<string> clientSet = await GetClientSetAsync(Package.Attendance, token).ConfigureAwait(false);
                        ret.AddReturnedValue(clientSet);
                        // The level comes from the client manager's lock serial, not from the
                        // local lkSerial, and is assigned before the client-list check so it
                        // survives the early return.
                        ReturnedSaveFuncInfoWithValue<LevelHozor> LevelHozor = await GetTypeAsync(CurrentSerialSoftHozor.value, this.ClientManagerInstance.LkClient.LkSerial.ToString(), token).ConfigureAwait(false);
                        ret.value.LevelHozor = LevelHozor.value;
                        // A full client list adds two errors, raises a process message carrying
                        // the three brand URLs, and returns without computing activation codes.
                        if (errors.value.Error == LkClientServerErrors.ClientListIsFull)
                        {
                            ret.AddError("تعداد کلاینت ها بیشتر از حد مجاز است");

                            List<string> lst = new List<string>(3)
                            {
                                $"http://{TextBrandResourceManagement.Url1}",
                                $"http://{TextBrandResourceManagement.Url2}",
                                $"http://{TextBrandResourceManagement.Url3}",
                            };
                            ret.AddError("خطای کد 1 قفل سخت افزاری. 102");
                            this.FireOnProcessMessage(lst);
                            return ret;
                        }
                        errors = null;
                    }
                    ret.value.LkSerial = PacketParser.Utilities.ParseToLong(lkSerial);
                    // A hardware serial must have exactly 12 digits; a shorter or longer value
                    // raises the kill-process event, but execution still continues into the code
                    // checks below.
                    if (lkSerial.Length != 12)
                    {
                        ret.AddError("قفل سخت افزاری شناسایی نشد،لطفا قفل سخت افزاری را متصل نموده و مجددا برنامه را اجرا نمایید.");
                        this.FireOnKillProcess(owner, ret);
                    }
                    var webLkInfo = await GetLkInfoAsync(token).ConfigureAwait(false);

                    // The surplus device count falls back to 0 when the web call returned nothing;
                    // only the level 4 and 5 codes take this value.
                    short packageLevel = webLkInfo?.value?.SurplusDevicesCount ?? 0;
                    // All five candidate codes use the same serials, NoPackage, zero counts and
                    // the current time, so the stored code can be matched against each expected
                    // value.
                    ReturnedSaveFuncInfoWithValue<string> lkCodeZero = await GetActivationAttendanceLevel1(softwareSerial, lkSerial, HozoorPackage.NoPackage, 0, 0, DateTime.Now, token).ConfigureAwait(false);

                    ReturnedSaveFuncInfoWithValue<string> lkCodeOne = await GetActivationAttendanceLevel2(softwareSerial, lkSerial, HozoorPackage.NoPackage, 0, 0, DateTime.Now, token).ConfigureAwait(false);

                    ReturnedSaveFuncInfoWithValue<string> lkCodeTwo = await GetActivationAttendanceLevel3(softwareSerial, lkSerial, HozoorPackage.NoPackage, 0, 0, DateTime.Now, token).ConfigureAwait(false);

                    ReturnedSaveFuncInfoWithValue<string> lkCodeThree = await GetActivationAttendanceLevel4(softwareSerial, lkSerial, packageLevel, HozoorPackage.NoPackage, 0, 0, DateTime.Now, token).ConfigureAwait(false);

                    ReturnedSaveFuncInfoWithValue<string> lkCodeFour = await GetActivationAttendanceLevel5(softwareSerial, lkSerial, packageLevel, HozoorPackage.NoPackage, 0, 0, DateTime.Now, token).ConfigureAwait(false);

                    // The stored code is compared only when the days check passes; a failing check
                    // leaves the level None and leads to the activation form.
                    ReturnedSaveFuncInfoWithValue<bool> CheckDays = await this.CheckDaysAsync(Package.Attendance, info.value, token).ConfigureAwait(false);
                    ret.AddReturnedValue(CheckDays);
                    if (CheckDays.value)
                    {
                        // The first equal code wins, in order Level1 to Level5; if the stored code
                        // matches none of them, the level remains None.
                        if (info?.value?.HoghoghActivationCode == lkCodeZero.value)
                            ret.value.LevelHozor = LevelHozor.Level1;
                        else if (info?.value?.HoghoghActivationCode == lkCodeOne.value)
                            ret.value.LevelHozor = LevelHozor.Level2;
                        else if (info?.value?.HoghoghActivationCode == lkCodeTwo.value)
                            ret.value.LevelHozor = LevelHozor.Level3;
                        else if (info?.value?.HoghoghActivationCode == lkCodeThree.value)
                            ret.value.LevelHozor = LevelHozor.Level4;
                        else if (info?.value?.HoghoghActivationCode == lkCodeFour.value)
                            ret.value.LevelHozor = LevelHozor.Level5;
                    }
                    // Reached when the demo path was skipped and no stored code matched, or when
                    // the days check failed.
                    if (ret.value.LevelHozor == LevelHozor.None)
                    {
                        CheckDays = await this.CheckDaysAsync(Package.Attendance, info.value, token).ConfigureAwait(false);
                        ret.AddReturnedValue(CheckDays);
                        // The form edits ret.value directly; its boolean result decides whether
                        // activation continues.
                        bool lkInformationOk = this.ClientManagerInstance.ShowActivationForm(ret.value, Package.Attendance, pack?.value?.IsDemo == true);
                        {
                            // Declining the activation form ends the check with an error and no
                            // level.
                            if (!lkInformationOk)
                            {
                                ret.AddError(PacketParser.Utilities.GetTranslate("خطا در فعال سازی قفل"));
                                return ret;
                            }
                            // When the form is accepted and the days check failed, the code
                            // entered is fetched, and levels 4 and 5 are recomputed with a fresh
                            // surplus count because those two codes depend on it.
                            if (lkInformationOk && !CheckDays.value)
                            {
                                webLkInfo = await GetLkInfoAsync(token).ConfigureAwait(false);
                                packageLevel = webLkInfo?.value?.SurplusDevicesCount ?? 0;
                                ReturnedSaveFuncInfoWithValue<string> lkIdentidier = await GetActivationCodeAsync(Package.Attendance, token).ConfigureAwait(false);
                                ret.AddReturnedValue(lkIdentidier);
                                lkCodeThree = await GetActivationAttendanceLevel4(softwareSerial, lkSerial, packageLevel, HozoorPackage.NoPackage, 0, 0, DateTime.Now, token).ConfigureAwait(false);
                                lkCodeFour = await GetActivationAttendanceLevel5(softwareSerial, lkSerial, packageLevel, HozoorPackage.NoPackage, 0, 0, DateTime.Now, token).ConfigureAwait(false);

                                // Same first-match order as the stored-code check; an unmatched
                                // code raises the CRM event instead of setting a level.
                                if (lkIdentidier.value == lkCodeZero.value)
                                    ret.value.LevelHozor = LevelHozor.Level1;
                                else if (lkIdentidier.value == lkCodeOne.value)
                                    ret.value.LevelHozor = LevelHozor.Level2;
                                else if (lkIdentidier.value == lkCodeTwo.value)
                                    ret.value.LevelHozor = LevelHozor.Level3;
                                else if (lkIdentidier.value == lkCodeThree.value)
                                    ret.value.LevelHozor = LevelHozor.Level4;
                                else if (lkIdentidier.value == lkCodeFour.value)
                                    ret.value.LevelHozor = LevelHozor.Level5;
                                else
                                    this.FireOnProcessCrm($"{lkSerial}{CurrentSerialSoftHozor.value}");
                                lkIdentidier = null;
                            }
                            else
                            {
                                // Accepted form with a passing days check means the stored code
                                // matched no level, so the result is None and the CRM event gets
                                // the lock serial followed by the raw software serial, for example
                                // "123456789012" and "555" giving "123456789012555".
                                ret.value.LevelHozor = LevelHozor.None;
                                this.FireOnProcessCrm($"{lkSerial}{CurrentSerialSoftHozor.value}");
                            }
                        }
                    }

                    // Clearing these locals has no effect on the returned result.
                    pack = null;
                    info = null;
                    CurrentSerialSoftHozor = null;
                    softwareSerial = null;
                    lkSerial = null;
                    lkCodeZero = null;
                    lkCodeOne = null;
                    lkCodeTwo = null;
                    lkCodeThree = null;
                    lkCodeFour = null;
                }
            }
            catch (Exception exp)
            {
                // Any exception is merged into ret and logged, and ret is returned with whatever
                // values were already set, never rethrown.
                ret.AddReturnedValue(exp);
                WebErrorLog.Instance.StartLog(exp);
            }
            return ret;
        }

        /// <summary>
        /// Returns Demo or None from the demo business when the hardware serial is empty after dash
        /// removal; otherwise the level comes from GetHozorTypeAsync, using the stored activation
        /// code.
        /// </summary>
        async Task<ReturnedSaveFuncInfoWithValue<LevelHozor>> GetTypeAsync(string softwareSerial, string hardwareSerial,CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<LevelHozor> ret = new ReturnedSaveFuncInfoWithValue<LevelHozor>();
            try
            {
                // Dashes are stripped before the empty check, so "1234-5678" becomes "12345678",
                // while a serial made only of dashes counts as empty.
                hardwareSerial = hardwareSerial.Replace("-", "");
                if (string.IsNullOrEmpty(hardwareSerial))
                {
                    LkDemoBusiness lkDemoBusiness = new LkDemoBusiness(ContextGuid);
                    var lk = await lkDemoBusiness.GetIsDemoAsync(VersionHozor, Package.Attendance, true, token).ConfigureAwait(false);
                    ret.AddReturnedValue(lk);
                    if (lk.value.IsDemo)
                    {
                        ret.value = LevelHozor.Demo;
                        return ret;
                    }
                    ret.value = LevelHozor.None;
                    return ret;
                }
                LkActivationCodeModel model = new LkActivationCodeModel();
                model.LkSerial = PacketParser.Utilities.ParseToLong(hardwareSerial);
                model.SerialSoft = softwareSerial;
                var res = await this.GetActivationCodeAsync(PacketParser.Entities.Package.Attendance).ConfigureAwait(false);
                var lkType = await GetHozorTypeAsync(ContextGuid, softwareSerial, hardwareSerial, res.value, false, token).ConfigureAwait(false);
                ret.AddReturnedValue(lkType);
                ret.value = lkType.value;
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                WebErrorLog.Instance.StartLog(exp);
                // On any exception the level is forced to None, so a failure never grants a level.
                ret.value = LevelHozor.None;
            }
            return ret;
        }

        #region singleton
        /// <summary>
        /// Process-wide cache keyed by context GUID; entries are never removed, so a context is
        /// checked at most once per process unless an exception prevents caching.
        /// </summary>
        private static Dictionary<string, AttendancePackageClass> _dic = new Dictionary<string, AttendancePackageClass>();
        /// <summary>
        /// Shared by all instances and contexts, and set once a demo is accepted, so the demo form
        /// is suppressed for every later check.
        /// </summary>
        private static bool _flag = false;

        /// <summary>
        /// Cached entry point; the cancellation token is always default, so the check cannot be
        /// cancelled from here.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<AttendancePackageClass>> CheckActivationAsync(string contextGuid, ENSource source, ILkClientManager instance, ILkUiFactory owner)
        {
            ReturnedSaveFuncInfoWithValue<AttendancePackageClass> res = new ReturnedSaveFuncInfoWithValue<AttendancePackageClass>();
            try
            {
                // An empty or null GUID returns null instead of a result object, so callers must
                // handle a null return.
                if (string.IsNullOrEmpty(contextGuid))
                    return null;
                AttendancePackageClass value;
                _dic.TryGetValue(contextGuid, out value);
                // A cached package is returned in a fresh result without errors from the first
                // check.
                if (value != null)
                {
                    res.value= value;
                    return res;
                }
                AttendanceLkActivatorBusiness business = new AttendanceLkActivatorBusiness(contextGuid,source, instance);
                res.AddReturnedValue(await business.CheckActivationAsync(owner, default(CancellationToken)).ConfigureAwait(false));
                // Dictionary.Add throws if the key already exists, for example after two
                // overlapping first calls for one context; that exception is logged and rethrown
                // below.
                _dic.Add(contextGuid, res.value);

                return res;
            }
            catch (Exception exp)
            {
                // Unlike the instance methods, this entry point logs and then rethrows instead of
                // returning an error result.
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
        }
        #endregion
    }
}
