/*
 * Relays WebCusGroup lookups between CusGroupClientHub and the clients connected to this hub.
 * CusGroupClientHub calls GetAllAsync or GetAsync on the stored Server instance, which broadcasts
 * the request to every client connected here. A client answers by invoking GetAllResponseAsync or
 * GetResponseAsync, which forward the data back to CusGroupClientHub.Server. The instance and
 * caller clients are kept in static fields that SetServer refreshes on connect, disconnect, ping
 * and responses, because the request methods run on whichever instance was stored last.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
namespace IssabelCore.SignalRHub.AccountingHub.CusGroup
{
    public class CusGroupAccountingHub : Hub
    {
        private static CusGroupAccountingHub _server;
        /// <summary>
        /// Clients captured by the most recent SetServer call; the request methods send through
        /// this field rather than through their own Clients.
        /// </summary>
        private static IHubCallerClients _clients;

        public static new CusGroupAccountingHub Server
        {
            get { return _server; }
        }

        private void SetServer(CusGroupAccountingHub client)
        {
            try
            {
                _clients = Clients;
                _server = client;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Replies PingPongAsync(true) to the caller only and returns true even when that send
        /// fails.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var momitor = new JaegerMonitor("PingPong");
            var res = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return true;
        }

        public override async Task OnConnectedAsync()
        {
            using var momitor = new JaegerMonitor("OnConnectedAsync");
            try
            {
                SetServer(this);
                await base.OnConnectedAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Broadcasts the token and transaction name as message arguments to all clients; if no
        /// connection has set _clients yet, the null access throws and is only logged.
        /// </summary>
        public async Task GetAllAsync(CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAllAsync", token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A client's reply; it is handed to CusGroupClientHub.Server, or dropped if that hub has
        /// no stored instance.
        /// </summary>
        public async Task GetAllResponseAsync(List<WebCusGroup> e)
        {
            try
            {
                SetServer(this);
                if (CusGroupClientHub.Server == null)
                {
                    return;
                }
                await CusGroupClientHub.Server.GetAllResponseAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Single-item form of the same round trip, keyed by guid; the answer returns through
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
                Log.Error(ex, "");
            }
        }

        public async Task GetResponseAsync(WebCusGroup e)
        {
            try
            {
                SetServer(this);
                if (CusGroupClientHub.Server == null)
                {
                    return;
                }
                await CusGroupClientHub.Server.GetResponseAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

    }
}
