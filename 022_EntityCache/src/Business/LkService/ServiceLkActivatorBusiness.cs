/*
 * Checks whether the accounting package's service activation is valid, and otherwise runs a
 * reactivation flow. The lock operations it calls (demo checks, serial and activation-code reads
 * and writes, lock info) come from LkActivatorBaseBusiness. Every step's result is merged into one
 * ReturnedSaveFuncInfoWithValue through AddReturnedValue, so errors collect in one place. Two
 * paths exist: a client-connect path that compares a computed service code with the one the
 * connected client reports, and a local path that compares it with the stored activation code and
 * may show an activation form.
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
using Serilog;

namespace EntityCache.Business.LkService
{
    /// <summary>
    ///     متد های کاربردی فعال سازی نرم افزار
    /// </summary>
    public class ServiceLkActivatorBusiness : LkActivatorBaseBusiness
    {
        /// <summary>
        /// Passes the context guid, source and client manager straight to the base class, which the
        /// method below uses as ContextGuid and ClientManagerInstance.
        /// </summary>
        public ServiceLkActivatorBusiness(string contextGuid,ENSource source, ILkClientManager instance) : base(contextGuid, source, instance)
        {
        }

        /// <summary>
        /// Success is reported in value.ServiceResult; the serial fields are filled on most paths,
        /// and errors are added to the returned object rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, CancellationToken token = new CancellationToken())
        {
            var retValue = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                // The value is created first so every later return carries a non-null
                // AccountingPackageClass.
                retValue.value = new AccountingPackageClass();
                var demoInfo = await CheckDemoAsync(Package.Accounting, token);
                retValue.AddReturnedValue(demoInfo, memberName: nameof(CheckActivationAsync));

                var lockInfo = await GetLockInformationAsync(Package.Accounting, token);
                retValue.AddReturnedValue(lockInfo, memberName: nameof(CheckActivationAsync));

                // The connect path runs only when TinyErrorCode is neither null, empty nor "0" and
                // the lock is not a demo. For example, "0" or an empty code, or IsDemo true, goes
                // to the local path.
                if (demoInfo.value.TinyErrorCode != "0" && !string.IsNullOrEmpty(demoInfo.value.TinyErrorCode) && !lockInfo.value.IsDemo)
                {
                    var clientConnect=new LkPreClientConnectBusiness(ContextGuid);
                    // On a failed connect the code skips straight to copying the client's serials
                    // with ServiceResult false.
                    if (await clientConnect.ConnectAsync(ClientManagerInstance, owner, Package.Accounting))
                    {
                        retValue.value.SoftwareSerial = clientConnect.Client.SoftSerial;
                        retValue.value.LkSerial = clientConnect.Client.LkSerial;
                        var serviceActiveCode = await
                            GetServiceActivationCodeAsync(clientConnect.Client.SoftSerial,
                                clientConnect.Client.LkSerial.ToString(), AccountingPackage.General, 0, 0,
                                DateTime.Now, token);
                        // The service code is computed from the client's soft serial and lock
                        // serial with fixed zero arguments and the current time; only an exact
                        // match counts as success.
                        if (serviceActiveCode.value == clientConnect.Client.ServiceActiveCode)
                        {
                            retValue.value.ServiceResult = true;
                            return retValue;
                        }
                    }

                    retValue.value.LkSerial = clientConnect.Client.LkSerial;
                    retValue.value.SoftwareSerial = clientConnect.Client.SoftSerial;
                    retValue.value.ServiceResult = false;
                    return retValue;
                }
                else
                {


                    // Local path: serials come from the lock itself instead of a connected client.
                    var accounting = await GetSoftwareSerialAccountingAsync(token);
                    retValue.AddReturnedValue(accounting, memberName: nameof(CheckActivationAsync));
                    var softSerial = Text.RemoveNoNumbers(accounting.value, "").Trim();
                    var lkSerial = await GetLkSerialAsync(token);
                    // The null-conditional operators leave serial null rather than throwing when
                    // lkSerial is null.
                    var serial = Text.RemoveNoNumbers(lkSerial?.value.ToString(), "")?.Trim();
                    retValue.value.LkSerial = PacketParser.Utilities.ParseToLong(serial);
                    // Here the raw accounting serial and its digit-filtered form are the inputs to
                    // the expected code; activeCode keeps that value for the later comparison
                    // after the form.
                    var serviceActiveCode = await GetServiceActivationCodeAsync(accounting.value, softSerial,
                        AccountingPackage.General, 0, 0, DateTime.Now, token);
                    var activeCode = serviceActiveCode;
                    var result = await GetActivationCodeAsync(Package.Accounting, token);
                    retValue.AddReturnedValue(result, memberName: nameof(CheckActivationAsync));
                    if (result.value == activeCode.value)
                    {
                        retValue.value.ServiceResult = true;
                        return retValue;
                    }

                    // On mismatch the stored activation code is cleared before the demo check and
                    // re-read below.
                    var setActivation=await SetActivationCodeAsync("", Package.Accounting, token);
                    retValue.AddReturnedValue(setActivation, memberName: nameof(CheckActivationAsync));
                    var demoLkInfo = await CheckDemoAsync(Package.Accounting, token);
                    retValue.AddReturnedValue(demoLkInfo, memberName: nameof(CheckActivationAsync));
                    if (demoLkInfo.value.IsDemo)
                    {
                        var r=await SetSerialNumberAsync(1234567890, Package.Accounting, token);
                        retValue.AddReturnedValue(r, memberName: nameof(CheckActivationAsync));
                    }
                    // The software serial is also cleared; its result is not added to retValue.
                    var d=await SetSoftwareSerialAccounting("", token);
                    var readActivationCodeAsync=await GetActivationCodeAsync(Package.Accounting, token);
                    retValue.AddReturnedValue(readActivationCodeAsync, memberName: nameof(CheckActivationAsync));
                    // A null or empty code read back ends the check with ServiceResult false,
                    // before lock info or the form are consulted.
                    if (string.IsNullOrEmpty(readActivationCodeAsync.value))
                    {
                        retValue.value.ServiceResult = false;
                        return retValue;
                    }

                    var lockExInfo = await GetLockInformationAsync(Package.Accounting, token);
                    retValue.AddReturnedValue(lockExInfo, memberName: nameof(CheckActivationAsync));

                    var infoAsync=await GetLkInfoAsync(token);
                    retValue.AddReturnedValue(infoAsync, memberName: nameof(CheckActivationAsync));
                    // Without the special-service sub-package the code is cleared and a Persian
                    // error is added, leaving ServiceResult false.
                    if (!infoAsync.value.HasSpecialService)
                    {
                        var av=await SetActivationCodeAsync("", Package.Accounting, token);
                        retValue.AddReturnedValue(av, memberName: nameof(CheckActivationAsync));
                        retValue.AddError("زیر بسته ی سرویس و خدمات بر روی قفل سخت افزاری شما فعال نمی باشد", nameof(CheckActivationAsync));
                        return retValue;
                    }
                    // The form receives retValue.value, so the serials filled in above are visible
                    // to it.
                    if (ClientManagerInstance.ShowActivationForm(retValue.value, Package.Accounting))
                    {
                        var act = await GetActivationCodeAsync(Package.Accounting, token);
                        retValue.AddReturnedValue(act, memberName: nameof(CheckActivationAsync));
                        var isOk=await CheckDaysAsync(Package.Accounting, token);
                        retValue.AddReturnedValue(isOk, memberName: nameof(CheckActivationAsync));

                        // Success needs both the re-read code equal to the expected one and
                        // CheckDaysAsync returning true; otherwise the code is cleared and control
                        // falls through to the final return.
                        if (act.value == activeCode.value&& isOk.value)
                        {
                            retValue.value.ServiceResult = true;

                            return retValue;
                        }
                        var av=await SetActivationCodeAsync("", Package.Accounting, token);
                        retValue.AddReturnedValue(av, memberName: nameof(CheckActivationAsync));

                        // The two serial strings are concatenated, e.g. "12" and "34" give "1234".
                        FireOnProcessCrm(serial+softSerial);
                        retValue.value.ServiceResult = false;
                    }
                    else
                    {
                        var av=await SetActivationCodeAsync("", Package.Accounting, token);
                        retValue.AddReturnedValue(av, memberName: nameof(CheckActivationAsync));
                        FireOnProcessCrm(serial + softSerial);
                        retValue.value.ServiceResult = false;
                        return retValue;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged and recorded in retValue, so callers get a result
                // instead of an exception.
                Log.Error(e, "");
                retValue.AddReturnedValue(e, memberName: nameof(CheckActivationAsync));
            }

            return retValue;
        }
    }
}
