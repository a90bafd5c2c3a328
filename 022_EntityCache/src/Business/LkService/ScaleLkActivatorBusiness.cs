/*
 * Decides whether the scale package of the hardware lock is activated, and fills an
 * AccountingPackageClass with the software serial, lock serial and scale number it finds.
 * CheckActivationAsync tries four routes in order. First, a client connection, used when the demo
 * check reports a nonzero error code outside demo mode. Second, the demo form when the package is
 * in demo. Third, a comparison of the stored activation code with one computed from the software
 * and lock serials. Last, the activation form. Each step's result is merged into the returned
 * object through AddReturnedValue, so callers read errors from it rather than from thrown
 * exceptions.
 */
namespace EntityCache.Business.LkService
{
    using EntityCache.Business.LkService.Interfaces;
    using PacketParser;
    using PacketParser.Assistance;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.LkService;
    using static PacketParser.ResourceManagement;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Scale activator; the check, storage, server and event helpers it calls come from
    /// LkActivatorBaseBusiness.
    /// </summary>
    public class ScaleLkActivatorBusiness : LkActivatorBaseBusiness
    {
        public ScaleLkActivatorBusiness(string contextGuid, ENSource source,
            ILkClientManager instance) : base(contextGuid, source, instance)
        {
        }


        /// <summary>
        /// تابع بررسی فعال سازی قفل سخت افزاری ترازو
        /// </summary>
        /// <param name="owner">مرجع رابط گرافیکی برنامه جاری</param>
        /// <param name="token">توکن مربوط به کنسل کردن عملیات</param>
        /// <returns>نتیجه عملیات</returns>
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                // The package object is created before any check, so later branches can set its
                // fields without null checks.
                ret.value = new AccountingPackageClass();
                var checkDemoResult = await CheckDemoAsync(Package.Scale, token);
                ret.AddReturnedValue(checkDemoResult);
                var lockInformation = await GetLockInformationAsync(Package.Scale, token);
                ret.AddReturnedValue(lockInformation);

                // The connection route runs only when TinyErrorCode is neither null, empty nor "0"
                // and the lock is not in demo mode. For example, a code of "3" with IsDemo false
                // enters, while "0" or "" moves straight to the demo check.
                if (checkDemoResult.value.TinyErrorCode != "0" && !string.IsNullOrEmpty(checkDemoResult.value.TinyErrorCode) && !lockInformation.value.IsDemo)
                {
                    var perClient = new LkPreClientConnectBusiness(ContextGuid);
                    var connectResult = await perClient.ConnectAsync(ClientManagerInstance, owner, Package.Scale);

                    // The stored client setting decides how a failed connection is handled: with
                    // "1" it is reported with the brand URLs and the kill event is raised, while
                    // any other value lets it fall through to the demo and local checks.
                    var portSetting = await GetClientSetAsync(Package.Scale, token);
                    ret.AddReturnedValue(portSetting);
                    if (!connectResult && portSetting.value == "1")
                    {
                        List<string> s = new List<string> { "http://" + ResourceManagement.TextBrandResourceManagement.Url1, "http://" + ResourceManagement.TextBrandResourceManagement.Url2, "http://" + ResourceManagement.TextBrandResourceManagement.Url3 };
                        FireOnProcessMessage(s);
                        ret.AddError("خطای کد 1 قفل سخت افزاری. 101");
                        FireOnKillProcess(owner, ret);
                    }
                    else if (connectResult)
                    {
                        // After a successful connection the client setting is stored as "1", so a
                        // later failed connection takes the error branch above. Serials and scale
                        // number come from the connected client, with LkSerial 0 when there is no
                        // client.
                        ret.AddReturnedValue(await SetClientSetAsync(Package.Scale, "1", token));
                        ret.value.SoftwareSerial = perClient?.Client?.SoftSerial;
                        ret.value.LkSerial = perClient?.Client?.LkSerial ?? 0;
                        ret.value.ScaleNumber = perClient?.Client?.ScaleNo;
                        return ret;
                    }

                }

                if (checkDemoResult.value.IsDemo)
                {
                    // The demo route returns either way. Accepting the demo form rereads the lock
                    // information and writes it back with scale number "01"; cancelling adds an
                    // error, raises the kill event and leaves the scale number empty.
                    List<string> s = new List<string> { "http://" + ResourceManagement.TextBrandResourceManagement.Url1, "http://" + ResourceManagement.TextBrandResourceManagement.Url3, "http://" + ResourceManagement.TextBrandResourceManagement.Url2 };
                    FireOnProcessMessage(s);
                    if (ClientManagerInstance.ShowDemoForm(Package.Scale))
                    {
                        var lockInformationResult = await GetLockInformationAsync(Package.Scale, token);
                        ret.AddReturnedValue(await SetLockInformationAsync(lockInformationResult.value, Package.Scale, token));
                        ret.value.ScaleNumber = "01";
                        return ret;
                    }
                    ret.AddError("لغو فعالسازی توسط کاربر 102");
                    FireOnKillProcess(owner, ret);
                    ret.value.ScaleNumber = "";
                    return ret;
                }


                var softSerialResult = await GetSoftwareSerialScaleAsync(token);
                ret.AddReturnedValue(softSerialResult);
                var softwareSerialScale = Text.RemoveNoNumbers(softSerialResult.value).Trim();

                lockInformation = await GetLockInformationAsync(Package.Scale, token);
                // A lock serial of zero or less ends the check with an error and an empty scale
                // number, before the TCP server is started.
                if (lockInformation.value.LkSerial <= 0)
                {
                    ret.AddError("باید یک فکری برای فعالسازی ترازو بشه به شکلی که :\r\n1-نرم افزار حسابداری یا باجه بدون نیاز به فعال کردن فقط بتونه مطلع بشه که آیا زیر بسته ترازو فعال هسا یا خیر\r\n2-زیر بسته ترازو در صورتی که فعال نشد نباید برنامه باجه یا اکتیویشین بسته بشه به عبارتی استفاده از توابلغ ذیل غیر مجاز است:-process.Kill-Thread.Kill-Application.Kill ,...");
                    ret.value.ScaleNumber = "";
                    return ret;
                }

                // From here the TCP server is running; the two failing paths below stop it, while
                // the successful returns leave it running.
                LkServerTcpBusiness.StartServer(ContextGuid, Package.Scale);
                var lkSerialResult = await GetLkSerialAsync(token);
                var lkSerialScale = Text.RemoveNoNumbers(lkSerialResult.value.ToString(), "").Trim();
                ret.value.LkSerial = PacketParser.Utilities.ParseToLong(lkSerialScale);

                var scaleNoResults = await GetScaleNoAsync(token);
                ret.value.ScaleNumber = scaleNoResults.value;

                // The expected code comes from the cleaned software and lock serials. Activation
                // needs it to equal the stored code exactly, by ordinal string comparison, and
                // CheckDaysAsync to report true.
                var activationCode = await GetScaleActivationCodeAsync(softwareSerialScale, lkSerialScale, token);
                var checkDay = await CheckDaysAsync(Package.Scale, token);
                ret.AddReturnedValue(checkDay);
                var scaleActivation = await GetActivationCodeAsync(Package.Scale, token);
                ret.AddReturnedValue(scaleActivation);

                if (scaleActivation.value == activationCode.value && checkDay.value)
                {
                    var scaleNo = await GetScaleNoAsync(token);
                    ret.AddReturnedValue(scaleNo);
                    ret.value.ScaleNumber = scaleNo.value;
                    // On success LkSerial is replaced by the number parsed from the activation
                    // code, overwriting the value taken from the lock serial above.
                    ret.value.LkSerial = PacketParser.Utilities.ParseToLong(scaleActivation.value, 0);
                    return ret;
                }

                // If the user confirms the activation form, the day check and stored code are read
                // again so that a code entered in the form is compared; the expected code is not
                // recomputed.
                if (ClientManagerInstance.ShowActivationForm(ret.value, Package.Scale))
                {
                    checkDay = await CheckDaysAsync(Package.Scale, token);
                    scaleActivation = await GetActivationCodeAsync(Package.Scale, token);
                    ret.AddReturnedValue(scaleActivation);
                    if (scaleActivation.value == activationCode.value && checkDay.value)
                    {
                        var scaleNo = await GetScaleNoAsync(token);
                        ret.AddReturnedValue(scaleNo);
                        ret.value.LkSerial = PacketParser.Utilities.ParseToLong(activationCode.value, 0);
                        ret.value.ScaleNumber = scaleNo.value;
                        return ret;
                    }
                    // On failure the server is stopped and the CRM event receives the lock serial
                    // joined to the software serial; for example "123" and "456" give "123456".
                    LkServerTcpBusiness.StopServer();
                    FireOnProcessCrm(lkSerialScale + softwareSerialScale);
                    return ret;
                }

                LkServerTcpBusiness.StopServer();
                FireOnProcessCrm(lkSerialScale + softwareSerialScale);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and merged into the result, so the caller still receives
                // ret with whatever fields were set before the failure.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
