/*
 * Relays visitor-area requests from one side of SignalR to every connected client and passes the
 * answers on to VisitorAreaClientHub. GetAllAsync and GetAsync broadcast through the static
 * _clients field and do not set it themselves, so a connection, ping or response call must have
 * run SetServer first. The response methods hand their payload to VisitorAreaClientHub.Server and
 * do nothing while that is null. Every method logs its exceptions and does not rethrow them.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace IssabelCore.SignalRHub.AccountingHub.VisitorArea
{
    public class VisitorAreaAccountingHub:  Hub
    {
        /// <summary>
        /// Static so code outside a hub call can reach the instance through Server; each SetServer
        /// call replaces it.
        /// </summary>
        private static VisitorAreaAccountingHub _server;
        public static VisitorAreaAccountingHub Server { get => _server; }
        private static IHubCallerClients _clients;
        /// <summary>
        /// Stores this instance's Clients in the shared static field next to the instance, which is
        /// what the broadcasts later send through.
        /// </summary>
        private void SetServer(VisitorAreaAccountingHub client)
        {
            try
            {
                _clients = this.Clients;
                _server = client;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Refreshes the shared state and sends "PingPongAsync" true to the calling connection
        /// only; it returns true even when the send threw.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using JaegerMonitor momitor = new JaegerMonitor("PingPong");
            var res = new ReturnedSaveFuncInfo();
            try
            {
                this.SetServer(this);
                await _clients.Client(this.Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return true;
        }
        public override async Task OnConnectedAsync()
        {
            using JaegerMonitor momitor = new JaegerMonitor("OnConnectedAsync");
            try
            {
                this.SetServer(this);

                await base.OnConnectedAsync();
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }
        public override async Task OnDisconnectedAsync(Exception? exception)
        {
            try
            {
                this.SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                // Failures during disconnect go to WebErrorLog.Instance, not Serilog.
                var exc = PacketParser.Entities.WebErrorLog.Instance;

                exc.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Sends the parameters, the cancellation token among them, to all clients as
        /// "OnGetAllAsync"; the answer comes back separately through GetAllResponseAsync.
        /// </summary>
        public async Task GetAllAsync(Guid? parentGuid, bool status, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAllAsync", parentGuid, status, token, tranName);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Passes a client's answer to VisitorAreaClientHub; with no server instance there yet, the
        /// answer is dropped.
        /// </summary>
        public async Task GetAllResponseAsync(List<WebVisitorArea>? list)
        {
            try
            {
                this.SetServer(this);
                if (VisitorAreaClientHub.Server == null) return;
                await VisitorAreaClientHub.Server.GetAllResponseAsync(list);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Single-item request, broadcast to all clients as "OnGetAsync" and answered through
        /// GetResponseAsync.
        /// </summary>
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAsync", guid, token, tranName);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public async Task GetResponseAsync(WebVisitorArea? e)
        {
            try
            {
                this.SetServer(this);
                if (VisitorAreaClientHub.Server == null) return;
                await VisitorAreaClientHub.Server.GetResponseAsync(e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
