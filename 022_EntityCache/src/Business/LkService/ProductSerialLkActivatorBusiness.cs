/*
 * Decides whether the product-serial package is activated and returns the outcome as an
 * AccountingPackageClass wrapped in a result object that collects the outcome of every helper
 * call. One path runs when the demo check reports a non-zero error code and the lock is not in
 * demo mode. That path connects a client and compares an activation code derived from the client's
 * serials with the code the client holds. The other path derives a code from the locally stored
 * accounting serial and compares it with the stored code. When they differ, it clears the stored
 * code and may show an activation form, then re-checks the code and the remaining days.
 */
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
namespace EntityCache.Business.LkService
{
    /// <summary>
    /// Specializes the base activator for the ProductSerial package; every base call below passes
    /// Package.ProductSerial.
    /// </summary>
    public class ProductSerialLkActivatorBusiness : LkActivatorBaseBusiness
    {
        public ProductSerialLkActivatorBusiness(string contextGuid, ENSource source, ILkClientManager instance) : base(contextGuid, source, instance)
        {
        }
        /// <summary>
        /// Returns true in ProductSerialResult only on a matching activation code; all other exits
        /// leave it false or add errors to info.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, CancellationToken token = default)
        {
            var info = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                // Created before any await so every branch, and the catch block, can fill fields
                // on the same object.
                info.value = new AccountingPackageClass();
                var demoInfo = await base.CheckDemoAsync(Package.ProductSerial, token);
                info.AddReturnedValue(demoInfo, memberName: nameof(CheckActivationAsync));
                var lkSerialInfo = await base.GetLockInformationAsync(Package.ProductSerial,token);
                info.AddReturnedValue(lkSerialInfo);
                // Both null/empty and "0" count as no error, so only a real error code on a
                // non-demo lock goes to the client connection path.
                if (demoInfo.value.TinyErrorCode != "0" && !string.IsNullOrEmpty(demoInfo.value.TinyErrorCode) && !lkSerialInfo.value.IsDemo)
                {
                    var clientConnect = new LkPreClientConnectBusiness(base.ContextGuid);
                    var result = await clientConnect.ConnectAsync(ClientManagerInstance, owner, Package.ProductSerial);
                    if (result)
                    {
                        info.value.SoftwareSerial = clientConnect.Client.SoftSerial;
                        info.value.LkSerial = clientConnect.Client.LkSerial;
                        // The expected code is derived from the connected client's software and
                        // lock serials and checked against the code the client already holds.
                        var activationCode = await GetProductSerialActivationCodeAsync(clientConnect.Client.SoftSerial, clientConnect.Client.LkSerial.ToString(), AccountingPackage.General, 0, 0, DateTime.Now, token);
                        if (activationCode.value == clientConnect.Client.ProductSerialActiveCode)
                        {
                            info.value.ProductSerialResult = true;
                            return info;
                        }
                    }
                    // Reached when the connection fails or the codes differ; the serials are still
                    // copied so callers can show them.
                    info.value.LkSerial = clientConnect.Client.LkSerial;
                    info.value.SoftwareSerial = clientConnect.Client.SoftSerial;
                    info.value.ProductSerialResult = false;
                }
                else
                {
                    var accountingSerial = await GetSoftwareSerialAccountingAsync(token);
                    info.AddReturnedValue(accountingSerial, memberName: nameof(CheckActivationAsync));
                    // Keeps digits only, so a serial such as "AB-12 34" becomes "1234".
                    var txtAccountingSerial = Text.RemoveNoNumbers(accountingSerial.value, "").Trim();
                    var lkSerial = (await GetLkSerialAsync(token))?.value.ToString();
                    // A null lock-serial result stays null here instead of being stripped.
                    var txtLkSerial = lkSerial == null ? null : Text.RemoveNoNumbers(lkSerial, "")?.Trim();
                    info.value.LkSerial = PacketParser.Utilities.ParseToLong(txtLkSerial);
                    // The raw accounting serial and its digits-only form are both passed in,
                    // unlike the connected path, which passes the two serials.
                    var activationCode = await GetProductSerialActivationCodeAsync(accountingSerial.value, txtAccountingSerial, AccountingPackage.General, 0, 0, DateTime.Now, token);
                    var curActivationCode = await GetActivationCodeAsync(Package.ProductSerial, token);
                    info.AddReturnedValue(curActivationCode, memberName: nameof(CheckActivationAsync));
                    if (activationCode.value == curActivationCode.value)
                    {
                        info.value.ProductSerialResult = true;
                        return info;
                    }
                    // The stored code is cleared before the demo state is checked again, so a
                    // mismatched code does not stay stored.
                    info.AddReturnedValue(await SetActivationCodeAsync("", Package.ProductSerial, token), memberName: nameof(CheckActivationAsync));
                    var demo = await CheckDemoAsync(Package.ProductSerial, token);
                    info.AddReturnedValue(demo, memberName: nameof(CheckActivationAsync));
                    if (demo.value.IsDemo)
                    {
                        // In demo mode a fixed serial number is written for the package.
                        info.AddReturnedValue(await SetSerialNumberAsync(1234567890, Package.ProductSerial, token), memberName: nameof(CheckActivationAsync));
                    }
                    await SetSoftwareSerialAccounting("", token);
                    curActivationCode = await GetActivationCodeAsync(Package.ProductSerial, token);
                    info.AddReturnedValue(curActivationCode, memberName: nameof(CheckActivationAsync));
                    // An empty re-read code ends the check as not activated, before the lock
                    // features are read or any form is shown.
                    if (string.IsNullOrEmpty(curActivationCode.value))
                    {
                        info.value.ProductSerialResult = false;
                        return info;
                    }
                    var lockInfo = await GetLockInformationAsync(Package.ProductSerial, token);
                    info.AddReturnedValue(lockInfo);
                    var deptInfo = await GetLkInfoAsync(token);
                    info.AddReturnedValue(deptInfo, memberName: nameof(CheckActivationAsync));
                    // The lock's info must allow special product serials; otherwise the code is
                    // cleared again and an error is returned.
                    if (!deptInfo.value.HasSpecialProductSerial)
                    {
                        info.AddReturnedValue( await SetActivationCodeAsync("", Package.ProductSerial, token), memberName: nameof(CheckActivationAsync));
                        info.AddError("زیر بسته ی کالای سریال دار بر روی قفل سخت افزاری شما فعال نمی باشد");
                        return info;
                    }
                    // The form receives info.value, and its boolean result decides which branch
                    // follows.
                    var show = ClientManagerInstance.ShowActivationForm(info.value, Package.ProductSerial);
                    if (show)
                    {
                        var activeCode = await GetActivationCodeAsync(Package.ProductSerial, token);
                        info.AddReturnedValue(activeCode, memberName: nameof(CheckActivationAsync));
                        var days = await CheckDaysAsync(Package.ProductSerial, token);
                        info.AddReturnedValue(days, memberName: nameof(CheckActivationAsync));
                        // Both conditions must hold: the code read after the form must equal the
                        // derived code, and the days check must pass.
                        if (activeCode.value == activationCode.value && days.value)
                        {
                            info.value.ProductSerialResult = true;
                            return info;
                        }
                        info.AddReturnedValue(await SetActivationCodeAsync("", Package.ProductSerial, token), memberName: nameof(CheckActivationAsync));
                        // C# concatenation treats a null txtLkSerial as empty, so the event gets
                        // at least the accounting digits.
                        FireOnProcessCrm(txtLkSerial+txtAccountingSerial);
                        info.value.ProductSerialResult = false;
                    }
                    else
                    {
                        info.AddReturnedValue(await SetActivationCodeAsync("", Package.ProductSerial, token), memberName: nameof(CheckActivationAsync));
                        FireOnProcessCrm(txtLkSerial + txtAccountingSerial);
                        info.value.ProductSerialResult = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and added to info, and the partly filled result is still
                // returned below.
                Log.Error(ex, "");
                info.AddReturnedValue(ex);
            }
            return info;
        }
    }
}
