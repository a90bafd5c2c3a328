/*
 * Decides whether the Tolid package may run and returns an AccountingPackageClass whose
 * TolidResult holds the answer, with every sub-call result merged into the wrapper. It first reads
 * the demo state and the lock information. If the demo error code is set and is not "0", and the
 * lock is not in demo, it connects a pre-client and compares a generated code with the client's
 * stored code. Otherwise it compares a code generated from the software serial with the stored
 * activation code. On a mismatch it clears state, re-checks demo and days, requires the Tolid flag
 * in the lock config and finally offers the activation form.
 */
using System;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.LkService;
using EntityCache.Business.LkService.Interfaces;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Department;
using System.Threading;

namespace EntityCache.Business.LkService
{
    /// <summary>
    /// Adds Tolid activation logic on top of LkActivatorBaseBusiness, whose helpers read and write
    /// demo state, lock data, serials and activation codes.
    /// </summary>
    public class TolidLkActivatorBusiness : LkActivatorBaseBusiness
    {
        /// <summary>
        /// All three arguments go unchanged to the base; ContextGuid and ClientManagerInstance used
        /// below come from there.
        /// </summary>
        public TolidLkActivatorBusiness(
            string contextGuid,
            ENSource source,
            ILkClientManager instance
            ) : base(
                contextGuid: contextGuid,
                source: source,
                instance: instance)
        {

        }

        /// <summary>
        /// owner is used only on the pre-client branch, and token is passed to the base helpers but
        /// not to ConnectAsync or ShowActivationForm.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner , CancellationToken token = default)
        {
            ReturnedSaveFuncInfoWithValue<AccountingPackageClass> result = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                // Creating the value before any await lets every branch below set TolidResult
                // without a null check.
                result.value = new AccountingPackageClass();

                // 1402/05/23 * We need to check demo first
                var demoInfo = await CheckDemoAsync(Package.Tolid, token);
                // Merging each sub-result keeps its errors in the returned wrapper instead of
                // losing them.
                result.AddReturnedValue(demoInfo, memberName: nameof(CheckActivationAsync));
                var im = await GetLockInformationAsync(Package.Tolid, token);
                result.AddReturnedValue(im, memberName: nameof(CheckActivationAsync));
                // Only IsDemo is read from this lock information value.
                var ma = im.value;
                 

                // Example: TinyErrorCode "5" with IsDemo false takes the pre-client path, while
                // "0", an empty string, or IsDemo true takes the else path.
                if (demoInfo.value.TinyErrorCode != "0" && !string.IsNullOrEmpty(demoInfo.value.TinyErrorCode) && !ma.IsDemo)
                {
                    LkPreClientConnectBusiness preClient = new LkPreClientConnectBusiness(ContextGuid);
                    bool connectResult = await preClient.ConnectAsync(ClientManagerInstance, owner, Package.Tolid);
                    // This code is only merged into the result; its value is never compared.
                    var activationCode = await GetClientSetAsync(Package.Tolid, token);

                    // The expected code is built from the pre-client's software and lock serials
                    // with the General package, two zero arguments and the current time.
                    var tempActiveCode = await GetTolidActivationCodeAsync(preClient?.Client?.SoftSerial.ToString(), preClient?.Client?.LkSerial.ToString(), AccountingPackage.General, 0 , 0, DateTime.Now, token); 
                    result.AddReturnedValue(activationCode, memberName: nameof(CheckActivationAsync));

                    // A failed connect gives false even when the codes match; the serials are
                    // copied in both cases so the caller can show them.
                    if (connectResult && tempActiveCode.value == preClient.Client.TolidActiveCode)
                    {
                        result.value.TolidResult = true;
                        result.value.SoftwareSerial = preClient.Client.SoftSerial;
                        result.value.LkSerial = preClient.Client.LkSerial;
                    }
                    else
                    {
                        result.value.TolidResult = false;
                        result.value.SoftwareSerial = preClient.Client.SoftSerial;
                        result.value.LkSerial = preClient.Client.LkSerial;
                    }
                }
                else
                {
                    var spsData = await GetSoftwareSerialAccountingAsync(token);
                    result.AddReturnedValue(spsData, memberName: nameof(CheckActivationAsync));
                    // sps keeps only the digits of the stored software serial.
                    string sps = PacketParser.Text.RemoveNoNumbers(spsData.value);
                    var lkSerialResult = await GetLkSerialAsync(token);
                    // Appending "" turns a null value into an empty string before the digits are
                    // stripped.
                    var lkSerial = lkSerialResult.value + "";
                    string lSerial = PacketParser.Text.RemoveNoNumbers(lkSerial)?.Trim();

                    var activationGenValue = await GetTolidActivationCodeAsync(spsData.value, sps, AccountingPackage.General, 0 , 0, DateTime.Now, token);
                    var activationCodeGeValue = await GetActivationCodeAsync(Package.Tolid, token);
                    result.AddReturnedValue(activationCodeGeValue, memberName: nameof(CheckActivationAsync));
                    // A stored code that matches the generated one ends the check at once, without
                    // clearing anything.
                    if (activationGenValue.value == activationCodeGeValue.value)
                    {
                        result.value.TolidResult = true;
                        return result;
                    }

                    // The stored activation code is cleared before demo is re-checked.
                    result.AddReturnedValue(
                        await SetActivationCodeAsync(string.Empty, Package.Tolid, token),
                        memberName: nameof(CheckActivationAsync)
                        );

                    var resultDemo = await CheckDemoAsync(Package.Tolid, token);
                    result.AddReturnedValue(resultDemo, memberName: nameof(CheckActivationAsync));

                    // Later steps may overwrite this, but until then a running demo counts as
                    // allowed.
                    result.value.TolidResult = resultDemo.value.IsDemo;
                    if (resultDemo.value.IsDemo)
                    {
                        result.AddReturnedValue(
                            await SetSerialNumberAsync(
                                1234567890L, Package.Tolid, token),
                            memberName: nameof(CheckActivationAsync)
                            );
                    }

                    // activationCodeGeValue below still holds the value read before the clear, so
                    // an empty stored code ends the check with false.
                    await SetSoftwareSerialAccounting(string.Empty, token);
                    if (string.IsNullOrEmpty(activationCodeGeValue.value))
                    {
                        result.value.TolidResult = false;
                        return result;
                    }
                    var lockInfo = await GetLockInformationAsync(Package.Tolid, token);

                    var value0 = lockInfo;
                    // The expected code is rebuilt from sps and the text of the freshly read lock
                    // information.
                    activationGenValue = await GetTolidActivationCodeAsync(sps, value0.ToString(), AccountingPackage.General, 0, 0, DateTime.Now, token);

                    var resultDay = await CheckDaysAsync(Package.Tolid, token);
                    result.AddReturnedValue(resultDay, memberName: nameof(CheckActivationAsync));
                    
                    activationCodeGeValue = await GetActivationCodeAsync(Package.Tolid, token);
                    result.AddReturnedValue(activationCodeGeValue, memberName: nameof(CheckActivationAsync));

                    // Both a matching code and a true CheckDaysAsync result are required.
                    if (activationCodeGeValue.value == activationGenValue.value && resultDay.value )
                    {
                        result.value.TolidResult = true;
                        return result;
                    }

                    lockInfo = await GetLockInformationAsync(Package.Tolid, token);
                    result.AddReturnedValue(lockInfo, memberName: nameof(CheckActivationAsync));
                    
                    var _configInfo = await GetLkInfoAsync(token);
                    result.AddReturnedValue(_configInfo, memberName: nameof(CheckActivationAsync));

                    // Without the Tolid flag in the lock config, the code is cleared, a fixed
                    // error message is added, and TolidResult keeps the demo value set earlier.
                    if (!_configInfo.value.Tolid)
                    {
                        result.AddReturnedValue(
                            await SetActivationCodeAsync(string.Empty, Package.Tolid, token),
                            memberName: nameof(CheckActivationAsync)
                            );

                        result.AddError("زیر بسته ی تولید بر روی قفل سخت افزاری شما فعال نمی باشد");
                        return result;
                    }

                    // A true return from the form triggers a second reading of days and the stored
                    // code, which are compared with the code generated above.
                    if (ClientManagerInstance.ShowActivationForm(result.value, Package.Tolid))
                    {
                        resultDay = await CheckDaysAsync(Package.Tolid, token);
                        activationCodeGeValue = await GetActivationCodeAsync(Package.Tolid, token);
                        result.AddReturnedValue(activationCodeGeValue, memberName: nameof(CheckActivationAsync));
                        
                        if (activationCodeGeValue.value == activationGenValue.value && resultDay.value)
                        {
                            result.value.TolidResult = true;
                        }
                        else
                        {
                            result.AddReturnedValue(
                                await SetActivationCodeAsync(string.Empty, Package.Tolid, token),
                                memberName: nameof(CheckActivationAsync)
                                );
                            // On failure the code is cleared and FireOnProcessCrm gets the lock
                            // information text joined to sps.
                            FireOnProcessCrm(value0 + sps);
                            result.value.TolidResult = false;
                        }
                    }
                    else
                    {
                        // Declining the form takes the same cleanup and notification as a failed
                        // second check.
                        result.AddReturnedValue(
                            await SetActivationCodeAsync(string.Empty, Package.Tolid, token),
                            memberName: nameof(CheckActivationAsync)
                            );
                        FireOnProcessCrm(value0 + sps);
                        result.value.TolidResult = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is stored in the wrapper and logged, and TolidResult keeps
                // whatever was set before the throw.
                result.AddReturnedValue(ex);
                Serilog.Log.Error(ex, "");
            }

            // Reached after the pre-client branch, after the activation form path, or after an
            // exception.
            return result;
        }
    }
}
