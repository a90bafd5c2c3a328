/*
 * Builds login settings for one or more hub connections and starts the connection through the
 * per-context cache. The short ConnectAsync first checks the current cashier's exchange flag, then
 * loads the web service settings, the stored credentials and this assembly's version, and passes
 * them to the full overload. That overload builds one ClientConfig per hub URL, replaces the
 * shared cancellation source and calls the cache's ConnectAsync. Both overloads log exceptions and
 * add them to the returned result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Connection;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using PacketParser.BusinessLayer;

namespace AccountingUi.Setting
{
    public static class EntityCacheConfigCommon
    {
        /// <summary>
        /// Shared by every call. Each new connect attempt cancels the token of the previous one, so
        /// only the latest attempt goes on running.
        /// </summary>
        private static CancellationTokenSource _connectToken = new CancellationTokenSource();

        #region Connect(Login) With Common Settings

        /// <summary>
        /// تابع ورود یا اتصال. باید تمام اطلاعات از ثبت نام و تنظیمات گرفته شوند
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> ConnectAsync(string contextGuid)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>();
            try
            {
                // قبلا یه کاربری وارد شده بوده، یک زمانی بعنوان تاخیر اعمال میکنیم
                await Task.Delay(1000);
                
                var cachedCurrentCashierBusiness = await CashierBusiness.GetCurrentCashierAsync(contextGuid, cmdText: "");
                // The "!= true" test covers several cases at once. A null cashier, null settings
                // or a false flag all return the NPACCEnbale status without trying to connect.
                if (cachedCurrentCashierBusiness?.Settings?.OtherSettings?.NPACCEnable != true)
                {
                    ret.value = new LoginResponseEventArgs
                    {
                        Status = PacketParser.Entities.EnLoginResult.NPACCEnbale,
                        LoginResultMessage = "تیک مربوط به تبادلات برای کاربر جاری غیر فعال میباشد."
                    };
                    // This is an early exit. The value is set but no exception is added to ret.
                    return ret;
                }

                var webServiceSettings = await LocalSettingBusiness.GetWebServiceSettingsAsync(contextGuid);
                if (webServiceSettings != null)
                {
                    // for checking raw settings
                    // دو تا خالی وقتی تنظیماتو ریست کنن میخوام بتونه ری کانکت بزنه
                    if (webServiceSettings.SignalRUrlList == null || webServiceSettings.SignalRUrlList.Count <= 0)
                        webServiceSettings.SignalRUrlList = new List<string>
                        {
                            "http://www.hub-server.example:8040/HubCore"
                        };
                }

                // The credentials come from the local web service settings, not from the cashier
                // record.
                var userName = webServiceSettings.NPACCUserName;
                var password = webServiceSettings.NPACCPassword;

                // The executing assembly's full version string is sent to the server as the client
                // version.
                var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // AddReturnedValue merges the inner overload's result into ret, including its
                // value or any errors.
                ret.AddReturnedValue(await ConnectAsync(contextGuid, userName, password, webServiceSettings.SignalRUrlList,
                    version));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e,"");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// تابع ورود یا اتصال. باید تمام اطلاعات از لاگین و تنظیمات گرفته شوند
        /// </summary>
        /// <param name="ignoreCashierGuidEmpty">برای این بود که وقتی نخته صندوق هم هنوز باز نشده، مثلا در صفحه شروع نوسازه که کش هنوز مقدار نگرفته باشه</param>
        public static async Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> ConnectAsync(string contextGuid,
            string userName, string password, IEnumerable<string> signalRHubs, string version, bool ignoreCashierGuidEmpty = false)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>();
            try
            {
                var cache = ClsCache.GetCache(contextGuid);

                var configList = new List<ClientConfig>();

                // Each hub URL gets its own config, and the configs differ only in Url. If
                // signalRHubs is empty the list stays empty, no connect call is made, and ret
                // comes back without a value.
                foreach (var url in signalRHubs)
                {
                    var config = new ClientConfig()
                    {
                        UserName = userName,
                        Password = password,
                        Source = cache.Source,
                        DbGuid = await LocalSettingBusiness.GetDbGuidAsync(contextGuid),
                        Version = version,
                        CompressedMode = PacketParser.Entities.ENCompressedMode.Both,
                        LkSerial = FormCustom.RegistryManager.GetLkSerial(),
                        CpuSerial = "",
                        HardSerial = "",
                        Url = url,
                        CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                        ClientContextGuid = contextGuid
                    };
                    
                    configList.Add(config);
                }

                // Cancelling first stops any attempt that is still running before its source is
                // replaced.
                _connectToken?.Cancel();
                // The new source cancels itself after 60000 ms, which limits the whole connect
                // call to one minute.
                _connectToken = new CancellationTokenSource(60000);
                var cancellationToken = _connectToken.Token;

                // The cache is asked to connect only if there is at least one config and the first
                // config's user name is not empty. Otherwise ret is returned unchanged.
                if (configList.Any() && !string.IsNullOrEmpty(configList.FirstOrDefault()?.UserName) && cache != null)
                    ret.AddReturnedValue(await cache.ConnectAsync(configList, cancellationToken, ignoreCashierGuidEmpty));

            }
            catch (Exception e)
            {
                // The exception is logged with an empty message template and then stored in ret,
                // so the caller must check the result.
                Serilog.Log.Error(e,"");
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        #endregion
    }
}
