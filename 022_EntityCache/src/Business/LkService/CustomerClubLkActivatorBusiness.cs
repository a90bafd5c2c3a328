/*
 * Decides whether the customer club package is activated and returns the lock and software serials
 * with a true or false result, merging each helper call's outcome into the returned info. It first
 * reads the demo and lock state. When the demo check reports a non-empty error code other than "0"
 * and the lock is not in demo mode, it connects through a client and compares a computed
 * activation code with the client's stored code. Otherwise it compares a code computed from the
 * local software serial with the stored activation code. On a mismatch it clears stored values,
 * rechecks the demo state and shows an activation form.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Business.LkService.Interfaces;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.LkService;

namespace EntityCache.Business.LkService
{
    /// <summary>
    /// Relies on inherited helpers that read and write lock, serial and activation values for a
    /// given package.
    /// </summary>
    public class CustomerClubLkActivatorBusiness : LkActivatorBaseBusiness
    {
        #region cnstr
        public CustomerClubLkActivatorBusiness(string contextGuid, ENSource source, ILkClientManager instance) : base(contextGuid, source, instance)
        {
        }
        #endregion

        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {

            // The value is created before the try block, so the returned object holds a non-null
            // value even when an exception is caught.
            var retVal = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            retVal.value = new AccountingPackageClass();

            try
            {
                var retInfoDemo = await CheckDemoAsync(Package.CustomerClub, token);
                retVal.AddReturnedValue(retInfoDemo);
                var retInfoLock = await GetLockInformationAsync(Package.CustomerClub, token);
                retVal.AddReturnedValue(retInfoLock);
                // The client path needs all three conditions: an error code of "0" or an empty one
                // sends control to the local path, as does a demo lock.
                if (retInfoDemo.value.TinyErrorCode != "0" && !string.IsNullOrEmpty(retInfoDemo.value.TinyErrorCode) && !retInfoLock.value.IsDemo)
                {
                    var retInfo_ = new LkPreClientConnectBusiness(ContextGuid);

                    var retInfoConn_ = await retInfo_.ConnectAsync(ClientManagerInstance, owner, Package.CustomerClub);
                    // If the connection fails or the codes differ, control falls through to the
                    // assignments below and the result is false.
                    if (retInfoConn_)
                    {
                        retVal.value.SoftwareSerial = retInfo_.Client.SoftSerial;
                        retVal.value.LkSerial = retInfo_.Client.LkSerial;
                        // The lock serial is concatenated with an empty string so that it is
                        // passed as a string.
                        var retInfoCustomerClub_ = await GetCustomerClubActivationCodeAsync(retInfo_.Client.SoftSerial, retInfo_.Client.LkSerial + "", AccountingPackage.General, 0, 0, DateTime.Now, token);
                        if (retInfoCustomerClub_.value == retInfo_.Client.CustomerClubActiveCode)
                        {
                            retVal.value.CustomerClubResult = true;
                            return retVal;
                        }
                    }

                    retVal.value.LkSerial = retInfo_.Client.LkSerial;
                    retVal.value.SoftwareSerial = retInfo_.Client.SoftSerial;
                    retVal.value.CustomerClubResult = false;
                    return retVal;
                }
                else
                {
                    var softSerialInfo = await GetSoftwareSerialAccountingAsync(token);
                    retVal.AddReturnedValue(softSerialInfo);
                    // Strips non-digit characters from the software serial. The digits are the
                    // second input to code generation and, together with lockCode, form the
                    // payload for FireOnProcessCrm.
                    var softSecialCode = Text.RemoveNoNumbers(softSerialInfo.value, "").Trim();
                    var lockInfo = await GetLkSerialAsync(token);
                    // lockCode stays null when the lock query itself returns null.
                    var lockCode = lockInfo == null ? null : Text.RemoveNoNumbers(lockInfo.value.ToString(), "")?.Trim();
                    retVal.value.LkSerial = PacketParser.Utilities.ParseToLong(lockCode, 0);
                    var retInfoCustomerClub = await GetCustomerClubActivationCodeAsync(softSerialInfo.value, softSecialCode, AccountingPackage.General, 0, 0, DateTime.Now, token);
                    var currentClient = retInfoCustomerClub.value;
                    var retInfoActv = await GetActivationCodeAsync(Package.CustomerClub, token);
                    var currentLk = retInfoActv.value;
                    retVal.AddReturnedValue(retInfoActv);
                    // A match ends with success without changing any stored state.
                    if (currentLk == currentClient)
                    {
                        retVal.value.CustomerClubResult = true;
                        return retVal;
                    }
                    else
                    {
                        // On a mismatch the stored activation code is cleared before the demo
                        // state is checked again.
                        retVal.AddReturnedValue(await SetActivationCodeAsync("", Package.CustomerClub, token));
                        var res = await CheckDemoAsync(Package.CustomerClub, token);
                        retVal.AddReturnedValue(res);

                        if (res.value.IsDemo)
                        {
                            // In demo mode a fixed serial number is written for the package.
                            retVal.AddReturnedValue(await SetSerialNumberAsync(1234567890, Package.CustomerClub, token));
                        }
                        await SetSoftwareSerialAccounting("", token);
                        var currenLkCode = await GetActivationCodeAsync(Package.CustomerClub, token);
                        retVal.AddReturnedValue(currenLkCode);
                        // If the code read back is null or empty, the method reports false without
                        // checking lock features or showing the form.
                        if (string.IsNullOrEmpty(currenLkCode.value))
                        {
                            retVal.value.CustomerClubResult = false;
                            return retVal;
                        }

                        var retInfoLk = await GetLockInformationAsync(Package.CustomerClub, token);
                        retVal.AddReturnedValue(retInfoLk);
                        var retInfolkSerial = await GetLkInfoAsync(token);
                        retVal.AddReturnedValue(retInfolkSerial);
                        // When the lock lacks the customer club feature, the activation code is
                        // cleared again and an error message is added to the result.
                        if (!retInfolkSerial.value.HasSpecialCustomerClub)
                        {
                            retVal.AddReturnedValue(await SetActivationCodeAsync("", Package.CustomerClub, token));
                            retVal.AddError("زیر بسته ی باشگاه مشتریان بر روی قفل سخت افزاری شما فعال نمی باشد");
                            return retVal;
                        }

                        // The form receives retVal.value, whose LkSerial was set from lockCode.
                        // Success requires the code read after the form to equal the locally
                        // computed code, and CheckDaysAsync must also return true.
                        if (ClientManagerInstance.ShowActivationForm(retVal.value, Package.CustomerClub))
                        {
                            var lkCode = await GetActivationCodeAsync(Package.CustomerClub, token);
                            retVal.AddReturnedValue(lkCode);
                            var retInfocrm = await CheckDaysAsync(Package.CustomerClub, token);
                            retVal.AddReturnedValue(retInfocrm);
                            if (lkCode.value == currentClient && retInfocrm.value)
                            {
                                retVal.value.CustomerClubResult = true;
                                return retVal;
                            }
                            //reset activation code
                            retVal.AddReturnedValue(await SetActivationCodeAsync("", Package.CustomerClub, token));
                            // With no return here, control reaches the final return with a false
                            // result. A null lockCode adds nothing to the concatenated payload.
                            FireOnProcessCrm(lockCode + softSecialCode);
                            retVal.value.CustomerClubResult = false;

                        }
                        else
                        {
                            retVal.AddReturnedValue(await SetActivationCodeAsync("", Package.CustomerClub, token));

                            FireOnProcessCrm(lockCode + softSecialCode);
                            retVal.value.CustomerClubResult = false;
                            return retVal;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Logs the exception with an empty message template, then adds it to the returned
                // info instead of rethrowing.
                Serilog.Log.Error(exp, "");
                retVal.AddReturnedValue(exp);
            }
            return retVal;
        }
    }
}
