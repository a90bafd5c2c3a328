/*
 * Takes single-record lookups by Guid from KolClientHub and broadcasts them to every connection on
 * this hub as OnGetAsync. The connection that finds the record replies with GetResponseAsync,
 * which hands the WebKol back to KolClientHub.Server. SetServer runs on connect, disconnect, ping
 * and reply. It keeps this instance and its clients in statics so that GetAsync can be called
 * through Server from the other hub.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.Kol
{
    public class KolAccountingHub : Microsoft.AspNetCore.SignalR.Hub
    {
        private static KolAccountingHub _server;
        /// <summary>
        /// Read by GetAsync, which has no SetServer call of its own. It stays null until a
        /// connection has connected, pinged or replied.
        /// </summary>
        private static IHubCallerClients _clients;
        public static KolAccountingHub Server
        {
            get
            {
                return _server;
            }
        }

        private void SetServer(KolAccountingHub client)
        {
            try
            {
                // Clients here is the inherited property, because the static field is named
                // _clients.
                _clients = (IHubCallerClients)Clients;
                _server = client;
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        public async Task<bool> PingPong(string message)
        {
            using (var momitor = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    SetServer(this);

                    await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception e) { Log.Error(e, ""); res.AddReturnedValue(e); }
            }

            return true;
        }


        public override async Task OnConnectedAsync()
        {
            using (var momitor = new JaegerMonitor())
            {
                try
                {
                    SetServer(this);
                    await base.OnConnectedAsync();
                }
                catch (Exception e) { Log.Error(e, ""); }
            }
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }

        }

        /// <summary>
        /// With three payload arguments, the token goes to receivers as the second argument of
        /// OnGetAsync and does not cancel the send.
        /// </summary>
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAsync", guid, token, tranName);
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        /// <summary>
        /// The reply is not matched to a request. The record goes to KolClientHub, which sends it
        /// to its most recent requester. It is dropped if KolClientHub has no stored instance.
        /// </summary>
        public async Task GetResponseAsync(WebKol e)
        {
            try
            {
                SetServer(this);

                if (KolClientHub.Server == null)
                    return;

                await KolClientHub.Server.GetAsyncResponse(e);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }
    }
}
