/*
 * Reads a lock object through TINYLib and checks its serial number against the lock information
 * stored for a package, then reports the lock's error code. CheckLockAsync calls SetTiny up to
 * three times with different passwords and uses the first object that reports no error; if all
 * three fail, it uses the third one. It strips the serial down to a number and compares it with
 * the stored LkSerial. It then saves the serial through LKBusiness and turns the lock's error code
 * into either a returned value or an error. A StringBuilder collects trace markers throughout, but
 * they are only logged if an exception occurs.
 */
using Newtonsoft.Json;
using FenviRel.Properties;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.LkService;
using System.Text;
using TINYLib;

namespace FenviRel.Business
{

    public class Demo
    {
        /// <summary>
        /// Sets the properties in a fixed order and logs after each one, so the log shows how far
        /// setup got before any exception.
        /// </summary>
        static ReturnedSaveFuncInfoWithValue<Tiny> SetTiny(bool initialize, string userPassWord, bool showTinyInfo)
        {

            ReturnedSaveFuncInfoWithValue<Tiny> result = new ReturnedSaveFuncInfoWithValue<Tiny>();
            try
            {
                Tiny tiny = new TinyClass();
                tiny.Initialize = initialize;
                WebErrorLog.Instance.Information("Initialize OK");
                tiny.UserPassWord = userPassWord;
                WebErrorLog.Instance.Information("UserPassWord OK");
                tiny.ShowTinyInfo = showTinyInfo;
                WebErrorLog.Instance.Information("showTinyInfo OK");
                // The object is returned even when TinyErrCode reports an error, so the caller can
                // still inspect it.
                result.value = tiny;

                if (tiny.TinyErrCode != 0)
                {

                    result.AddError("TinyErrCode" + userPassWord.Substring(0, 4) + ":" + tiny.TinyErrCode, nameof(SetTiny));
                }
                else
                {
                    result.AddInformation("SetTiny" + userPassWord.Substring(0, 4) + " Succsess tinyErrorCode :" + tiny.TinyErrCode);
                }
            }
            catch (Exception ex)
            {
                // An exception leaves value unset and is recorded as an error on the result
                // instead of being thrown.
                WebErrorLog.Instance.StartLog(ex);
                result.AddError("" + ex, nameof(SetTiny));
            }
            return result;
        }



        public static async Task<ReturnedSaveFuncInfoWithValue<string>> CheckLockAsync(string version, Package package, bool ignoreHttpExceptions, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> returnedSaveFuncInfoWithValue = new ReturnedSaveFuncInfoWithValue<string>();

            // The using declaration disposes the monitor when the method exits, on every path
            // including the catch.
            using var jm = new JaegerMonitor(nameof(CheckLockAsync));
            StringBuilder strBuild = new StringBuilder();
            try
            {

                strBuild.Append($"NewLockService_version:{version}/package:{package}/ignoreHttpExceptions:{ignoreHttpExceptions}");

                Tiny tiny = new TinyClass();
                // Later attempts run only if the previous attempt reported an error, so at most
                // three objects are configured.
                ReturnedSaveFuncInfoWithValue< Tiny> tinyReturedInfo = SetTiny(true, "TINY_USER_PASSWORD_1", true);
                strBuild.AppendLine("Line__1");
                if (tinyReturedInfo.HasError)
                { strBuild.Append( $"SetInstance:1/error:{tinyReturedInfo.ErrorMessage}");}
                else{tiny = tinyReturedInfo.value;}

                strBuild.AppendLine("Line__20");
                if (tinyReturedInfo.HasError)
                {
                    strBuild.AppendLine("Line__3");
                    tinyReturedInfo =  SetTiny(true, "TINY_USER_PASSWORD_2", true);
                    if (tinyReturedInfo.HasError)
                    {strBuild.Append($"SetInstance:2/error:{ tinyReturedInfo.ErrorMessage}");}
                    else { tiny = tinyReturedInfo.value; }  
                }

                strBuild.AppendLine("Line__21");
                if (tinyReturedInfo.HasError)
                {
                    strBuild.AppendLine("Line__4");
                    tinyReturedInfo = SetTiny(true, "TINY_USER_PASSWORD_3", true);
                    if (tinyReturedInfo.HasError){strBuild.Append($"SetInstance:3/error:{tinyReturedInfo.ErrorMessage}");}
                    // Unlike the first two attempts, this one takes the value even when the result
                    // reports an error.
                    tiny = tinyReturedInfo.value; 
                }

                var tempSerialNumberString = tiny.SerialNumber;
                tempSerialNumberString = Text.RemoveNoNumbers(tempSerialNumberString);
                // The digits left from SerialNumber become tempserial, which is compared with the
                // stored serial below.
                long tempserial = Utilities.ParseToLong(tempSerialNumberString);
                strBuild.AppendLine($"tempserial:{tempserial}");
                var lkInfo = await EnvironmentBusiness.GetLockInformationAsync(package, token).ConfigureAwait(false);
                strBuild.AppendLine($"lkInfo:{Json.ToStringJson(lkInfo)}");
                // This branch runs only when both serials are positive and they differ. For
                // example, a stored LkSerial of 5000 and a tempserial of 1234 take it, but a
                // tempserial of 0 skips it.
                if (lkInfo.LkSerial > 0 && lkInfo.LkSerial != tempserial && tempserial > 0)
                {
                    // A new software serial is generated only for the Accounting and Hozoor
                    // packages, and only when the error code is zero or negative.
                    if (tiny.TinyErrCode <= 0)
                    {if (package == Package.Accounting){  await SoftwareSerialManager.Generate_SoftwareSerial_AccountingAsync(version, token).ConfigureAwait(false); }
                        if (package == Package.Hozoor) { await SoftwareSerialManager.Generate_SoftwareSerial_HozorAsync(version, token).ConfigureAwait(false); }
                            returnedSaveFuncInfoWithValue.AddReturnedValue(await LKBusiness.SetSerialNumberAsync(lkInfo, tempserial, package, token).ConfigureAwait(false));
                        returnedSaveFuncInfoWithValue.AddInformation("Changed Lock");
                    }
                }
                returnedSaveFuncInfoWithValue.AddReturnedValue(await LKBusiness.SetSerialNumberAsync(lkInfo, tempserial, package, token).ConfigureAwait(false));
                // The caller gets the error code as text. A code of 0 returns with no error added.
                returnedSaveFuncInfoWithValue.value = tiny.TinyErrCode.ToString();
                if (tiny.TinyErrCode == 0) { return returnedSaveFuncInfoWithValue; }
                else if (tiny.TinyErrCode == 1 && lkInfo.LkSerial <= 0)
                {
                    lkInfo.IsDemo = true;
                    returnedSaveFuncInfoWithValue.AddReturnedValue(await LKBusiness.SetSerialNumberAsync(lkInfo, tempserial, package, token).ConfigureAwait(false));
                    returnedSaveFuncInfoWithValue.AddError(default(EnSystem), Resources.TinyError ?? "");
                }
                else
                { returnedSaveFuncInfoWithValue.AddError(default(EnSystem), Resources.TinyError ?? ""); }
                tiny = null;
                lkInfo = null;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception exa)
            {
                // The trace and up to two levels of inner exception messages are attached to the
                // result and written to the log.
                strBuild.AppendLine($"exception:{exa.Message}\r\n" +
                    $"InnerException:{exa?.InnerException?.Message}\r\n" +
                    $"InnerInnerException:{exa?.InnerException?.InnerException?.Message}");
                returnedSaveFuncInfoWithValue.AddReturnedValue(exa, strBuild.ToString());
                WebErrorLog.Instance.StartLog(exa, strBuild.ToString());
            }
            return returnedSaveFuncInfoWithValue;
        }

    }
}
