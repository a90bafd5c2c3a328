/*
 * Front end for record lookups by Guid. GetAsync remembers the calling connection and forwards the
 * Guid to KolAccountingHub.Server. When that hub relays the record back, GetAsyncResponse sends it
 * to the remembered caller as OnGetAsync. OnConnectedAsync does not call SetServer, so Server
 * stays null until a client pings or calls GetAsync. Replies that arrive before then are dropped
 * by KolAccountingHub.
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
    public class KolClientHub : Microsoft.AspNetCore.SignalR.Hub
    {
        private static KolClientHub _server;
        private static IHubCallerClients _clients;
        /// <summary>
        /// A single shared slot that each GetAsync overwrites, so concurrent lookups are all
        /// answered to the last caller.
        /// </summary>
        private static IClientProxy _getCaller;
        public static KolClientHub Server
        {
            get
            {
                return _server;
            }
        }

        /// <summary>
        /// Copies the inherited Clients of the current invocation into the static _clients, and
        /// stores the given instance as Server.
        /// </summary>
        public void SetServer(KolClientHub client)
        {
            try
            {
                _clients = (IHubCallerClients)Clients;
                _server = client;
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

                    await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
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
                catch (Exception e) { Log.Error(e, ""); }
            }
        }


        /// <summary>
        /// Invoked on the stored instance by KolAccountingHub. If no GetAsync has run, _getCaller
        /// is null and the send throws, which is logged.
        /// </summary>
        public async Task GetAsyncResponse(WebKol e)
        {
            try
            {
                await _getCaller.SendAsync("OnGetAsync", e);
            }
            catch (Exception e1) { Log.Error(e1, ""); }
        }



        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Saved before the null check, so the caller is kept even when the lookup cannot
                // be forwarded.
                _getCaller = Clients.Caller;

                if (KolAccountingHub.Server == null)
                    return;

                // SetServer ran first, so KolAccountingHub can find this instance when the record
                // comes back.
                await KolAccountingHub.Server.GetAsync(guid, token, tranName);
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

    }
}
