/*
 * Works out which accounting level and which extra features a context may use, from the lock's
 * hardware serial, the software serial, demo state, network-client checks and activation codes.
 * The static CheckActivationAsync is the entry point: it returns a result cached per context guid,
 * or builds an activator and runs the instance CheckActivationAsync. That method checks demo
 * state, then takes the demo path (HandleDemoAsync), tries the network lock (HandleNetworkLock,
 * repeated by StartPeriodicNetworkLockAsync), or matches the stored activation code against five
 * generated codes and falls back to the activation form. Successful demo, network and
 * hardware-lock paths end in GetAccountingPackage, which reads the lock information into feature
 * containers. Errors are gathered with AddReturnedValue instead of being thrown; only the static
 * entry rethrows.
 */
using EntityCache.Business.LkService.Interfaces;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.DepartmentApiModel;
using static PacketParser.ResourceManagement;

namespace EntityCache.Business.LkService
{
    /// <summary>
    /// Context guid, source and client manager live in the base class; the two static fields
    /// further down are shared by every instance and every context.
    /// </summary>
    public class AccountingLkActivatorBusiness : LkActivatorBaseBusiness
    {


        public AccountingLkActivatorBusiness(string contextGuid, ENSource source, ILkClientManager instance) : base(contextGuid, source, instance)
        {
        }

        /// <summary>
        /// Builds the result in ret and returns early on several branches, so the value a caller
        /// gets depends on which branch ran. Exceptions are folded into ret and logged, never
        /// rethrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, TimeSpan interval, System.Threading.CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                ret.value = new AccountingPackageClass();
                // LKClient and Department sources get Professional at once, with no lock, demo or
                // code checks; GetAccountingPackage is not called, so no feature containers are
                // filled.
                if (Source == ENSource.LKClient || Source == ENSource.Department)
                {
                    ret.value.Level = Level_Accounting.Professional;
                    return ret;
                }
                // A demo-check error stops everything, because the later branches read
                // demoResult.value.
                ReturnedSaveFuncInfoWithValue<LkDemoInformation> demoResult = await CheckDemoAsync(Package.Accounting, token).ConfigureAwait(false);
                ret.AddReturnedValue(demoResult);
                if (ret.HasError)
                    return ret;
                ReturnedSaveFuncInfoWithValue<LockInformation> lkInfo = await GetLockInformationAsync(Package.Accounting, token).ConfigureAwait(false);
                ret.AddReturnedValue(lkInfo);
                ReturnedSaveFuncInfoWithValue<string> softwareSerialResult = await GetSoftwareSerialAccountingAsync(token).ConfigureAwait(false);
                ret.AddReturnedValue(softwareSerialResult);
                // Only digits are kept, so a serial such as "12-34-AB56" becomes "123456"; this
                // cleaned form goes into the activation-code calls below.
                var softwareSerial = softwareSerialResult.value.RemoveNoNumbers("");
                ret.value.SoftwareSerial = softwareSerial;
                if (demoResult.value.IsDemo)
                {
                    return await HandleDemoAsync(owner, ret, lkInfo, token).ConfigureAwait(false);
                }
                else if (ClientManagerInstance.LkClient.IsClient && (string.IsNullOrEmpty(demoResult.value?.TinyErrorCode) && demoResult.value.TinyErrorCode != "0") && lkInfo.value?.IsDemo != true)
                {
                    // Item1 false means HandleNetworkLock has already decided, either with a
                    // finished package or with the too-many-clients kill, so its result is
                    // returned as it is. Item1 true means the network check did not settle the
                    // matter, and the hardware-lock flow below continues.
                    var lkResult = await HandleNetworkLock(owner, ret, softwareSerialResult, token).ConfigureAwait(false);
                    if (!lkResult.Item1)
                    {
                        return lkResult.Item2;
                    }
                    // Fire-and-forget: the periodic network check runs on the thread pool and is
                    // not awaited, and it shares ret's current value through initialResult.
                    _ = Task.Run(() => StartPeriodicNetworkLockAsync(owner, ret, softwareSerialResult, interval, token));
                }
                // NotComplete marks "no code matched yet"; the block at the next NotComplete test
                // depends on this starting value.
                ret.value.Level = Level_Accounting.NotComplete;
                var lkSerialResult = await GetLkSerialAsync(token).ConfigureAwait(false);
                var lkSerial = lkSerialResult?.value.ToString()?.RemoveNoNumbers("")?.Trim(); // این بخش را حتما به این شکل بنویسید
                ret.value.LkSerial = lkSerial.ParseToLong();
                // The cleaned lock serial must be exactly 12 digits. Otherwise the level drops to
                // Facultative, an error is added and the kill event fires, but the method does not
                // return here and goes on to compute codes.
                if (lkSerial.Length != 12)
                {
                    ret.value.Level = Level_Accounting.Facultative;
                    ret.AddError(PacketParser.Utilities.GetTranslate("قفل سخت افزاری شناسایی نشد،لطفا قفل سخت افزاری را متصل نموده و مجددا برنامه را اجرا نمایید."));
                    FireOnKillProcess(owner, ret);
                }
                // The five candidate codes are all derived from the same serial pair with the same
                // fixed package, zero counts and the current time, so they differ only by which
                // generator produced them.
                var codeSadeResult = await GetAccountingSadeActivationCodeAsync(softwareSerial, lkSerial, AccountingPackage.نامشخص, 0, 0, DateTime.Now, token).ConfigureAwait(false);
                var codeMotevasetResult = await GetAccountingMotevasetActivationCodeAsync(softwareSerial, lkSerial, AccountingPackage.نامشخص, 0, 0, DateTime.Now, token).ConfigureAwait(false);
                var codePeshrafteResult = await GetAccountingPishrafteActivationCodeAsync(softwareSerial, lkSerial, AccountingPackage.نامشخص, 0, 0, DateTime.Now, token).ConfigureAwait(false);
                var codeJameResult = await GetAccountingJameActivationCodeAsync(softwareSerial, lkSerial, AccountingPackage.نامشخص, 0, 0, DateTime.Now, token).ConfigureAwait(false);
                var codeEducationalResult = await GetAccountingEducationalActivationCodeAsync(softwareSerial, lkSerial, AccountingPackage.نامشخص, 0, 0, DateTime.Now, token).ConfigureAwait(false);
                // CheckDaysAsync decides whether the stored lock information is still inside its
                // allowed day range; only then is its stored activation code trusted.
                var onDay = await CheckDaysAsync(Package.Accounting, lkInfo?.value, token).ConfigureAwait(false);
                ret.AddReturnedValue(onDay);
                if (onDay.value)
                {
                    // First match wins, in the order Sade, Motevaset, Pishrafte, Jame,
                    // Educational. For example, a stored code equal to codeJameResult.value gives
                    // Jame; with no match the level stays NotComplete.
                    if (lkInfo?.value?.AccountingActivationCode == codeSadeResult.value)
                    {
                        ret.value.Level = Level_Accounting.Sade;
                    }
                    else if (lkInfo?.value?.AccountingActivationCode == codeMotevasetResult.value)
                    {
                        ret.value.Level = Level_Accounting.Motevaset;
                    }
                    else if (lkInfo?.value?.AccountingActivationCode == codePeshrafteResult.value)
                    {
                        ret.value.Level = Level_Accounting.Pishrafte;
                    }
                    else if (lkInfo?.value?.AccountingActivationCode == codeJameResult.value)
                    {
                        ret.value.Level = Level_Accounting.Jame;
                    }
                    else if (lkInfo?.value?.AccountingActivationCode == codeEducationalResult.value)
                    {
                        ret.value.Level = Level_Accounting.Educational;
                    }
                }
                if (ret.value.Level == Level_Accounting.NotComplete)
                {
                    // The day check is run again before the activation form is shown, and this
                    // fresh onDay value chooses between the two branches below.
                    onDay = await CheckDaysAsync(Package.Accounting, lkInfo?.value, token).ConfigureAwait(false);
                    // A false return from the activation form ends the method with an error and no
                    // package lookup.
                    if (!ClientManagerInstance.ShowActivationForm(ret.value, Package.Accounting, demoResult?.value?.IsDemo == true))
                    {
                        ret.AddError(PacketParser.Utilities.GetTranslate("خطا در فعال سازی قفل"));
                        return ret;
                    }
                    else if (onDay.value)
                    {
                        // The code read after the form is compared in the same order as the stored
                        // code above. If nothing matches, the CRM event receives the lock serial
                        // joined to the raw software serial, not the digits-only one.
                        var activationCode = await GetActivationCodeAsync(Package.Accounting, token).ConfigureAwait(false);
                        ret.AddReturnedValue(activationCode);
                        if (activationCode.value == codeSadeResult.value)
                        {
                            ret.value.Level = Level_Accounting.Sade;
                        }
                        else if (activationCode.value == codeMotevasetResult.value)
                        {
                            ret.value.Level = Level_Accounting.Motevaset;
                        }
                        else if (activationCode.value == codePeshrafteResult.value)
                        {
                            ret.value.Level = Level_Accounting.Pishrafte;
                        }
                        else if (activationCode.value == codeJameResult.value)
                        {
                            ret.value.Level = Level_Accounting.Jame;
                        }
                        else if (activationCode.value == codeEducationalResult.value)
                        {
                            ret.value.Level = Level_Accounting.Educational;
                        }
                        else
                        {
                            FireOnProcessCrm(lkSerial + softwareSerialResult.value);
                        }
                    }
                    else
                    {
                        // Outside the day range the level becomes Sharing and the CRM event still
                        // fires with the same joined serials.
                        ret.value.Level = Level_Accounting.Sharing;
                        FireOnProcessCrm(lkSerial + softwareSerialResult.value);
                    }
                }
                // ret.value is replaced completely, so the SoftwareSerial and LkSerial set earlier
                // survive only if GetAccountingPackage fills them from the lock information.
                var result = await GetAccountingPackage(ret.value.Level, token).ConfigureAwait(false);
                ret.AddReturnedValue(result);
                ret.value = result.value;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// The tuple's bool means "keep checking": false carries a finished result in Item2, and
        /// true comes with a null Item2. Both CheckActivationAsync and the periodic loop rely on
        /// this convention.
        /// </summary>
        private async Task<(bool, ReturnedSaveFuncInfoWithValue<AccountingPackageClass> returnedSaveFuncInfoWithValue)> HandleNetworkLock(ILkUiFactory owner, ReturnedSaveFuncInfoWithValue<AccountingPackageClass> ret, ReturnedSaveFuncInfoWithValue<string> softwareSerialResult, System.Threading.CancellationToken token)
        {
            // Each call uses a fresh request id, so every periodic run is a separate
            // client-validity request.
            string requestId = PacketParser.Utilities.UniqueIdentifier();
            var connectionResult = await CheckValidLkClientAsync(requestId, PacketParser.Entities.Package.Accounting, token: token).ConfigureAwait(false);
            ret.AddReturnedValue(connectionResult);
            var clientSet = await GetClientSetAsync(Package.Accounting, token: token).ConfigureAwait(false);
            ret.AddReturnedValue(clientSet);
            var setMetaData = clientSet.value;
            // The level comes from GetTypeAsync, using the software serial and the client
            // manager's lock serial, before the connection outcome is even checked. It is set on
            // ret.value whichever branch follows.
            var type = await GetTypeAsync(softwareSerialResult.value, ClientManagerInstance.LkClient.LkSerial.ToString(), token).ConfigureAwait(false);
            ret.value.Level = type.value;
            // A connection without errors settles the activation: the package is built from that
            // level and (false, ret) stops further checks.
            if (connectionResult.value.HasError == false)
            {
                var result = await GetAccountingPackage(ret.value.Level, token: token).ConfigureAwait(false);
                ret.AddReturnedValue(result);
                ret.value = result.value;
                return (false, ret);
            }
            else if (connectionResult.value.Error == LkClientServerErrors.LkExceedMaxClient)
            {
                ret.AddError(PacketParser.Utilities.GetTranslate("خطا کد 1 :تعداد کلاینت ها بیشتر از حد مجاز است"));
                var urlSet = new List<string> { $"http://{TextBrandResourceManagement.Url1}", $"http://{TextBrandResourceManagement.Url2}", $"http://{TextBrandResourceManagement.Url3}" };
                FireOnProcessMessage(urlSet);
                FireOnKillProcess(owner, ret);
                return (false, ret);
            }

            return (true, null);
        }

        /// <summary>
        /// Runs when the demo check reports demo. It either records the demo in the lock
        /// information and returns a Demo-level package, or, if the user declines, adds an error
        /// and fires the kill event.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> HandleDemoAsync(ILkUiFactory owner, ReturnedSaveFuncInfoWithValue<AccountingPackageClass> ret, ReturnedSaveFuncInfoWithValue<LockInformation> lkInfo, System.Threading.CancellationToken token)
        {
            var urlSet = new List<string> { $"http://{TextBrandResourceManagement.Url1}", $"http://{TextBrandResourceManagement.Url2}", $"http://{TextBrandResourceManagement.Url3}" };
            var showDemoForm = true;
            // _flag is static and is set only after a demo has been accepted. From then on the
            // demo form is skipped for every later call in the process, for any context.
            if (!_flag)
            {
                showDemoForm = ClientManagerInstance.ShowDemoForm(PacketParser.Entities.Package.Accounting);
            }
            if (showDemoForm)
            {
                // With no lock information for Accounting, the information for Package.All is
                // fetched so that IsDemo can be set on a non-null object.
                if (lkInfo.value == null)
                {
                    lkInfo = await GetLockInformationAsync(PacketParser.Entities.Package.All, token: token).ConfigureAwait(false);
                }
                lkInfo.value.IsDemo = true;
                _flag = true;
                // The Accounting lock information is fetched again, and this freshly read object
                // is the one passed to SetLockInformationAsync.
                lkInfo = await GetLockInformationAsync(Package.Accounting, token: token).ConfigureAwait(false);

                ret.AddReturnedValue(await SetLockInformationAsync(ContextGuid, lkInfo.value, Package.Accounting, token).ConfigureAwait(false));
                var result = await GetAccountingPackage(ret.value.Level, token: token).ConfigureAwait(false);
                ret.AddReturnedValue(result);
                ret.value = result.value;
                // Demo is set after GetAccountingPackage runs, so it overrides whatever level that
                // method chose.
                ret.value.Level = Level_Accounting.Demo;
                FireOnProcessMessage(urlSet);
                return ret;
            }
            else
            {
                ret.AddError(PacketParser.Utilities.GetTranslate("لغو فعالسازی نرم افزار توسط کاربر."));
                FireOnKillProcess(owner, ret);
                return ret;
            }
        }

        /// <summary>
        /// Returns Demo or Facultative when no hardware serial exists; otherwise it returns the
        /// level reported by GetApplicationTypeAsync. Any exception, including a null
        /// hardwareSerial failing at Replace, is logged and gives Unknown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<Level_Accounting>> GetTypeAsync(string softwareSerial, string hardwareSerial, System.Threading.CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<Level_Accounting>();
            try
            {
                // Hyphens are removed before the empty test, so a serial made only of hyphens
                // counts as missing.
                hardwareSerial = hardwareSerial.Replace("-", "");
                if (string.IsNullOrEmpty(hardwareSerial))
                {
                    var demo = new LkDemoBusiness(ContextGuid);
                    var demoResult = await demo.GetIsDemoAsync(VersionAccounting, Package.Accounting, true, token).ConfigureAwait(false);
                    ret.AddReturnedValue(demoResult);
                    // With no lock serial, the demo state alone decides: demo gives Demo, anything
                    // else gives Facultative.
                    if (demoResult.value.IsDemo)
                    {
                        ret.value = Level_Accounting.Demo;
                    }
                    else
                    {
                        ret.value = Level_Accounting.Facultative;
                    }
                    return ret;
                }


                LkActivationCodeModel model = new LkActivationCodeModel();
                model.LkSerial = hardwareSerial.ParseToLong();
                model.SerialSoft = softwareSerial;


                // The locally stored activation code is reduced to digits and sent, together with
                // both serials, to GetApplicationTypeAsync, which decides the level.
                var localKey = await GetActivationCodeAsync(Package.Accounting).ConfigureAwait(false);
                var result = await GetApplicationTypeAsync(softwareSerial, hardwareSerial, localKey.value.RemoveNoNumbers(""), token).ConfigureAwait(false);


                ret.AddReturnedValue(result);
                ret.value = result.value;
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
                ret.value = Level_Accounting.Unknown;
            }
            return ret;
        }

        /// <summary>
        /// Wraps HandleNetworkLock in LkPeriodicActivator for this context and interval. Each run
        /// starts from a fresh result holding initialResult's value, so one run's errors do not
        /// build up into the next.
        /// </summary>
        private Task StartPeriodicNetworkLockAsync(ILkUiFactory owner, ReturnedSaveFuncInfoWithValue<AccountingPackageClass> initialResult, ReturnedSaveFuncInfoWithValue<string> softwareSerialResult, TimeSpan interval, System.Threading.CancellationToken token)
        {
            return LkPeriodicActivator<AccountingPackageClass>.RunAsync(
                ContextGuid,
                interval,
                async cancellationToken =>
                {
                    ReturnedSaveFuncInfoWithValue<AccountingPackageClass> ret = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
                    ret.value = initialResult.value;
                    try
                    {
                        var (continuePeriodic, result) = await HandleNetworkLock(owner, ret, softwareSerialResult, cancellationToken).ConfigureAwait(false);
                        // A finished result from HandleNetworkLock (stop flag with a non-null
                        // result) is handed back as its package. An undecided check or an
                        // exception gives null.
                        if (!continuePeriodic && result != null)
                        {
                            return result?.value;
                        }
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }

                    return null;
                },
                token);
        }

        /// <summary>
        /// Maps a context guid to the first package computed for it, shared by all instances, and
        /// never cleared in this class.
        /// </summary>
        private static Dictionary<string, AccountingPackageClass> _dic = new Dictionary<string, AccountingPackageClass>();
        /// <summary>
        /// Set once a demo has been accepted; HandleDemoAsync reads it to skip the demo form.
        /// </summary>
        private static bool _flag = false;

        /// <summary>
        /// Returns null for an empty guid. A cached package comes back in a new result with no
        /// errors. Otherwise one activator runs, and its package is cached even when errors were
        /// recorded, so later calls for the same guid never recheck.
        /// </summary>
        public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(
            string contextGuid,
            ENSource source,
            ILkClientManager instance,
            ILkUiFactory owner,
            TimeSpan? interval = null,
            System.Threading.CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                if (string.IsNullOrEmpty(contextGuid))
                    return null;


                // With no interval given, the periodic network check runs every minute.
                TimeSpan interval2 = interval ?? TimeSpan.FromMinutes(1);
                _dic.TryGetValue(contextGuid, out AccountingPackageClass accpack);
                if (accpack != null)
                {
                    res.value = accpack;
                    return res;
                }
                var lk = new AccountingLkActivatorBusiness(contextGuid, source, instance);

                // The activator's errors are copied into res through AddReturnedValue. res.value
                // is not set on this path, so a first call gets no package value here; later calls
                // read the cached one.
                var lkResult = await lk.CheckActivationAsync(owner, interval2, token).ConfigureAwait(false);
                res.AddReturnedValue(lkResult);



                if (lkResult != null)
                {
                    _dic.Add(contextGuid, lkResult.value);
                }
                return res;
            }
            catch (Exception ex)
            {
                // Unlike the instance methods, exceptions here are logged and rethrown to the
                // caller.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Starts from an empty package. If reading the Accounting lock information fails or
        /// returns null, that empty package is returned and defaultLevel is not applied.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> GetAccountingPackage(Level_Accounting defaultLevel, System.Threading.CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            res.value = new AccountingPackageClass();
            try
            {
                var lkInfo = await GetLockInformationAsync(Package.Accounting, token).ConfigureAwait(false);
                res.AddReturnedValue(lkInfo);
                if (!res.HasError && lkInfo?.value != null)
                {
                    // Each non-empty activation code on the lock information turns on one feature
                    // container, paired with its facility and carrying the code itself; empty
                    // codes leave that feature unset.
                    if (!string.IsNullOrEmpty(lkInfo.value.TolidActivationCode))
                        res.value.Tolid = new PackageContainer(EnLK_SpecialFacilities.AddTolid, true, lkInfo.value.TolidActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.BarcodeActivationCode))
                        res.value.Barcode = new PackageContainer(EnLK_SpecialFacilities.ReceiveBarcode, true, lkInfo.value.BarcodeActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.TaxActivationCode))
                        res.value.Tax = new PackageContainer(EnLK_SpecialFacilities.SubmitTaxToSamaneSmart, true, lkInfo.value.TaxActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.AghsatActivationCode))
                        res.value.Installment = new PackageContainer(EnLK_SpecialFacilities.InstallmentFacility, true, lkInfo.value.AghsatActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.Cheque_KhazaneActivationCode))
                        res.value.Cheque = new PackageContainer(EnLK_SpecialFacilities.ApproveCheque, true, lkInfo.value.Cheque_KhazaneActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.CustomerClubActivationCode))
                        res.value.CustomerClub = new PackageContainer(EnLK_SpecialFacilities.JoinCustomerClub, true, lkInfo.value.CustomerClubActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.ProductDepot_PishraftehActivationCode))
                        res.value.Depot = new PackageContainer(EnLK_SpecialFacilities.EntryExitDepot, true, lkInfo.value.ProductDepot_PishraftehActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.ServiceActivationCode))
                        res.value.Service = new PackageContainer(EnLK_SpecialFacilities.ServiceAfterSaleFacility, true, lkInfo.value.ServiceActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.VoiceCallActivationCode))
                        res.value.VoiceCall = new PackageContainer(EnLK_SpecialFacilities.VoiceCallFacility, true, lkInfo.value.VoiceCallActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.ProductSerialActivationCode))
                        res.value.Serial = new PackageContainer(EnLK_SpecialFacilities.ProductSerialFacility, true, lkInfo.value.ProductSerialActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.MultiCurrencyActivationCode))
                        res.value.MultiCurrency = new PackageContainer(EnLK_SpecialFacilities.MultiCurrencyFacility, true, lkInfo.value.MultiCurrencyActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.SpecialActivationCode))
                        res.value.AdvanceFinance = new PackageContainer(EnLK_SpecialFacilities.VariousFacilities, true, lkInfo.value.SpecialActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.ScaleActivationCode))
                        res.value.Scale = new PackageContainer(EnLK_SpecialFacilities.ScaleFacility, true, lkInfo.value.ScaleActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.CallerIdActivationCode))
                        res.value.CallerId = new PackageContainer(EnLK_SpecialFacilities.CallerIdFacility, true, lkInfo.value.CallerIdActivationCode);
                    if (!string.IsNullOrEmpty(lkInfo.value.FileInfoArchiveActivationCode))
                        res.value.FileInfoArchive = new PackageContainer(EnLK_SpecialFacilities.AllFacilities, true, lkInfo.value.FileInfoArchiveActivationCode);


                    // The serials come from the stored lock information, replacing any values the
                    // caller had set before.
                    res.value.SoftwareSerial = lkInfo.value.SoftwareSerialAccounting;
                    res.value.LkSerial = lkInfo.value.LkSerial;
                    var lkData = await GetLkInfoAsync(token).ConfigureAwait(false);
                    // Only lock data whose accounting type is Crm leads to the branch below. Any
                    // other type, a null value or an error sets the level to defaultLevel instead.
                    if ((lkData.value != null) && !lkData.HasError && lkData.value.TypeAccounting == ENCode.Crm)
                    {
                        // Special facilities are copied only when the lock data carries a positive
                        // lock serial.
                        if ((lkData.value?.LKSerial ?? 0) > 0)
                            res.value.SpecialFacilities = lkData.value.SpecialFacilities;
                        switch (lkData?.value.TypeAccounting)
                        {
                            case ENCode.Sade:
                                res.value.Level = Level_Accounting.Sade;
                                break;
                            case ENCode.Jame:
                                res.value.Level = Level_Accounting.Jame;
                                break;
                            case ENCode.Pishrafte:
                                res.value.Level = Level_Accounting.Pishrafte;
                                break;
                            case ENCode.Educational:
                                res.value.Level = Level_Accounting.Educational;
                                break;
                            case ENCode.Motevaset:
                                res.value.Level = Level_Accounting.Motevaset;
                                break;
                        }
                    }
                    else
                        res.value.Level = defaultLevel;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged but not added to res, so a caller can get a partly filled
                // package with no recorded error.
                WebErrorLog.Instance.StartLog(ex);
            }
            return res;
        }
    }
}
