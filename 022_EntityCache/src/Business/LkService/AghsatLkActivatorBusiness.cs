/*
 * Decides whether the aghsat package is activated and returns an AccountingPackageClass whose
 * AghsatResult carries the answer, together with the serials that were found. It first reads the
 * demo and lock state. When the demo check reports a non-"0" error code and the lock is not a
 * demo, it asks a pre-client connection and compares the code that client holds. Otherwise it
 * compares a code worked out from the local software and lock serials with the stored activation
 * code. On a mismatch it clears the stored state and can show an activation form before checking
 * again.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Assistance;
using PacketParser.LkService;
using EntityCache.Business.LkService.Interfaces;

namespace EntityCache.Business.LkService
{
    /// <summary>
    /// کلاسی که برای چک کردن فعال بودن قسط و وام طراحی شده است
    /// </summary>
    public class AghsatLkActivatorBusiness : LkActivatorBaseBusiness
    {
        /// <summary>
        /// Passes the context id, source and client manager straight to the base class, which
        /// supplies every lock and serial helper used below.
        /// </summary>
        public AghsatLkActivatorBusiness(string contextGuid,ENSource source,ILkClientManager instance) :
            base(contextGuid, source, instance)
        {
        }

        /// <summary>
        /// Each sub-call's result is recorded on returnValue through AddReturnedValue, so the
        /// caller gets the sub-call states along with the final AghsatResult.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, CancellationToken token = default(CancellationToken))
        {
            var returnValue = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                // value is created before any await, so the early returns and the catch path still
                // hand back a non-null package object.
                returnValue.value = new AccountingPackageClass();
                ReturnedSaveFuncInfoWithValue<LkDemoInformation> demoInfo = await CheckDemoAsync(Package.aghsat, token);
                returnValue.AddReturnedValue(demoInfo, ReturnedState.NoError, "CheckActivationAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                    25);
                ReturnedSaveFuncInfoWithValue<LockInformation> lKInfo = await GetLockInformationAsync(Package.aghsat, token);
                returnValue.AddReturnedValue(lKInfo, ReturnedState.NoError, "CheckActivationAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                    27);
                // The client-connection path is taken only when all three conditions hold. For
                // example, TinyErrorCode "3" on a non-demo lock takes it, while "0", null or ""
                // falls through to the local check.
                if (demoInfo.value.TinyErrorCode != "0" && !string.IsNullOrEmpty(demoInfo.value.TinyErrorCode) && !lKInfo.value.IsDemo )
                {
                    var connectBusiness = new LkPreClientConnectBusiness(ContextGuid);
                    // When ConnectAsync returns false, the code skips to the lines after this
                    // block and reports failure.
                    if (await connectBusiness.ConnectAsync(ClientManagerInstance, owner, Package.aghsat))
                    {

                        returnValue.value.SoftwareSerial = connectBusiness.Client.SoftSerial;
                        returnValue.value.LkSerial = connectBusiness.Client.LkSerial;
                        // The expected code is built from the client's software serial, its lock
                        // serial as text, three zeros and the current time, then compared with the
                        // client's AghsatActiveCode.
                        ReturnedSaveFuncInfoWithValue<string> v = await GetAghsatActivationCodeAsync(connectBusiness.Client.SoftSerial, connectBusiness.Client.LkSerial.ToString(),
                            0, 0, 0, DateTime.Now, token);
                        if (v.value == connectBusiness.Client.AghsatActiveCode)
                        {
                            returnValue.value.AghsatResult = true;
                            return returnValue;
                        }
                    }

                    // Reached when the connection failed or the codes differ; the client's serials
                    // are still copied so the caller can show them.
                    returnValue.value.LkSerial = connectBusiness.Client.LkSerial;
                    returnValue.value.SoftwareSerial = connectBusiness.Client.SoftSerial;
                    returnValue.value.AghsatResult = false;
                    return returnValue;


                }
                ReturnedSaveFuncInfoWithValue<string> s = await GetSoftwareSerialAccountingAsync(token);
                returnValue.AddReturnedValue(s, ReturnedState.NoError, "CheckActivationAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                    49);
                // softSerial is the digits-only form of the stored software serial, while s.value
                // keeps the raw text; the two are passed separately to the code generator.
                var softSerial = Text.RemoveNoNumbers(s.value, "").Trim();
                // If the awaited result is null, lkSer becomes null and the next line keeps it
                // null.
                var lkSer = (await GetLkSerialAsync(token))?.value.ToString();
                lkSer = lkSer != null ? Text.RemoveNoNumbers(lkSer, "")?.Trim() : null;
                // A missing or unparsable lock serial is stored with 0 passed as the default
                // value.
                returnValue.value.LkSerial = PacketParser.Utilities.ParseToLong(lkSer, 0);
                // This code is computed once here, and the later comparison after the activation
                // form reuses it instead of working it out again.
                var code = await GetAghsatActivationCodeAsync(s.value, softSerial,0, 0, 0, DateTime.Now, token);
                var lkCode = await GetActivationCodeAsync(Package.aghsat, token);
                returnValue.AddReturnedValue(lkCode, ReturnedState.NoError, "CheckActivationAsync",
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                    55);
                if (lkCode.value == code.value)
                {
                    
                    returnValue.value.AghsatResult = true;
                    return returnValue;
                }
                else
                {
                    
                    // On a mismatch the stored activation code is cleared before the demo state is
                    // read again.
                    returnValue.AddReturnedValue(await SetActivationCodeAsync("", Package.aghsat, token),
                        ReturnedState.NoError, "CheckActivationAsync",
                        "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                        63);
                    demoInfo = await CheckDemoAsync(Package.aghsat, token);
                    returnValue.AddReturnedValue(demoInfo, ReturnedState.NoError, "CheckActivationAsync",
                        "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                       65);

                    // Only a demo lock gets the fixed serial number written for the package.
                    if (demoInfo.value.IsDemo)
                    {
                        returnValue.AddReturnedValue(await SetSerialNumberAsync(1234567890, Package.aghsat,token), ReturnedState.NoError, "CheckActivationAsync",
                            "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                            67);
                    }

                    // The stored software serial is cleared before the activation code is read
                    // back.
                    await SetSoftwareSerialAccounting("",token);
                    lkCode = await GetActivationCodeAsync(Package.aghsat, token);
                    returnValue.AddReturnedValue(lkCode, ReturnedState.NoError, "CheckActivationAsync",
                        "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                        70);
                    // An empty stored code at this point ends the check as not active, without
                    // showing the form.
                    if (string.IsNullOrEmpty(lkCode.value))
                    {
                        returnValue.value.AghsatResult = false;
                        return returnValue;
                    }

                    lKInfo = await GetLockInformationAsync(Package.aghsat, token);
                    returnValue.AddReturnedValue(lKInfo, ReturnedState.NoError, "CheckActivationAsync",
                        "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                        79);
                    var lKlkInfo = await GetLkInfoAsync(token);
                    returnValue.AddReturnedValue(lKlkInfo, ReturnedState.NoError, "CheckActivationAsync",
                        "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                        81);
                    // When the lock's information lacks HasSpecialQest, the code is cleared again
                    // and an error stating that the sub-package is not enabled on the hardware
                    // lock is added before returning.
                    if (!lKlkInfo.value.HasSpecialQest)
                    {
                        returnValue.AddReturnedValue(await SetActivationCodeAsync("", Package.aghsat, token),
                        ReturnedState.NoError, "CheckActivationAsync",
                        "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                        84);
                        returnValue.AddError("زیر بسته ی قسط و وام بر روی قفل سخت افزاری شما فعال نمی باشد", "CheckActivationAsync",
                            "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                            85);
                        return returnValue;
                    }

                    // The form receives the package object that now holds the lock serial, and its
                    // boolean result picks between re-checking and failing.
                    if (ClientManagerInstance.ShowActivationForm(returnValue.value, Package.aghsat))
                    {
                        lkCode = await GetActivationCodeAsync(Package.aghsat, token);
                        returnValue.AddReturnedValue(lkCode, ReturnedState.NoError, "CheckActivationAsync",
                            "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                            92);
                        // Success needs both the code entered through the form to equal the code
                        // computed earlier and CheckDaysAsync to return true.
                        var days = await CheckDaysAsync(Package.aghsat, token);
                        returnValue.AddReturnedValue(days,ReturnedState.NoError, "CheckActivationAsync",
                            "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                            94);
                        if (lkCode.value == code.value && days.value)
                        {
                            returnValue.value.AghsatResult = true;
                            return returnValue;
                        }
                        else
                        {
                            returnValue.AddReturnedValue(await SetActivationCodeAsync("", Package.aghsat, token),
                                ReturnedState.NoError, "CheckActivationAsync",
                                "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                                102);
                            // The CRM event gets the lock serial text joined to the digits-only
                            // software serial. For example, "12345" and "678" give "12345678", and
                            // a null lkSer gives just "678".
                            FireOnProcessCrm(lkSer + softSerial);
                            // This branch does not return here; control reaches the final return
                            // with AghsatResult false.
                            returnValue.value.AghsatResult = false;


                        }
                    }
                    else
                    {
                        returnValue.AddReturnedValue(await SetActivationCodeAsync("", Package.aghsat, token),
                            ReturnedState.NoError, "CheckActivationAsync",
                            "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                            109);
                        // Declining the form clears the code, raises the same CRM event and
                        // reports not active.
                        FireOnProcessCrm(lkSer + softSerial);
                        returnValue.value.AghsatResult = false;
                        return returnValue;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception is logged and recorded on returnValue, and the method still
                // returns it with whatever value fields had been set before the failure.
                Log.Error(ex, "");
                returnValue.AddReturnedValue(ex, "", "CheckActivationAsync",
                     "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\LkService\\AghsatLkActivatorBusiness.cs",
                     120);
            }

            return returnValue;

        }
    }
}
