/*
 * Works out which accounting license level and add-on facilities apply to a context. It combines
 * demo status, stored lock information, the software serial and the hardware lock serial, and asks
 * the user through the client manager when no level can be matched. The static
 * CheckActivationAsync keeps one result per context key in a static dictionary, so the instance
 * check runs only on a cache miss. The instance CheckActivationAsync picks a branch by source,
 * demo state, client mode and activation-code matching, and its final step is
 * GetAccountingPackage, which rebuilds the package from lock data and can replace the level. Each
 * call's outcome is merged into one result through AddReturnedValue, so errors build up instead of
 * stopping the flow, and fatal outcomes are raised through FireOnKillProcess.
 */
using EntityCache.Business.LkService.Interfaces;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.LkService;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using static PacketParser.ResourceManagement;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.LkService
{
    /// <summary>
    /// Activation check for the accounting package; the lock, demo and activation-code helpers it
    /// calls come from LkActivatorBaseBusiness.
    /// </summary>
    public class AccountingLkActivatorBusiness : LkActivatorBaseBusiness
    {
        #region fields

        /// <summary>
        /// Per-context cache of checked packages, keyed by the context guid and shared by all
        /// instances; nothing in this class removes entries.
        /// </summary>
        private static Dictionary<string, AccountingPackageClass> _dic = new();
        /// <summary>
        /// Set once a demo run has been accepted; from then on, for the whole process, the demo
        /// form is skipped and the demo is treated as accepted.
        /// </summary>
        private static bool _flag = false;

        #endregion fields

        #region constructors

        public AccountingLkActivatorBusiness(string contextGuid, ENSource source, ILkClientManager instance) : base(contextGuid, source, instance)
        {
        }

        #endregion constructors

        #region methods

        #region Api
        /// <summary>
        /// Entry point. An empty or null context guid returns null instead of a result object. On a
        /// cache hit the returned result carries only the cached value and no messages. Unlike the
        /// instance method, exceptions here are logged and rethrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(string contextGuid,
                    ENSource source, ILkClientManager instance, ILkUiFactory owner)
        {

            var res = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                if (string.IsNullOrEmpty(contextGuid))
                {
                    return null;
                }

                // TryGetValue leaves itemPackage null on a miss, which sends the call to a full
                // check.
                _dic.TryGetValue(contextGuid, out var itemPackage);
                if (itemPackage != null)
                {
                    res.value = itemPackage;
                    return res;
                }
                var business = new AccountingLkActivatorBusiness(contextGuid, source, instance);

                // The full check runs on a new instance, and the value held after merging is
                // stored, so later calls with the same key skip the check.
                res.AddReturnedValue(await business.CheckActivationAsync(owner));
                _dic.Add(contextGuid, res.value);
                return res;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Decides the level in stages: fixed level for some sources, demo handling, client-mode
        /// validation, then matching the stored activation code against four computed codes, and
        /// finally the activation form. Exceptions are merged into the result and logged, not
        /// rethrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                res.value = new AccountingPackageClass();
                // These two sources get ForoshgahiPishrafteh at once, with no lock, serial or demo
                // checks and no facilities filled in.
                if (Source == ENSource.DesktopPlugin || Source == ENSource.OnlineBank)
                {
                    res.value.Level = Level_Accounting.ForoshgahiPishrafteh;
                    return res;
                }

                // Demo state, lock information and software serial are all read before any branch,
                // and every branch below depends on them.
                var demo = await CheckDemoAsync(PacketParser.Entities.Package.Accounting, token);
                res.AddReturnedValue(demo);

                var lock_ = await GetLockInformationAsync(PacketParser.Entities.Package.Accounting, token);
                res.AddReturnedValue(lock_);

                var swAcc = await GetSoftwareSerialAccountingAsync(token);
                res.AddReturnedValue(swAcc);


                // This cleaned serial is stored on the result and is also the input to the four
                // activation-code computations further down.
                var softwareSerial = swAcc.value.RemoveNoNumbers();
                res.value.SoftwareSerial = softwareSerial;

                // The null-conditional operators mean lkCode can end up null when the serial
                // lookup yields no result.
                var lkCode = (await GetLkSerialAsync(token))?.value.ToString().RemoveNoNumbers()?.Trim();
                if (demo.value.IsDemo)
                {
                    var urls = new List<string>();
                    urls.Add("http://" + ResourceManagement.TextBrandResourceManagement.Url1);
                    urls.Add("http://" + ResourceManagement.TextBrandResourceManagement.Url2);
                    urls.Add("http://" + ResourceManagement.TextBrandResourceManagement.Url3);

                    // With _flag already set the form is not shown and flag stays true, so a demo
                    // accepted once is accepted again without asking.
                    var flag = true;
                    if (!_flag)
                    {
                        flag = ClientManagerInstance.ShowDemoForm(PacketParser.Entities.Package.Accounting);
                    }
                    if (flag)
                    {
                        // The lock is marked as demo and saved before the package is built, so
                        // GetAccountingPackage reads the saved state.
                        lock_.value.IsDemo = true;
                        _flag = true;
                        var res1 = await SetLockInformationAsync(ContextGuid, lock_.value, PacketParser.Entities.Package.Accounting, token);
                        res.AddReturnedValue(res1);
                        var item = await GetAccountingPackage(res.value.Level, token);
                        res.AddReturnedValue(item);
                        res.value = item.value;
                        // Whatever level GetAccountingPackage chose is replaced here, so a demo
                        // always runs as ForoshgahiPishrafteh.
                        res.value.Level = Level_Accounting.ForoshgahiPishrafteh;
                        FireOnProcessMessage(urls);
                        return res;
                    }
                    else
                    {
                        // The user declined the demo: an error is recorded, the kill event is
                        // raised and no package is built.
                        res.AddError("لغو فعالسازی نرم افزار توسط کاربر.");
                        FireOnKillProcess(owner, res);
                        return res;
                    }
                }
                else if (ClientManagerInstance.LkClient.IsClient && (string.IsNullOrEmpty(demo.value?.TinyErrorCode) && demo.value.TinyErrorCode != "0") && lock_?.value?.IsDemo != true)
                {
                    // A fresh unique identifier is sent with each client validation.
                    var cheDemo = PacketParser.Utilities.UniqueIdentifier();
                    var error = await CheckValidLkClientAsync(cheDemo, PacketParser.Entities.Package.Accounting, token);
                    res.AddReturnedValue(error);
                    var msg = await GetClientSetAsync(PacketParser.Entities.Package.Accounting, token);
                    res.AddReturnedValue(msg);
                    var _ = msg.value;
                    // The level comes from the software serial and the client's own lock serial,
                    // through GetTypeAsync.
                    var levelType = await GetTypeAsync(swAcc.value, ClientManagerInstance.LkClient.LkSerial.ToString(), token);
                    res.value.Level = levelType.value;
                    // A valid client gets its package built with that level as the default and
                    // returns here without touching the local lock path.
                    if (!error.value.HasError)
                    {
                        var tedad = await GetAccountingPackage(res.value.Level, token);
                        res.AddReturnedValue(tedad);
                        res.value = tedad.value;

                        return res;
                    }
                    else if (error.value.Error == LkClientServerErrors.ClientListIsFull)
                    {
                        res.AddError("خطا کد 1 :تعداد کلاینت ها بیشتر از حد مجاز است");
                        var urls = new List<string>()
                        {
                            "http://" + ResourceManagement.TextBrandResourceManagement.Url1,
                            "http://" + ResourceManagement.TextBrandResourceManagement.Url2,
                            "http://" + ResourceManagement.TextBrandResourceManagement.Url3
                        };
                        FireOnProcessMessage(urls);
                        FireOnKillProcess(owner, res);
                        return res;
                    }
                }
                // The local lock path starts from NotSet; the lock serial falls back to 0 when
                // lkCode does not parse.
                res.value.Level = Level_Accounting.NotSet;
                res.value.LkSerial = PacketParser.Utilities.ParseToLong(lkCode, 0);

                // A lock serial that is not 12 characters long marks the lock as disconnected and
                // raises the kill event, but the method goes on. A later code match can overwrite
                // this level, and if none matches the level is no longer NotSet, so the activation
                // form is skipped.
                if (lkCode.Length != 12)
                {
                    res.value.Level = Level_Accounting.LkIsDissconnected;
                    res.AddError("قفل سخت افزاری شناسایی نشد،لطفا قفل سخت افزاری را متصل نموده و مجددا برنامه را اجرا نمایید.");
                    FireOnKillProcess(owner, res);
                }

                // Four expected activation codes are computed from the same serials with the same
                // fixed arguments (General, 0, 0, current time). They differ only in the tier
                // method used, and they are compared against the stored code below.
                var acc_Sade_Old_1 = await GetAccountingSadeActivationCodeAsync(softwareSerial, lkCode, PacketParser.Entities.AccountingPackage.General, 0, 0, DateTime.Now, token);
                var acc_Saade1 = acc_Sade_Old_1.value;

                var acc_Sade_Old_2 = await GetAccountingMotevasetActivationCodeAsync(softwareSerial, lkCode, PacketParser.Entities.AccountingPackage.General, 0, 0, DateTime.Now, token);
                var acc_Saade2 = acc_Sade_Old_2.value;


                var acc_Pishrafte_Old_1 = await GetAccountingPishrafteActivationCodeAsync(softwareSerial, lkCode, PacketParser.Entities.AccountingPackage.General, 0, 0, DateTime.Now, token);
                var acc_Pishrafte1 = acc_Pishrafte_Old_1.value;

                var acc_Jame_Old_1 = await GetAccountingJameActivationCodeAsync(softwareSerial, lkCode, PacketParser.Entities.AccountingPackage.General, 0, 0, DateTime.Now, token);
                var acc_Jame1 = acc_Jame_Old_1.value;
                // Stored activation codes are compared only when CheckDaysAsync returns true.
                var demoWithLkInfo = await CheckDaysAsync(PacketParser.Entities.Package.Accounting, lock_?.value, token);
                res.AddReturnedValue(demoWithLkInfo);
                if (demoWithLkInfo.value)
                {
                    // The first match wins, in the order Saade1, Saade2, Pishrafte1, Jame1; for
                    // example a stored code equal to acc_Saade2 gives ForoshgahiMotavaset.
                    if (lock_?.value?.AccountingActivationCode == acc_Saade1)
                    {
                        res.value.Level = Level_Accounting.ForoshgahiSade;
                    }
                    else if (lock_?.value?.AccountingActivationCode == acc_Saade2)
                    {
                        res.value.Level = Level_Accounting.ForoshgahiMotavaset;
                    }
                    else if (lock_?.value?.AccountingActivationCode == acc_Pishrafte1)
                    {
                        res.value.Level = Level_Accounting.ForoshgahiPishrafteh;
                    }
                    else if (lock_?.value?.AccountingActivationCode == acc_Jame1)
                    {
                        res.value.Level = Level_Accounting.Jame;
                    }
                }

                // Nothing matched or the day check failed, so the user is asked to activate.
                if (res.value.Level == Level_Accounting.NotSet)
                {
                    // check days
                    var demoWithLkInfo_2 = await CheckDaysAsync(PacketParser.Entities.Package.Accounting, lock_?.value, token);
                    var isDemo = demoWithLkInfo_2.value;
                    // The form gets the package built so far and whether the earlier demo check
                    // reported a demo.
                    var flag = ClientManagerInstance.ShowActivationForm(res.value, PacketParser.Entities.Package.Accounting, demo?.value?.IsDemo == true);
                    // Closing the form without activating records an error and returns before the
                    // package is rebuilt.
                    if (!flag)
                    {
                        res.AddError("خطا در فعال سازی قفل");
                        return res;
                    }

                    // flag is always true at this point, so only isDemo decides the branch.
                    if (flag && isDemo)
                    {
                        // The code just entered through the form is read back and matched in the
                        // same tier order as the stored code.
                        var accCode = await GetActivationCodeAsync(PacketParser.Entities.Package.Accounting, token);
                        res.AddReturnedValue(accCode);
                        if (accCode.value == acc_Saade1)
                        {
                            res.value.Level = Level_Accounting.ForoshgahiSade;
                        }
                        else if (accCode.value == acc_Saade2)
                        {
                            res.value.Level = Level_Accounting.ForoshgahiMotavaset;
                        }
                        else if (accCode.value == acc_Pishrafte1)
                        {
                            res.value.Level = Level_Accounting.ForoshgahiPishrafteh;
                        }
                        else if (accCode.value == acc_Jame1)
                        {
                            res.value.Level = Level_Accounting.Jame;
                        }
                        else
                        {
                            // An entered code that fits no tier raises the CRM event with the lock
                            // code followed by the raw software serial, and the level stays
                            // NotSet.
                            FireOnProcessCrm(lkCode + swAcc.value);
                        }
                    }
                    else
                    {
                        // When the day check failed after the form, the level stays NotSet and the
                        // CRM event is raised with the same serial pair.
                        res.value.Level = Level_Accounting.NotSet;
                        FireOnProcessCrm(lkCode + swAcc.value);
                    }
                }

                // The level reached so far is only a default; GetAccountingPackage replaces it
                // when lock info is available.
                var item2 = await GetAccountingPackage(res.value.Level, token);
                res.AddReturnedValue(item2);
                res.value = item2.value;
            }
            catch (Exception e)
            {
                // Any exception is merged into the result, so callers see it as an error rather
                // than a throw.
                res.AddReturnedValue(e);
                Log.Error(e, "");
            }
            return res;

        }


        /// <summary>
        /// Works out the level for a software serial and hardware serial. Dashes are removed first,
        /// so "1234-5678-9012" becomes "123456789012". An empty serial falls back to the demo flag:
        /// demo gives ForoshgahiPishrafteh, otherwise LkIsDissconnected.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<Level_Accounting>> GetTypeAsync(string softwareSerial, string hardwareSerial, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<Level_Accounting> ret = new();
            try
            {
                hardwareSerial = hardwareSerial.Replace("-", "");
                if (string.IsNullOrEmpty(hardwareSerial))
                {
                    var repository = new LkDemoBusiness(ContextGuid);
                    var getIsDemo = await repository.GetIsDemoAsync(VersionAccounting,
                        PacketParser.Entities.Package.Accounting, true, token);
                    ret.AddReturnedValue(getIsDemo);
                    if (getIsDemo.value.IsDemo)
                    {
                        ret.value = Level_Accounting.ForoshgahiPishrafteh;
                    }
                    else
                    {
                        ret.value = Level_Accounting.LkIsDissconnected;
                    }

                    return ret;
                }

                var input = new LkActivationCodeModel();
                input.LkSerial = PacketParser.Utilities.ParseToLong(hardwareSerial, 0);
                input.SerialSoft = softwareSerial;
                input.UserName = DepAdmin.UserName;
                input.Password = DepAdmin.Password;

                // The stored activation code, cleaned, is passed with both serials to
                // GetApplicationTypeAsync, whose level becomes the result.
                var repo = await GetActivationCodeAsync(PacketParser.Entities.Package.Accounting);
                var res = await GetApplicationTypeAsync(softwareSerial, hardwareSerial ,repo.value.RemoveNoNumbers() ,token);
                ret.AddReturnedValue(res);
                ret.value = res.value;
                return ret;
            }
            catch (Exception e)
            {
                ret.AddReturnedValue(e);
                Log.Error(e, "");
                // On an exception the level is NotSet, and the exception is merged into the
                // result.
                ret.value = Level_Accounting.NotSet;
            }

            return ret;
        }

        /// <summary>
        /// Builds the package from stored lock information. Each non-empty activation code becomes
        /// an enabled PackageContainer holding that code; an empty code leaves that facility unset.
        /// If reading the lock fails, an empty package is returned.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> GetAccountingPackage(Level_Accounting defaultLevel, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<AccountingPackageClass> res = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>
            { value = new AccountingPackageClass() };

            try
            {
                var lkFacility = await GetLockInformationAsync(PacketParser.Entities.Package.Accounting, token);
                res.AddReturnedValue(lkFacility);
                // HasError also covers errors merged from the lock read just above, so a failed
                // read stops here with the empty package.
                if (res.HasError || lkFacility?.value == null)
                {
                    return res;
                }

                if (!string.IsNullOrEmpty(lkFacility.value.TolidActivationCode))
                {
                    res.value.Tolid = new PackageContainer(EnLK_SpecialFacilities.توليد, true,
                        lkFacility.value.TolidActivationCode);
                }

                if (!string.IsNullOrEmpty(lkFacility.value.BarcodeActivationCode))
                {
                    res.value.Barcode = new PackageContainer(EnLK_SpecialFacilities.بارکد, true,
                        lkFacility.value.BarcodeActivationCode);
                }

                if (!string.IsNullOrEmpty(lkFacility.value.TaxActivationCode))
                {
                    res.value.Tax = new PackageContainer(EnLK_SpecialFacilities.Tax, true, lkFacility.value.TaxActivationCode);
                }
                if (!string.IsNullOrEmpty(lkFacility.value.AghsatActivationCode))
                {
                    res.value.Installment = new PackageContainer(EnLK_SpecialFacilities.Aghsat, true,
                        lkFacility.value.AghsatActivationCode);
                }

                if (!string.IsNullOrEmpty(lkFacility.value.Cheque_KhazaneActivationCode))
                {
                    res.value.Cheque = new PackageContainer(EnLK_SpecialFacilities.Cheque, true, lkFacility.value.Cheque_KhazaneActivationCode);
                }

                if (!string.IsNullOrEmpty(lkFacility.value.CustomerClubActivationCode))
                {
                    res.value.CustomerClub = new PackageContainer(EnLK_SpecialFacilities.باشگاه_مشتريان, true,
                        lkFacility.value.CustomerClubActivationCode);
                }
                if (!string.IsNullOrEmpty(lkFacility.value.ProductDepot_PishraftehActivationCode))
                {
                    res.value.Depot = new PackageContainer(EnLK_SpecialFacilities.Depot, true,
                        lkFacility.value.ProductDepot_PishraftehActivationCode);
                }
                if (!string.IsNullOrEmpty(lkFacility.value.ServiceActivationCode))
                {
                    res.value.Service =
                        new PackageContainer(EnLK_SpecialFacilities.Service, true, lkFacility.value.ServiceActivationCode);
                }
                if (!string.IsNullOrEmpty(lkFacility.value.VoiceCallActivationCode))
                {
                    res.value.VoiceCall =
                        new PackageContainer(EnLK_SpecialFacilities.تلفن_گويا, true, lkFacility.value.VoiceCallActivationCode);
                }
                if (!string.IsNullOrEmpty(lkFacility.value.ProductSerialActivationCode))
                {
                    res.value.Serial = new PackageContainer(EnLK_SpecialFacilities.شماره_سريالي, true,
                        lkFacility.value.ProductSerialActivationCode);
                }
                if (!string.IsNullOrEmpty(lkFacility.value.MultiCurrencyActivationCode))
                {
                    res.value.MultiCurrency = new PackageContainer(EnLK_SpecialFacilities.چند_نرخی_ارزی, true,
                        lkFacility.value.MultiCurrencyActivationCode);
                }

                if (!string.IsNullOrEmpty(lkFacility.value.SpecialActivationCode))
                {
                    res.value.AdvanceFinance = new PackageContainer(EnLK_SpecialFacilities.AdvancedFinance, true,
                        lkFacility.value.SpecialActivationCode);
                }
                if (!string.IsNullOrEmpty(lkFacility.value.ScaleActivationCode))
                {
                    res.value.Scale = new PackageContainer(EnLK_SpecialFacilities.باسکول, true,
                        lkFacility.value.ScaleActivationCode);
                }

                if (!string.IsNullOrEmpty(lkFacility.value.CallerIdActivationCode))
                {
                    res.value.CallerId = new PackageContainer(EnLK_SpecialFacilities.شماره_گیر, true,
                        lkFacility.value.CallerIdActivationCode);
                }

                // Serials come from the stored lock information, replacing anything the caller had
                // set on its own package.
                res.value.SoftwareSerial = lkFacility.value.SoftwareSerialAccounting;
                res.value.LkSerial = lkFacility.value.LkSerial;

                // When lock info is available without error, it decides the level and defaultLevel
                // is ignored. Special facilities are copied only when its serial is above zero.
                var lkInfo = await GetLkInfoAsync(token);
                if (lkInfo.value != null && !lkInfo.HasError)
                {
                    if ((lkInfo.value?.LKSerial ?? 0) > 0)
                    {
                        res.value.SpecialFacilities = lkInfo.value.SpecialFacilities;
                    }
                    // A TypeAccounting value not listed here leaves the level as
                    // AccountingPackageClass initialises it, not defaultLevel.
                    switch (lkInfo?.value.TypeAccounting)
                    {
                        case ENCode.ForoshgahiSade:
                            res.value.Level = Level_Accounting.ForoshgahiSade;
                            break;
                        case ENCode.ForoshgahiMotavaset:
                            res.value.Level = Level_Accounting.ForoshgahiMotavaset;
                            break;
                        case ENCode.ForoshgahiPishrafteh:
                            res.value.Level = Level_Accounting.ForoshgahiPishrafteh;
                            break;
                        case ENCode.Jame:
                            res.value.Level = Level_Accounting.Jame;
                            break;
                    }

                    return res;
                }

                // defaultLevel is used only when lock info is missing or reports an error.
                res.value.Level = defaultLevel;
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here, not merged, so the caller gets a partly filled
                // package with no error recorded.
                Log.Error(ex, "");

            }

            return res;
        }

        #endregion methods
    }
}
