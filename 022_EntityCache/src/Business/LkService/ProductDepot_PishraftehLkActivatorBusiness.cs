/*
 * Checks whether the ProductDepot_Pishrafteh package is activated and returns the outcome in an
 * AccountingPackageClass, together with the merged outcome of every sub-call. The single method
 * first reads the demo and lock state for the package. When the demo check reports a non-empty
 * error code other than "0" and the lock is not a demo, it compares a freshly computed code with
 * the code held by a pre-connected client. Otherwise it compares the stored activation code with a
 * computed one. On a mismatch it resets stored values, requires the lock's special-depot flag and
 * shows the activation form before checking again.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.LkService;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.LkService.Interfaces;

namespace EntityCache.Business.LkService
{
    public class ProductDepot_PishraftehLkActivatorBusiness : LkActivatorBaseBusiness
    {
        #region Constructor
        /// <summary>
        /// All three arguments are passed unchanged to the base constructor; this class adds only
        /// the package-specific activation flow.
        /// </summary>
        public ProductDepot_PishraftehLkActivatorBusiness(string contextGuid,
                                          ENSource source,
                                          ILkClientManager instance)
            : base(contextGuid, source, instance)
        {

        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Exceptions inside the body are not rethrown; they are logged and added to the returned
        /// result, so callers must inspect the result for errors rather than catch exceptions.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner,
                                                                                                      CancellationToken token = default(CancellationToken))
        {
            ReturnedSaveFuncInfoWithValue<AccountingPackageClass> result = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                // Created before any await, so early returns and the catch path still hand back a
                // non-null value.
                result.value = new AccountingPackageClass();
                var resultDemo = await CheckDemoAsync(Package.ProductDepot_Pishrafteh, token);
                // Each sub-result is merged in, so its errors and messages travel with the final
                // result.
                result.AddReturnedValue(resultDemo);
                var resultLock = await GetLockInformationAsync(Package.ProductDepot_Pishrafteh, token);
                result.AddReturnedValue(resultLock);
                // The connected-client branch is taken only when TinyErrorCode is neither empty
                // nor "0" and the lock is not in demo mode; for example, a code of "0" falls
                // through to the stored-code check below.
                if (resultDemo.value.TinyErrorCode != "0" && !string.IsNullOrEmpty(resultDemo.value.TinyErrorCode) && !resultLock.value.IsDemo)
                {
                    var tmpLkClient = new LkPreClientConnectBusiness(ContextGuid);
                    // If the connection fails, the client's serials are still copied into the
                    // result so the caller has them.
                    if (await tmpLkClient.ConnectAsync(ClientManagerInstance, owner, Package.ProductDepot_Pishrafteh))
                    {
                        result.value.SoftwareSerial = tmpLkClient.Client.SoftSerial;
                        result.value.LkSerial = tmpLkClient.Client.LkSerial;
                        // The expected code is recomputed from the client's software and lock
                        // serials, using the General package, two zero arguments and the current
                        // time, then compared with the code the client holds.
                        if ((await GetProductDepot_PishraftehActivationCodeAsync(tmpLkClient.Client.SoftSerial, tmpLkClient.Client.LkSerial.ToString(), AccountingPackage.General, 0, 0, DateTime.Now, token)).value == tmpLkClient.Client.ProductDepot_PishraftehActiveCode)
                        {
                            result.value.ProductDepot_PishraftehResult = true;
                        }
                        else
                        {
                            result.value.LkSerial = tmpLkClient.Client.LkSerial;
                            result.value.SoftwareSerial = tmpLkClient.Client.SoftSerial;
                            result.value.ProductDepot_PishraftehResult = false;
                        }
                    }
                    else
                    {
                        result.value.LkSerial = tmpLkClient.Client.LkSerial;
                        result.value.SoftwareSerial = tmpLkClient.Client.SoftSerial;
                        result.value.ProductDepot_PishraftehResult = false;
                    }
                }
                else
                {
                    var resultSerial = await GetSoftwareSerialAccountingAsync(token);
                    result.AddReturnedValue(resultSerial);
                    var tmpSerial = resultSerial.value.RemoveNoNumbers("").Trim();
                    var ls = await GetLkSerialAsync(token);
                    var lkSerial = ls?.value.ToString().RemoveNoNumbers("")?.Trim();
                    // 0L is passed as the fallback for ParseToLong.
                    result.value.LkSerial = lkSerial.ParseToLong(0L);
                    var resultTmp = await GetProductDepot_PishraftehActivationCodeAsync(resultSerial.value, tmpSerial, AccountingPackage.General, 0, 0, DateTime.Now, token);
                    var actCode = await GetActivationCodeAsync(Package.ProductDepot_Pishrafteh, token);
                    result.AddReturnedValue(actCode);
                    // Fast path: the stored code already equals the expected code, so nothing is
                    // reset.
                    if (actCode.value == resultTmp.value)
                    {
                        result.value.ProductDepot_PishraftehResult = true;
                        return result;
                    }
                    // From here on, the stored activation code is overwritten with an empty string
                    // before the demo state is re-read, so a stale code cannot satisfy the later
                    // checks.
                    result.AddReturnedValue(await SetActivationCodeAsync("", Package.ProductDepot_Pishrafteh, token));
                    var res = await CheckDemoAsync(Package.ProductDepot_Pishrafteh, token);
                    result.AddReturnedValue(res);
                    if (res.value.IsDemo)
                    {
                        // Only in demo mode is a fixed serial number written for the package.
                        result.AddReturnedValue(await SetSerialNumberAsync(1234567890L, Package.ProductDepot_Pishrafteh, token));
                    }
                    await SetSoftwareSerialAccounting("", token);
                    actCode = await GetActivationCodeAsync(Package.ProductDepot_Pishrafteh, token);
                    result.AddReturnedValue(actCode);
                    // The code is read again after the reset; if it is empty, the check ends as
                    // not activated.
                    if (string.IsNullOrEmpty(actCode.value))
                    {
                        result.value.ProductDepot_PishraftehResult = false;
                        return result;
                    }
                    var lockTmp = await GetLockInformationAsync(Package.ProductDepot_Pishrafteh, token);
                    result.AddReturnedValue(lockTmp);
                    var lkInfo = await GetLkInfoAsync(token);
                    result.AddReturnedValue(lkInfo);
                    // If the lock lacks the special-depot flag, the code is blanked again and an
                    // error message is added before returning.
                    if (!lkInfo.value.HasSpecialDepot)
                    {
                        result.AddReturnedValue(await SetActivationCodeAsync("", Package.ProductDepot_Pishrafteh, token));
                        result.AddError(string.Format("زیر بسته ی کالا و انبار پیشرفته بر روی قفل سخت افزاری شما فعال نمی باشد"));
                        return result;
                    }
                    // The form receives the partly filled result, with LkSerial set; the code is
                    // re-read only when the form reports success.
                    if (ClientManagerInstance.ShowActivationForm(result.value, Package.ProductDepot_Pishrafteh))
                    {
                        actCode = await GetActivationCodeAsync(Package.ProductDepot_Pishrafteh, token);
                        result.AddReturnedValue(actCode);
                        var canAddDays = await CheckDaysAsync(Package.ProductDepot_Pishrafteh, token);

                        result.AddReturnedValue(canAddDays);
                        // Success needs both conditions: the newly stored code matches the code
                        // computed earlier from the serials, and CheckDaysAsync returns true.
                        if (actCode.value == resultTmp.value && canAddDays.value)
                        {
                            result.value.ProductDepot_PishraftehResult = true;
                        }
                        else
                        {
                            result.AddReturnedValue(await SetActivationCodeAsync("", Package.ProductDepot_Pishrafteh, token));
                            // The CRM event receives the lock serial text joined with the
                            // digit-only software serial; for example, "12" and "345" give
                            // "12345".
                            FireOnProcessCrm(lkSerial + tmpSerial);
                            result.value.ProductDepot_PishraftehResult = false;
                        }
                    }
                    else
                    {
                        result.AddReturnedValue(await SetActivationCodeAsync("", Package.ProductDepot_Pishrafteh, token));
                        FireOnProcessCrm(lkSerial + tmpSerial);
                        result.value.ProductDepot_PishraftehResult = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Cancellation through the token also lands here, because
                // OperationCanceledException derives from Exception; it is recorded in the result
                // like any other failure.
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }

            return result;
        }
        #endregion
    }
}
