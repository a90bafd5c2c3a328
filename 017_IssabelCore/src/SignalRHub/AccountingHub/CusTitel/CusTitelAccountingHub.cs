/*
 * Relays customer-title lookups from CusTitelClientHub to every connection on this hub, and hands
 * their replies back. Each hub instance that connects, disconnects, pings or replies stores itself
 * and its Clients in static fields, so the client hub reaches it through Server. GetAllAsync and
 * GetAsync are called on that stored instance and broadcast through the stored clients. Replies
 * arrive as hub calls from a connection here and are passed to CusTitelClientHub.Server. Until
 * some connection has set Server, client-side requests are dropped.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;

using Serilog;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.CusTitel
{
    public class CusTitelAccountingHub : Hub
    {
        /// <summary>
        /// Instance most recently registered by SetServer, read by the client hub through Server.
        /// </summary>
        private static CusTitelAccountingHub _server;
        /// <summary>
        /// Clients of the instance that last registered; the broadcast methods use this stored
        /// value rather than the Clients of whatever instance they are invoked on.
        /// </summary>
        private static IHubCallerClients _clients;

        public static CusTitelAccountingHub Server => _server;

        /// <summary>
        /// Overwrites both static fields on every call, so the latest connection to connect,
        /// disconnect, ping or reply decides which instance Server returns.
        /// </summary>
        private void SetServer(CusTitelAccountingHub client)
        {
            try
            {
                _clients = this.Clients;
                _server = client;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Registers this instance and sends PingPongAsync with true to the calling connection
        /// only; the result is always true, and a failed send is only logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var momitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            {
                try
                {
                    SetServer(this);

                    await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
            }
            return true;
        }

        /// <summary>
        /// Registering on connect makes Server available as soon as any connection opens on this
        /// hub.
        /// </summary>
        public override async Task OnConnectedAsync()
        {
            using var momitor = new JaegerMonitor();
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

        /// <summary>
        /// Also registers on disconnect; failures here go to WebErrorLog rather than Serilog.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Reached from CusTitelClientHub through Server, not from a connection's own call;
        /// broadcasts OnGetAllAsync with the filter, token and tranName to all connections on this
        /// hub.
        /// </summary>
        public async Task GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAllAsync",
                        status, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Invoked by a connection carrying the list; if no client-hub instance has registered yet
        /// it returns without forwarding.
        /// </summary>
        public async Task GetAllResponseAsync(List<WebCusTitle> e)
        {
            try
            {
                SetServer(this);
                if (CusTitelClientHub.Server == null)
                    return;
                await CusTitelClientHub.Server.GetAllResponseAsync(e);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }

        /// <summary>
        /// Single-item form of GetAllResponseAsync's request side, keyed by guid and sent as
        /// OnGetAsync to all connections.
        /// </summary>
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAsync",
                        guid, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Single-item counterpart of GetAllResponseAsync, forwarding to the client hub's
        /// GetResponseAsync.
        /// </summary>
        public async Task GetResponseAsync(WebCusTitle e)
        {
            try
            {
                SetServer(this);
                if (CusTitelClientHub.Server == null)
                    return;
                await CusTitelClientHub.Server.GetResponseAsync(e);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }
    }
}
