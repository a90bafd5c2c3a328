/*
 * Forms the client-facing half of the cashier-log relay. GetFromDatabaseAsync and SaveAsync each
 * record the calling connection's proxy in their own static field, then forward the arguments to
 * CashierLogAccountingHub.Server. That hub later calls GetFromDatabaseResponseAsync or
 * SaveResponseAsync here, which send the reply to the recorded proxy. The proxies are static and
 * kept per operation, so a reply reaches the last client that issued that kind of request.
 * PingPong and the two request methods register Server and _clients; connecting does not.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using IssabelCore.SignalRHub.AccountingHub;
using System;
using System.Threading;

namespace IssabelCore.SignalRHub.AccountingHub.CashierLog
{
    public class CashierLogClientHub : Hub
    {
        private static CashierLogClientHub _server = null;
        private static IHubCallerClients _clients;
        /// <summary>
        /// Target for fetch replies; it stays null until GetFromDatabaseAsync has run once.
        /// </summary>
        private static IClientProxy _getFromDatabaseCaller;
        /// <summary>
        /// Target for save results, set by SaveAsync and read by SaveResponseAsync.
        /// </summary>
        private static IClientProxy _saveCaller;
        public static CashierLogClientHub Server
        {
            get { return _server; }
        }

        /// <summary>
        /// Captures the current instance and its client collection into the statics; each later
        /// call replaces both.
        /// </summary>
        public void SetServer(CashierLogClientHub client)
        {
            try
            {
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
            using (JaegerMonitor monitor = new JaegerMonitor("PingPong"))
            {
                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                try
                {
                    SetServer(this);
                    await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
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
            using (JaegerMonitor monitor = new JaegerMonitor("OnConnectedAsync"))
            {

                try
                {
                    // Connecting does not register, so Server stays unchanged until PingPong or a
                    // request arrives.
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
            using (JaegerMonitor monitor = new JaegerMonitor("OnDisconnectedAsync"))
            {
                try
                {
                    await base.OnDisconnectedAsync(exception);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
        }

        public async System.Threading.Tasks.Task GetFromDatabaseResponseAsync(WebCashierLog e)
        {
            try
            {
                // The record goes to the latest fetch requester, not to whichever connection calls
                // this method.
                await _getFromDatabaseCaller.SendAsync("OnGetFromDatabaseAsync", e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async System.Threading.Tasks.Task GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // The proxy is recorded before the accounting-hub check, so it changes even when
                // the request is dropped.
                _getFromDatabaseCaller = Clients.Caller;
                // If no accounting connection has registered, nothing is forwarded and the caller
                // gets no reply.
                if (CashierLogAccountingHub.Server == null)
                    return;
                await (CashierLogAccountingHub.Server).GetFromDatabaseAsync(guid, token, tranName);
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
                // When no save was ever requested, _saveCaller is null; the exception this raises
                // is logged below.
                await _saveCaller.SendAsync("OnSaveAsync", e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async System.Threading.Tasks.Task SaveAsync(WebCashierLog item, short tryCount, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Follows the same capture-then-forward order as GetFromDatabaseAsync, but with
                // its own proxy, so fetches and saves do not redirect each other's replies.
                _saveCaller = Clients.Caller;
                if (CashierLogAccountingHub.Server == null)
                    return;
              await  (CashierLogAccountingHub.Server).SaveAsync(item, tryCount, token, tranName);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
      
    }
}
