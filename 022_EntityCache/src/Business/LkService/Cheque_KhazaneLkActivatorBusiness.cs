/*
 * Decides whether the Cheque_Khazane package is activated and returns an AccountingPackageClass
 * holding the lock serial, software serial and a Cheque_KhazaneResult flag. The inherited
 * base-class helpers read and write the stored activation code, demo state and lock data. Each
 * helper's result is merged into the returned object through AddReturnedValue. A stored code that
 * matches the computed one ends the check early; otherwise the stored code is cleared and the user
 * is offered the activation form.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.LkService.Interfaces;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.LkService;

namespace EntityCache.Business.LkService
{
    public class Cheque_KhazaneLkActivatorBusiness : LkActivatorBaseBusiness
    {
        public Cheque_KhazaneLkActivatorBusiness(string contextGuid, ENSource source, ILkClientManager instance) 
            : base(contextGuid, source, instance)
        {
        }

        /// <summary>
        /// Runs the whole check in order, and every path sets the result flag explicitly except the
        /// catch block. Intermediate results are accumulated on res, so the caller sees their
        /// messages even when the flag is true.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                res.value = new AccountingPackageClass();
                var checkDemo = await CheckDemoAsync(Package.Cheque_Khazane, token);                res.AddReturnedValue(checkDemo, memberName: nameof(CheckActivationAsync));
                var lkInfo = await GetLockInformationAsync(Package.Cheque_Khazane, token);          res.AddReturnedValue(lkInfo, memberName: nameof(CheckActivationAsync));
                // This branch is taken only when the demo check returns a TinyErrorCode that is
                // neither "0" nor empty and the lock does not report demo mode. Here activation is
                // judged from the connected client's values instead of local storage.
                if (checkDemo.value.TinyErrorCode != "0" && !String.IsNullOrEmpty(checkDemo.value.TinyErrorCode) && !lkInfo.value.IsDemo)
                {
                    var preWrapper = new LkPreClientConnectBusiness(ContextGuid);
                    if (await preWrapper.ConnectAsync(ClientManagerInstance, owner, Package.Cheque_Khazane))
                    {
                        res.value.SoftwareSerial = preWrapper.Client.SoftSerial;
                        res.value.LkSerial = preWrapper.Client.LkSerial;
                        // Computes the expected code from the client's software and lock serials,
                        // with AccountingPackage.General, two zeros and the current time. It
                        // succeeds only if that code equals the client's stored
                        // Cheque_KhazaneActiveCode.
                        if ((await GetCheque_KhazaneActivationCodeAsync(preWrapper.Client.SoftSerial, preWrapper.Client.LkSerial.ToString(),AccountingPackage.General,0,0,DateTime.Now,token)).value == preWrapper.Client.Cheque_KhazaneActiveCode)
                        {
                            res.value.Cheque_KhazaneResult = true;
                            return res;
                        }
                    }
                    // This point is reached when the connection fails or the codes differ; the
                    // serials are still copied so the caller can display them.
                    res.value.LkSerial = preWrapper.Client.LkSerial;
                    res.value.SoftwareSerial = preWrapper.Client.SoftSerial;
                    res.value.Cheque_KhazaneResult = false;
                    return res;
                }

                var softSerial = await GetSoftwareSerialAccountingAsync(token);                                     res.AddReturnedValue(softSerial, memberName: nameof(CheckActivationAsync));
                string realSerial = Text.RemoveNoNumbers(softSerial.value, "").Trim();
                var lkSerialResult = await GetLkSerialAsync(token);
                // A null lkSerialResult yields a null string. ParseToLong then receives 0 as its
                // fallback value.
                string lkSerial = lkSerialResult == null ? null : Text.RemoveNoNumbers(lkSerialResult.value.ToString(), "")?.Trim();
                res.value.LkSerial = PacketParser.Utilities.ParseToLong(lkSerial, 0);
                // Recomputes the expected code locally, passing the raw software serial and the
                // normalized realSerial. This value is reused later, in the comparison after the
                // activation form closes.
                var oldActiveCode = await GetCheque_KhazaneActivationCodeAsync(softSerial.value, realSerial,AccountingPackage.General,0,0,DateTime.Now,token);
                var currentActiveCode = await GetActivationCodeAsync(Package.Cheque_Khazane, token);                res.AddReturnedValue(currentActiveCode, memberName: nameof(CheckActivationAsync));
                // A stored code equal to the computed one means the package is already active, so
                // nothing in storage is touched.
                if (currentActiveCode.value == oldActiveCode.value)
                {
                    res.value.Cheque_KhazaneResult = true;
                    return res;
                }

                // Clears the stored code before demo status is checked again. Any code read
                // afterwards must therefore have been written after this point.
                res.AddReturnedValue(await SetActivationCodeAsync("", Package.Cheque_Khazane, token), memberName: nameof(CheckActivationAsync));
                var demoInfo = await CheckDemoAsync(Package.Cheque_Khazane, token);                 res.AddReturnedValue(demoInfo, memberName: nameof(CheckActivationAsync));
                if (demoInfo.value.IsDemo)
                {
                    // In demo mode a fixed serial number is written for the package before the
                    // software serial is reset.
                    res.AddReturnedValue(await SetSerialNumberAsync(1234567890, Package.Cheque_Khazane, token), memberName: nameof(CheckActivationAsync));
                }
                await SetSoftwareSerialAccounting("", token);

                currentActiveCode = await GetActivationCodeAsync(Package.Cheque_Khazane, token);    res.AddReturnedValue(currentActiveCode, memberName: nameof(CheckActivationAsync));
                // An empty code at this point ends the check with a false result, before lock
                // storage is read.
                if (String.IsNullOrEmpty(currentActiveCode.value))
                {
                    res.value.Cheque_KhazaneResult = false;
                    return res;
                }

                var lkInformation = await GetLockInformationAsync(Package.Cheque_Khazane, token);      res.AddReturnedValue(lkInformation, memberName: nameof(CheckActivationAsync));
                var lkStorageInfo = await GetLkInfoAsync(token);                                       res.AddReturnedValue(lkStorageInfo, memberName: nameof(CheckActivationAsync));

                // Without the HasSpecialCheque flag the code is cleared again and an error message
                // is added, leaving Cheque_KhazaneResult at its default.
                if (!lkStorageInfo.value.HasSpecialCheque)
                {
                    res.AddReturnedValue(await SetActivationCodeAsync("", Package.Cheque_Khazane, token), memberName: nameof(CheckActivationAsync));
                    res.AddError("زیر بسته ی چک _ خزانه بر روی قفل سخت افزاری شما فعال نمی باشد",nameof(CheckActivationAsync));
                    return res;
                }


                if (ClientManagerInstance.ShowActivationForm(res.value,Package.Cheque_Khazane))
                {
                    currentActiveCode = await GetActivationCodeAsync(Package.Cheque_Khazane, token);
                    res.AddReturnedValue(currentActiveCode, memberName: nameof(CheckActivationAsync));
                    var hasExecutableDaysPassed = await CheckDaysAsync(Package.Cheque_Khazane, token);  res.AddReturnedValue(hasExecutableDaysPassed, memberName: nameof(CheckActivationAsync));
                    // Both conditions must hold after the form closes: the code entered must equal
                    // oldActiveCode, and CheckDaysAsync must return true.
                    if (oldActiveCode.value == currentActiveCode.value && hasExecutableDaysPassed.value)
                    {
                        res.value.Cheque_KhazaneResult = true;
                        return res;
                    }

                    res.AddReturnedValue(await SetActivationCodeAsync("", Package.Cheque_Khazane,token), memberName: nameof(CheckActivationAsync));
                    // Sends lock serial and real serial concatenated as strings; "123" and "456"
                    // become "123456".
                    FireOnProcessCrm(lkSerial + realSerial);
                    res.value.Cheque_KhazaneResult = false;
                    return res;
                }

                res.AddReturnedValue(await SetActivationCodeAsync("", Package.Cheque_Khazane,token), memberName: nameof(CheckActivationAsync));
                FireOnProcessCrm(lkSerial + realSerial);
                res.value.Cheque_KhazaneResult = false;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and recorded on res, and the value keeps whatever fields
                // were filled before the failure.
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex, "", nameof(CheckActivationAsync));
            }
            return res;
        }
    }
}
