/*
 * Relays local-setting lookups between a separate client hub and the clients connected to this
 * accounting hub. A request that reaches GetAsync is broadcast to every connection here as
 * "OnGetAsync". An accounting client answers by invoking GetResponseAsync, which passes the answer
 * to LocalSettingClientHub.Server when that is set. Each connect, disconnect, ping or response
 * runs SetServer, which overwrites the static instance and client set, so the most recent of these
 * decides what Server and the broadcast target point to.
 */
using Microsoft.AspNetCore.SignalR;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

using Serilog;

namespace IssabelCore.SignalRHub.AccountingHub.LocalSetting
{
    public class LocalSettingAccountinHub : Hub
    {
        /// <summary>
        /// Static so that another hub, running on its own instance, can reach this one through
        /// Server; it stays null until some invocation here has run SetServer.
        /// </summary>
        private static LocalSettingAccountinHub _server;
        private static IHubCallerClients _client;
        public static LocalSettingAccountinHub Server => _server;

        private void SetServer(LocalSettingAccountinHub server)
        {
            try
            {
                _client = Clients;
                _server = server;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Answers only the calling connection and returns true even when the send fails; the
        /// failure is only logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor();
            {
                ReturnedSaveFuncInfo res = new();
                try
                {
                    SetServer(this);
                    await _client.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    res.AddReturnedValue(e, "", nameof(PingPong));
                }
                return true;
            }
        }

        public override async Task OnConnectedAsync()
        {
            using (var monitor = new JaegerMonitor())
            {

                try
                {
                    SetServer(this);
                    await base.OnConnectedAsync();
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using (var monitor = new JaegerMonitor())
            {

                try
                {
                    SetServer(this);
                    await base.OnDisconnectedAsync(exception);
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, "");
                }
            }
        }

        /// <summary>
        /// Called through Server by other code rather than by a client, so it relies on _client
        /// captured by an earlier SetServer; the key, token and transaction name go out as three
        /// message arguments in that order.
        /// </summary>
        public async Task GetAsync(string key, CancellationToken token, string tranName)
        {
            try
            {
                await _client.All.SendAsync("OnGetAsync", key,token,tranName);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }
          
        /// <summary>
        /// Invoked by an accounting client with its answer; when no client hub instance is stored
        /// yet, the answer is dropped without a reply.
        /// </summary>
        public async Task GetResponseAsync(string e)
        {
            try
            {
                SetServer(this);
                if (LocalSettingClientHub.Server is null)
                    return;
                await LocalSettingClientHub.Server.GetAsyncResponse(e);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }
    }
}
