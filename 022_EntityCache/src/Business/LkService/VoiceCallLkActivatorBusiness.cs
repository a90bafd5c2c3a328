/*
 * Decides whether the voice-call package is activated and, when it is not, walks the user through
 * re-activation. Two routes exist. When the demo check reports a non-empty error code other than
 * "0" and the lock is not a demo, a pre-client connection supplies the serials and the stored
 * code. Otherwise the expected code is computed locally and compared with the stored end-user
 * code, and a mismatch clears stored values, checks the lock for the voice-call subpackage and may
 * show the activation form. Every step's result is merged into one returned value, so callers see
 * all collected errors.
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
    /// Activation check for the voice-call package, built on the shared lock-service base class and
    /// its client manager.
    /// </summary>
    public class VoiceCallLkActivatorBusiness : LkActivatorBaseBusiness
    {
        public VoiceCallLkActivatorBusiness(string contextGuid, ENSource source, ILkClientManager instance) : base(contextGuid, source, instance)
        {
        }

        /// <summary>
        /// Returns an AccountingPackageClass whose VoiceCallResult tells the caller whether voice
        /// call may be used, together with the serials that were read.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, CancellationToken token = default)
        {
            var retVal = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            #region تشخیص خالی بودن کد نسخه ی سرشماره
            try
            {
                retVal.value = new AccountingPackageClass();
                var retIsDemo = await CheckDemoAsync(Package.VoiceCall, token);
                retVal.AddReturnedValue(retIsDemo);
                var retLockInfo = await GetLockInformationAsync(Package.VoiceCall, token);
                retVal.AddReturnedValue(retLockInfo);

                // A TinyErrorCode that is empty or "0" skips this branch, as does a demo lock, and
                // the local serial comparison below runs instead.
                if (retIsDemo.value.TinyErrorCode != "0" && !string.IsNullOrEmpty(retIsDemo.value.TinyErrorCode) && !retLockInfo.value.IsDemo)
                {
                    var lkPreClient = new LkPreClientConnectBusiness(ContextGuid);
                    var retC = await lkPreClient.ConnectAsync(ClientManagerInstance, owner, Package.VoiceCall);
                    if (retC)
                    {
                        retVal.value.SoftwareSerial = lkPreClient.Client.SoftSerial;
                        retVal.value.LkSerial = lkPreClient.Client.LkSerial;
                        var retActCode = await GetVoiceCallActivationCodeAsync(lkPreClient.Client.SoftSerial, lkPreClient.Client.LkSerial.ToString(), AccountingPackage.General, 0, 0, DateTime.Now, token);
                        // Success needs both a working connection and a computed code equal to the
                        // one the connected client holds; any other outcome falls through to a
                        // false result.
                        if (retActCode.value == lkPreClient.Client.VoiceCallActiveCode)
                        {
                            retVal.value.VoiceCallResult = true;
                            return retVal;
                        }
                    }
                    // Serials are copied again here because the success branch above returns
                    // before reaching this point.
                    retVal.value.LkSerial = lkPreClient.Client.LkSerial;
                    retVal.value.SoftwareSerial = lkPreClient.Client.SoftSerial;
                    retVal.value.VoiceCallResult = false;
                    return retVal;
                }

                var retSoftwareSerial = await GetSoftwareSerialAccountingAsync(token);
                retVal.AddReturnedValue(retSoftwareSerial);
                // The cleaned software serial is used for the code calculation and for the CRM key
                // below.
                string SoftSerial = PacketParser.Text.RemoveNoNumbers(retSoftwareSerial.value, "").Trim();

                var retLkSerial = await GetLkSerialAsync(token);
                // The null-conditional turns a null lookup result into an empty string before
                // cleaning, and ParseToLong then falls back to 0.
                string LkSerial = PacketParser.Text.RemoveNoNumbers($"{retLkSerial?.value}", "")?.Trim();
                retVal.value.LkSerial = PacketParser.Utilities.ParseToLong(LkSerial, 0);
                var retActCodeAccounting = await GetVoiceCallActivationCodeAsync(retSoftwareSerial.value, SoftSerial, AccountingPackage.General, 0, 0, DateTime.Now, token);
                var retActCodeEndUser = await GetActivationCodeAsync(Package.VoiceCall, token);
                retVal.AddReturnedValue(retActCodeEndUser);
                // Equal codes mean the stored activation is still valid, so nothing is cleared.
                if (retActCodeAccounting.value == retActCodeEndUser.value)
                {
                    retVal.value.VoiceCallResult = true;
                    return retVal;
                }
                // On a mismatch the stored code is blanked first, so a failed activation never
                // leaves the old code in place.
                var retClearActCode = await SetActivationCodeAsync("", Package.VoiceCall, token);
                retVal.AddReturnedValue(retClearActCode);
                var retDemo = await CheckDemoAsync(Package.VoiceCall, token);
                retVal.AddReturnedValue(retDemo);
                if (retDemo.value.IsDemo)
                {
                    // Only a demo lock gets this fixed serial number written.
                    var retUpdateSerialNumber = await SetSerialNumberAsync(1234567890, Package.VoiceCall, token);
                    retVal.AddReturnedValue(retUpdateSerialNumber);
                }
                await SetSoftwareSerialAccounting("", token);
                var retActCodeClearedCode = await GetActivationCodeAsync(Package.VoiceCall, token);
                retVal.AddReturnedValue(retActCodeClearedCode);
                // If no code can be read back after clearing, the method stops with a false result
                // and the lock and form steps are skipped.
                if (string.IsNullOrEmpty(retActCodeClearedCode.value))
                {
                    retVal.value.VoiceCallResult = false;
                    return retVal;
                }
                var retGetLockInfo = await GetLockInformationAsync(Package.VoiceCall, token);
                retVal.AddReturnedValue(retGetLockInfo);
                var retLkInfo = await GetLkInfoAsync(token);
                retVal.AddReturnedValue(retLkInfo);
                // Without the voice-call subpackage on the hardware lock, the code is cleared
                // again and the error text is added, and VoiceCallResult is left unset.
                if (!retLkInfo.value.HasSpecialVoiceCall)
                {
                    var retClearActCode2 = await SetActivationCodeAsync("", Package.VoiceCall, token);
                    retVal.AddReturnedValue(retClearActCode2);
                    retVal.AddError("زیر بسته ی فراخوان صوتی بر روی قفل سخت افزاری شما فعال نمی باشد");
                }
                else
                {
                    // The form works on retVal.value, and a false return from it is treated the
                    // same as a failed activation.
                    if (ClientManagerInstance.ShowActivationForm(retVal.value, Package.VoiceCall))
                    {
                        var retActCodeEndUser2 = await GetActivationCodeAsync(Package.VoiceCall, token);
                        retVal.AddReturnedValue(retActCodeEndUser2);

                        var retDay = await CheckDaysAsync(Package.VoiceCall, token);
                        retVal.AddReturnedValue(retDay);
                        // Both conditions are needed: the newly entered code must equal the
                        // computed one, and the day check must pass.
                        if (retActCodeAccounting.value == retActCodeEndUser2.value && retDay.value)
                        {
                            retVal.value.VoiceCallResult = true;
                        }
                        else
                        {
                            var retClearActCode2 = await SetActivationCodeAsync("", Package.VoiceCall, token);
                            retVal.AddReturnedValue(retClearActCode2);
                            // The key joins the two cleaned serials, so lock serial 123 and
                            // software serial 456 give "123456".
                            FireOnProcessCrm($"{LkSerial}{SoftSerial}");
                            retVal.value.VoiceCallResult = false;
                        }
                    }
                    else
                    {
                        var retClearActCode2 = await SetActivationCodeAsync("", Package.VoiceCall, token);
                        retVal.AddReturnedValue(retClearActCode2);
                        FireOnProcessCrm($"{LkSerial}{SoftSerial}");
                        retVal.value.VoiceCallResult = false;
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                // Exceptions are logged and folded into retVal rather than rethrown, so the caller
                // always gets a result object back.
                Log.Error(e, "");
                retVal.AddReturnedValue(e);
            }

            return retVal;
        }
    }
}
