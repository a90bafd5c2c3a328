/*
 * Forms the back-facing half of the cashier-log relay, handling a database fetch by guid and a
 * save. CashierLogClientHub calls GetFromDatabaseAsync or SaveAsync on the static Server here.
 * These methods broadcast the request to every connection on this hub, using the client collection
 * captured by SetServer. A connection replies through GetFromDatabaseResponseAsync or
 * SaveResponseAsync, which forward the reply to CashierLogClientHub.Server. Connecting,
 * disconnecting, pinging and both response methods register this instance, so Server is normally
 * set once any connection arrives.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using IssabelCore.SignalRHub.AccountingHub;
using System;
using System.Threading;

namespace IssabelCore.SignalRHub.AccountingHub.CashierLog
{
    public class CashierLogAccountingHub : Hub
    {

        /// <summary>
        /// Static so that CashierLogClientHub, which holds a different hub instance, can reach this
        /// one.
        /// </summary>
        private static CashierLogAccountingHub _server = null;
        private static IHubCallerClients _clients;
        public static CashierLogAccountingHub Server
        {
            get { return _server; }
        }

        private void SetServer(CashierLogAccountingHub client)
        {
            try
            {
                // Clients here belongs to the current invocation. Keeping it in _clients lets the
                // broadcast methods use it when the client hub calls them on the stored instance.
                _clients = Clients;
                _server = client;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async System.Threading.Tasks.Task<bool> PingPong(string message)
        {
            using (JaegerMonitor momitor = new JaegerMonitor("PingPong"))
            {

                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                try
                {
                    SetServer(this);
                    await _clients.Client(this.Context.ConnectionId).SendAsync("PingPongAsync", true);

                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                }
                return true;
            }
        }
        public async override System.Threading.Tasks.Task OnConnectedAsync()
        {
            using (JaegerMonitor momitor = new JaegerMonitor("OnConnectedAsync"))
            {
                try
                {
                    SetServer(this);
                    await base.OnConnectedAsync();
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
        }
        public async override System.Threading.Tasks.Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                // Even a disconnect re-registers this instance as Server.
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        public async System.Threading.Tasks.Task GetFromDatabaseAsync(Guid guid, System.Threading.CancellationToken token, string tranName)
        {
            try
            {

                // There is no SetServer call here: this runs on the stored Server, called from the
                // client hub, and depends on _clients having been captured earlier.
                await _clients.All.SendAsync("OnGetFromDatabaseAsync", guid, token, tranName);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async System.Threading.Tasks.Task GetFromDatabaseResponseAsync(WebCashierLog e)
        {
            try
            {
                SetServer(this);
                // If no client hub has registered, the reply is dropped without raising an error.
                if (CashierLogClientHub.Server == null)
                    return;
                await (CashierLogClientHub.Server).GetFromDatabaseResponseAsync(e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async System.Threading.Tasks.Task SaveAsync(WebCashierLog item, short tryCount, System.Threading.CancellationToken token, string tranName)
        {
            try
            {
                // tryCount is only passed along; nothing in this method counts attempts or
                // retries.
                await _clients.All.SendAsync("OnSaveAsync", item, tryCount, token, tranName);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async System.Threading.Tasks.Task SaveResponseAsync(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                if (CashierLogClientHub.Server == null)
                    return;
                // Hands the save result to the client hub, which sends it to whoever last called
                // its SaveAsync.
                await (CashierLogClientHub.Server).SaveResponseAsync(e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
