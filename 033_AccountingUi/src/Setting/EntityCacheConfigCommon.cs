/*
 * Connects the current context's client to one or more SignalR hubs and returns the login outcome
 * wrapped in a result object. The single-argument overload checks the current cashier's exchange
 * flag, loads web-service settings, supplies a default hub when none is listed, and passes the
 * stored credentials and assembly version to the second overload. That overload builds one client
 * configuration per hub address and hands the whole list to the context cache's connect call. Both
 * overloads share one static cancellation source, so a new attempt cancels any earlier one.
 * Exceptions are logged and stored in the result rather than thrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Setting
{
    public static class EntityCacheConfigCommon
    {
        #region Variables

        /// <summary>
        /// Replaced on every connect attempt; cancelling it aborts whichever connect is still
        /// pending.
        /// </summary>
        private static CancellationTokenSource _connectToken = new CancellationTokenSource();

        #endregion Variables
        
        #region Methods

        public static async Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> ConnectAsync(string contextGuid)
        {
            var res = new ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>();
            try
            {
                await Task.Delay(1000);

                var cashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid);

                bool? npVariableParentEnable = cashier?.Settings?.OtherSettings?.IXRIVANEnable;
                // A null anywhere in the settings chain counts the same as false, so the
                // connection is refused.
                if (npVariableParentEnable != true)
                {
                    res.value = new LoginResponseEventArgs() { Status = EnLoginResult.Unknown, LoginResultMessage = $"تیک مربوط به تبادلات برای کاربر جاری غیر فعال میباشد." };
                    // Refusing the connection also stops any in-flight attempt and disposes the
                    // context's buffer.
                    _connectToken?.Cancel();

                    EntityCache.ClsCache.GetCache(contextGuid).DisposeBuffer();

                    return res;
                }
                
                var setting = await EntityCache.Business.LocalSettingBusiness.GetWebServiceSettingsAsync(contextGuid);
                
                if (setting != null)
                    if (setting.SignalRUrlList == null || setting.SignalRUrlList.Count <= 0)
                    {
                        setting.SignalRUrlList = new List<string>() { "http://www.hub.example:8040/HubCore" };
                    }

                string userName = setting.NPACCUserName;
                string password = setting.NPACCPassword;
                string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                res.AddReturnedValue(await ConnectAsync(contextGuid, userName
                    , password, setting.SignalRUrlList, version));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Every config carries the same credentials, source and serials; only the URL differs, so
        /// three hub addresses yield three configs.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> ConnectAsync(string contextGuid, string userName, string password, IEnumerable<string> signalRHubs, string version, bool ignoreCashierGuidEmpty = false)
        {
            var res = new ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>();

            try
            {
                var clsCache = EntityCache.ClsCache.GetCache(contextGuid);
                var clientConfigList = new List<ClientConfig>();
                // The serial stays 0 when the context's source is Service.
                long lkSerial = 0;
                if (EntityCache.ClsCache.GetCache(contextGuid).Source != ENSource.Service)
                    lkSerial = (await EntityCache.Business.LkService.LkActivatorBaseBusiness.GetLkSerialAsync(contextGuid)).value;

                foreach (var url in signalRHubs)
                {
                    clientConfigList.Add(new ClientConfig()
                    {
                        UserName = userName,
                        Password = password,
                        Source = clsCache.Source,

                        DbGuid = await EntityCache.Business.LocalSettingBusiness.GetDbGuidAsync(contextGuid),
                        Version = version,
                        CompressedMode = ENCompressedMode.None,
                        LkSerial = lkSerial,
                        CpuSerial = PacketParser.Utilities.UniqueIdentifier(),
                        Url = url,
                        CashierGuid = EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierGuid(contextGuid),
                        ClientContextGuid = contextGuid,
                    });
                }

                _connectToken?.Cancel();

                // The token cancels itself after 60 seconds, capping the whole connect call.
                _connectToken = new CancellationTokenSource(60000); //60Sec.
                var cancellationToken = _connectToken.Token;

                // With no hub URLs, an empty first user name or no cache, nothing is connected and
                // the result is returned without a value.
                if (clientConfigList.Any() && !string.IsNullOrEmpty(clientConfigList.FirstOrDefault()?.UserName) && clsCache != null)
                    res.AddReturnedValue(await clsCache.ConnectAsync(EnConnectionType.User, clientConfigList, cancellationToken, ignoreCashierGuidEmpty));

                clsCache = null;
                clientConfigList = null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, ""); res.AddReturnedValue(ex);
            }
            return res;
        }

        #endregion Methods
    }
}
