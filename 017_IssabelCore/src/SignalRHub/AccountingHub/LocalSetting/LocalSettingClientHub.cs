/*
 * Front end for setting lookups by string key. GetAsync records the calling connection and
 * forwards the key to LocalSettingAccountinHub.Server. GetAsyncResponse then sends the resulting
 * string to that recorded caller as OnGetAsync. Server is set only by PingPong and GetAsync, not
 * on connect. The caller proxy is static and shared, while the captured clients are held per
 * instance.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.LocalSetting
{
    public class LocalSettingClientHub : Microsoft.AspNetCore.SignalR.Hub
    {
        private static LocalSettingClientHub _server;
        public static LocalSettingClientHub Server
        {
            get
            {
                return _server;
            }
        }

        /// <summary>
        /// An instance field, unlike the static ones in the other hubs. It is read only by
        /// PingPong, right after SetServer has filled it on the same instance.
        /// </summary>
        private Microsoft.AspNetCore.SignalR.IHubCallerClients _client;
        /// <summary>
        /// Overwritten by every GetAsync, so a reply reaches the connection that asked last. It is
        /// null before the first GetAsync.
        /// </summary>
        private static IClientProxy _getCaller;
        private void SetServer(LocalSettingClientHub server)
        {
            try
            {
                _client = (Microsoft.AspNetCore.SignalR.IHubCallerClients)Clients;
                _server = server;
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        public async Task<bool> PingPong(string message)
        {
            using (var monitor = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    SetServer(this);

                    // Answers only the connection that pinged. The method returns true even if
                    // this send fails.
                    await _client.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception e) { Log.Error(e, ""); res.AddReturnedValue(e); }
            }

            return true;
        }


        public override async Task OnConnectedAsync()
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    await base.OnConnectedAsync();

                }
                catch (Exception e) { Log.Error(e, ""); }
            }
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    await base.OnDisconnectedAsync(exception);
                }
                catch (Exception e)
                {
                    // Errors on disconnect go to WebErrorLog instead of Serilog.
                    WebErrorLog.Instance.StartLog(e);
                }
            }
        }

        public async Task GetAsync(string key, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getCaller = Clients.Caller;

                // With no stored accounting-hub instance, the key is not forwarded and the caller
                // never gets a reply.
                if (LocalSettingAccountinHub.Server == null)
                {
                    return;
                }

                await LocalSettingAccountinHub.Server.GetAsync(key, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Runs on the stored instance and passes the string on unchanged. A null _getCaller makes
        /// the send throw, and the exception is logged.
        /// </summary>
        public async Task GetAsyncResponse(string e)
        {
            try
            {
                await _getCaller.SendAsync("OnGetAsync", e);
            }
            catch (Exception e1) { Log.Error(e1, ""); }

        }
    }
}
