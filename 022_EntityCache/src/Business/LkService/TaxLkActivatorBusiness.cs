/*
 * Decides whether the Tax package is activated and returns an AccountingPackageClass carrying the
 * serials and a TaxResult flag. Demo and lock state choose between two paths. The remote path
 * connects a pre-connect client and compares its stored tax code with a freshly computed one. The
 * local path compares the stored activation code with a computed one and, on a mismatch, resets
 * stored state and may show an activation form. Most helper results are merged into the returned
 * object through AddReturnedValue, so callers see accumulated messages alongside the flag.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;
using Serilog;

namespace EntityCache.Business.LkService
{
    /// <summary>
    /// Every Package argument this class passes to its base-class helpers is Package.Tax.
    /// </summary>
    public class TaxLkActivatorBusiness : LkActivatorBaseBusiness
    {
        #region Constructors
        public TaxLkActivatorBusiness(string contextGuid, ENSource source, Interfaces.ILkClientManager instance) : base(contextGuid, source, instance)
        {
        }
        #endregion

        /// <summary>
        /// result.value is created before any helper runs, so callers get a non-null value even
        /// when an exception is caught. Exceptions are logged and folded into the result rather
        /// than rethrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, CancellationToken token = default)
        {
            ReturnedSaveFuncInfoWithValue<AccountingPackageClass> result = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                result.value = new AccountingPackageClass();
                var demoResult = await this.CheckDemoAsync(Package.Tax, token);
                result.AddReturnedValue(demoResult);
                var lockResult = await this.GetLockInformationAsync(Package.Tax, token);
                result.AddReturnedValue(lockResult);
                // The remote path runs only when the demo check reports a non-empty error code
                // other than "0" and the lock is not in demo mode. An empty or "0" code, or a demo
                // lock, falls through to the local path.
                if (demoResult.value.TinyErrorCode != "0" && !string.IsNullOrEmpty(demoResult.value.TinyErrorCode) && !lockResult.value.IsDemo)
                {
                    LkPreClientConnectBusiness preconnectBusiness = new LkPreClientConnectBusiness(this.ContextGuid);
                    if (await preconnectBusiness.ConnectAsync(this.ClientManagerInstance, owner, Package.Tax))
                    {
                        result.value.SoftwareSerial = preconnectBusiness.Client.SoftSerial;
                        result.value.LkSerial = preconnectBusiness.Client.LkSerial;
                        // A code is computed from the client's software and lock serials with the
                        // General package, zero counts and the current time. A match with the
                        // client's TaxActiveCode is the only way this branch returns true.
                        if ((await this.GetTaxActivationCodeAsync(preconnectBusiness.Client.SoftSerial, preconnectBusiness.Client.LkSerial.ToString(), AccountingPackage.General, 0, 0, DateTime.Now, token)).value == preconnectBusiness.Client.TaxActiveCode)
                        {
                            result.value.TaxResult = true;
                            return result;
                        }
                    }
                    // Serials are copied again here so that the caller receives them whenever this
                    // branch ends with TaxResult false.
                    result.value.LkSerial = preconnectBusiness.Client.LkSerial;
                    result.value.SoftwareSerial = preconnectBusiness.Client.SoftSerial;
                    result.value.TaxResult = false;
                    return result;
                }
                else
                {
                    var softwareSerialResult = await this.GetSoftwareSerialAccountingAsync(token);
                    result.AddReturnedValue(softwareSerialResult);
                    string softSerial = Text.RemoveNoNumbers(softwareSerialResult.value, "").Trim();
                    var lkSerialResult = await this.GetLkSerialAsync(token);
                    // The null check guards against a missing result object; a null string is then
                    // handed to ParseToLong with 0 as its second argument.
                    string lkSerialString = lkSerialResult == null ? null : Text.RemoveNoNumbers(lkSerialResult.value.ToString(), "")?.Trim();
                    result.value.LkSerial = PacketParser.Utilities.ParseToLong(lkSerialString, 0);
                    var softwareCodeResult = await this.GetTaxActivationCodeAsync(softwareSerialResult.value, softSerial, AccountingPackage.General, 0, 0, DateTime.Now, token);
                    var activationCodeResult = await this.GetActivationCodeAsync(Package.Tax, token);
                    result.AddReturnedValue(activationCodeResult);
                    // Equal stored and computed codes mean the package is already active, and no
                    // stored state is changed.
                    if (activationCodeResult.value == softwareCodeResult.value)
                    {
                        result.value.TaxResult = true;
                        return result;
                    }
                    else
                    {
                        // The stored code is cleared before anything else, so the later re-read
                        // reflects only what happens after this reset.
                        result.AddReturnedValue(await this.SetActivationCodeAsync("", Package.Tax, token));
                        var demoCheckResult = await this.CheckDemoAsync(Package.Tax, token);
                        result.AddReturnedValue(demoCheckResult);
                        if (demoCheckResult.value.IsDemo)
                        {
                            // In demo mode the serial number is overwritten with a fixed constant
                            // before the software serial is cleared.
                            result.AddReturnedValue(await this.SetSerialNumberAsync(1234567890, Package.Tax, token));
                        }
                        await this.SetSoftwareSerialAccounting("", token);
                        activationCodeResult = await this.GetActivationCodeAsync(Package.Tax, token);
                        result.AddReturnedValue(activationCodeResult);
                        // An empty stored code after the reset ends the check with TaxResult false
                        // and no error added here.
                        if (string.IsNullOrEmpty(activationCodeResult.value))
                        {
                            result.value.TaxResult = false;
                            return result;
                        }
                        var taxLockResult = await this.GetLockInformationAsync(Package.Tax, token);
                        result.AddReturnedValue(taxLockResult);
                        var lkInfoResult = await this.GetLkInfoAsync(token);
                        result.AddReturnedValue(lkInfoResult);
                        // Without HasSpecialTax on the lock, the code is cleared again and an
                        // error message is added; TaxResult is not assigned on this path.
                        if (!lkInfoResult.value.HasSpecialTax)
                        {
                            result.AddReturnedValue(await this.SetActivationCodeAsync("", Package.Tax, token));
                            result.AddError("زیر بسته ی ارتباط با سامانه مودیان بر روی قفل سخت افزاری شما فعال نمی باشد");
                            return result;
                        }
                        else
                        {
                            // The form receives result.value, so it sees the serials set above. A
                            // false return is handled the same way as a failed activation below.
                            if (this.ClientManagerInstance.ShowActivationForm(result.value, Package.Tax))
                            {
                                var taxActivateCode = await this.GetActivationCodeAsync(Package.Tax, token);
                                result.AddReturnedValue(taxActivateCode);
                                var checkDayResult = await this.CheckDaysAsync(Package.Tax, token);
                                result.AddReturnedValue(checkDayResult);
                                // Success needs two things: the code stored after the form must
                                // equal the computed code, and CheckDaysAsync must report true.
                                if (taxActivateCode.value == softwareCodeResult.value && checkDayResult.value)
                                {
                                    result.value.TaxResult = true;
                                    return result;
                                }
                                else
                                {
                                    result.AddReturnedValue(await this.SetActivationCodeAsync("", Package.Tax, token));
                                    // The cleaned lock serial string and the software serial are
                                    // concatenated, e.g. "123" and "456" give "123456". A null
                                    // lkSerialString contributes nothing to the concatenation.
                                    this.FireOnProcessCrm(lkSerialString + softSerial);
                                    result.value.TaxResult = false;
                                    return result;
                                }
                            }
                            else
                            {
                                result.AddReturnedValue(await this.SetActivationCodeAsync("", Package.Tax, token));
                                this.FireOnProcessCrm(lkSerialString + softSerial);
                                result.value.TaxResult = false;
                                return result;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message template before it is added to the
                // result under this method's name.
                Log.Error(ex, "");
                result.AddReturnedValue(ex, "", nameof(CheckActivationAsync));
                return result;
            }
        }
    }
}
