/*
 * Takes customer-title requests from client connections, passes them to
 * CusTitelAccountingHub.Server, and sends the answers back to the requester. Each request method
 * registers this instance and stores Clients.Caller in a static field before forwarding. When the
 * accounting hub later calls GetAllResponseAsync or GetResponseAsync on Server, the reply goes to
 * that stored proxy. The stored caller is static and replaced on every request, so a reply goes to
 * the connection that made the latest request of that kind. If the accounting hub has no
 * registered instance, the request is dropped.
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
    public class CusTitelClientHub : Hub
    {
        /// <summary>
        /// Instance last registered by SetServer, read by CusTitelAccountingHub through Server.
        /// </summary>
        private static CusTitelClientHub _server;
        private static IHubCallerClients _clients;
        /// <summary>
        /// Connection that made the latest GetAllAsync request; GetAllResponseAsync sends to it.
        /// </summary>
        private static IClientProxy _getAllCaller;
        /// <summary>
        /// Connection that made the latest GetAsync request; GetResponseAsync sends to it.
        /// </summary>
        private static IClientProxy _getCaller;

        public static CusTitelClientHub Server => _server;

        /// <summary>
        /// Public here, unlike the accounting hub's version; it overwrites both static fields on
        /// every call.
        /// </summary>
        public void SetServer(CusTitelClientHub client)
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
        /// Registers this instance and answers the calling connection with PingPongAsync; always
        /// returns true, with failures only logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor();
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
        /// Unlike the accounting hub, connecting does not register this instance; only PingPong and
        /// the two request methods set Server.
        /// </summary>
        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Called by the accounting hub on Server; sends the list as OnGetAllAsync to the stored
        /// caller. If no GetAllAsync has run yet, the proxy is null and the exception is only
        /// logged.
        /// </summary>
        public async Task GetAllResponseAsync(List<WebCusTitle> e)
        {
            try
            {
                await _getAllCaller.SendAsync("OnGetAllAsync", e);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }

        public async Task GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Stored before the Server check, so it is replaced even when the request is then
                // dropped.
                _getAllCaller = Clients.Caller;
                if (CusTitelAccountingHub.Server == null)
                    return;
                await CusTitelAccountingHub.Server.GetAllAsync(status, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Single-item reply path, sent as OnGetAsync to the connection stored by GetAsync.
        /// </summary>
        public async Task GetResponseAsync(WebCusTitle e)
        {
            try
            {
                await _getCaller.SendAsync("OnGetAsync", e);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }

        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Captured before forwarding so the later reply, which arrives on a different hub
                // call, knows where to go.
                _getCaller = Clients.Caller;
                if (CusTitelAccountingHub.Server == null)
                    return;
                await CusTitelAccountingHub.Server.GetAsync(guid, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
