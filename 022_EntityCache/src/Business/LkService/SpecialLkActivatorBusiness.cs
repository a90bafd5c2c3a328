/*
 * Decides whether the special package is activated, reporting the outcome in SpecialResult along
 * with the lock and software serials. When the demo check reports a nonzero error code outside
 * demo mode, the answer comes only from a connected client. In that case a special code computed
 * from the client's serials is compared with the code the client holds. Otherwise the stored
 * activation code is compared with one computed from the local accounting software serial and lock
 * serial. On a mismatch the stored code is cleared and the user may enter a new one through the
 * activation form; failures raise the CRM event with both serials joined.
 */
namespace EntityCache.Business.LkService
{
    using EntityCache.Business.LkService.Interfaces;
    using PacketParser;
    using PacketParser.Assistance;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.LkService;
    using Serilog;
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Special-package activator built on the same LkActivatorBaseBusiness helpers as the scale
    /// activator.
    /// </summary>
    public class SpecialLkActivatorBusiness : LkActivatorBaseBusiness
    {
        public SpecialLkActivatorBusiness(string contextGuid, ENSource source,
            ILkClientManager instance) : base(contextGuid, source, instance)
        {
        }

        /// <summary>
        /// تابع بررسی فعال سازی قفل سخت افزاری
        /// </summary>
        /// <param name="owner">مرجع رابط گرافیکی برنامه جاری</param>
        /// <param name="token">توکن مربوط به کنسل کردن عملیات</param>
        /// <returns>نتیجه عملیات</returns>
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                ret.value = new AccountingPackageClass();
                var checkDemoResult = await CheckDemoAsync(Package.Special, token);
                ret.AddReturnedValue(checkDemoResult);
                var lockInformation = await GetLockInformationAsync(Package.Special, token);
                ret.AddReturnedValue(lockInformation);

                // The client route runs only for a TinyErrorCode other than null, empty or "0"
                // with the lock not in demo mode, and it returns on every path, so the local
                // checks below are skipped.
                if (checkDemoResult.value.TinyErrorCode != "0" && !string.IsNullOrEmpty(checkDemoResult.value.TinyErrorCode) && !lockInformation.value.IsDemo)
                {
                    var preClient = new LkPreClientConnectBusiness(ContextGuid);
                    if (await preClient.ConnectAsync(ClientManagerInstance, owner, Package.Special))
                    {
                        ret.value.SoftwareSerial = preClient.Client.SoftSerial;
                        ret.value.LkSerial = preClient.Client.LkSerial;
                        // Every special code in this method is computed with
                        // AccountingPackage.General, two zero arguments and the current time, so
                        // the computed codes differ only in the serials passed.
                        var specialActivationCodeResult = await GetActivationSpecialCodeAsync(preClient.Client.SoftSerial, preClient.Client.LkSerial.ToString(), AccountingPackage.General, 0,
                            0, DateTime.Now, token);
                        
                        if (specialActivationCodeResult.value == preClient.Client.SpecialActiveCode)
                        {
                            ret.value.SpecialResult = true;
                            return ret;
                        }

                    }

                    // If the connection fails or the codes differ, the client's serials are still
                    // reported but SpecialResult is false.
                    ret.value.LkSerial = preClient.Client.LkSerial;
                    ret.value.SoftwareSerial = preClient.Client.SoftSerial;
                    ret.value.SpecialResult = false;
                    return ret;
                }

                // The local route uses the accounting software serial, not a scale serial; both it
                // and the lock serial pass through RemoveNoNumbers and Trim before the code is
                // computed.
                var softSerialResult = await GetSoftwareSerialAccountingAsync(token);
                ret.AddReturnedValue(softSerialResult);
                var softwareSerialAccounting = Text.RemoveNoNumbers(softSerialResult.value).Trim();

                var lkSerialFileResult = await GetLkSerialAsync(token);
                var lkSerialSpecial = Text.RemoveNoNumbers(lkSerialFileResult.value.ToString(), "").Trim();

                var specialActivationCode = await GetActivationSpecialCodeAsync(softwareSerialAccounting, lkSerialSpecial, AccountingPackage.General, 0,
                    0, DateTime.Now, token);
                
                var activationCode = await GetActivationCodeAsync(Package.Special, token);
                ret.AddReturnedValue(activationCode);

                if (specialActivationCode.value == activationCode.value)
                {
                    ret.value.SpecialResult = true;
                    // On a match, LkSerial is parsed from the stored activation code and
                    // SoftwareSerial keeps the raw, uncleaned serial.
                    ret.value.LkSerial = PacketParser.Utilities.ParseToLong(activationCode.value, 0);
                    ret.value.SoftwareSerial = softSerialResult.value;
                    return ret;
                }

                // On a mismatch the stored code is cleared first; in demo mode the fixed serial
                // number shown is also stored for the package.
                ret.AddReturnedValue(await SetActivationCodeAsync("", Package.Special, token));
                if (checkDemoResult.value.IsDemo)
                    ret.AddReturnedValue(await SetSerialNumberAsync(1234567890, Package.Special, token));

                ret.value.SoftwareSerial = "";
                var specialAct = await GetActivationCodeAsync(Package.Special, token);
                ret.AddReturnedValue(specialAct);
                // An empty stored code ends the check as not activated, without showing the
                // activation form.
                if (specialAct.value == "")
                {
                    ret.value.SpecialResult = false;
                    return ret;
                }
                var v = Text.RemoveNoNumbers((await GetLkSerialAsync(token)).value.ToString(), "").Trim();
                var activationSpecialCode = await GetActivationSpecialCodeAsync(softwareSerialAccounting, v, AccountingPackage.General, 0,
                    0, DateTime.Now, token);

                if (specialActivationCode.value == specialAct.value)
                {
                    ret.value.SpecialResult = true;
                    return ret;
                }

                // After the form is confirmed, the day check and stored code are read again and
                // must both pass. Otherwise, whether the form was confirmed or not, the stored
                // code is cleared again and the CRM event receives the lock serial then the
                // software serial (for example "123" and "456" give "123456"). SpecialResult is
                // then false.
                if (ClientManagerInstance.ShowActivationForm(ret.value, Package.Special))
                {
                    var checkDay = await CheckDaysAsync(Package.Special, token);
                    ret.AddReturnedValue(checkDay);
                    specialAct = await GetActivationCodeAsync(Package.Special, token);
                    ret.AddReturnedValue(specialAct);
                    if (specialAct.value == activationSpecialCode.value && checkDay.value)
                    {
                        ret.value.SpecialResult = true;
                        return ret;
                    }

                    ret.AddReturnedValue(await SetActivationCodeAsync("", Package.Special, token));
                    FireOnProcessCrm(lkSerialSpecial + softwareSerialAccounting);
                    ret.value.SpecialResult = false;
                    return ret;
                }

                ret.AddReturnedValue(await SetActivationCodeAsync("", Package.Special, token));
                FireOnProcessCrm(lkSerialSpecial + softwareSerialAccounting);
                ret.value.SpecialResult = false;
                return ret;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and merged into the result, and ret is returned with
                // whatever fields were set before the failure.
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

    }
}
