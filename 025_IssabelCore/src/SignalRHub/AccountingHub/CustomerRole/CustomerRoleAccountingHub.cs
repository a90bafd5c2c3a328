/*
 * Relays customer-role queries between a client hub and every connection on this hub. GetAllAsync
 * and GetAsync broadcast the request through a static Clients proxy, and the matching response
 * methods hand the result to CustomerRuleClientHub's shared instance. The static fields are filled
 * by SetServer, which runs on connect, disconnect, ping and each response, but not on the two
 * requests.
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


namespace IssabelCore.SignalRHub.AccountingHub.CustomerRole
{
    public class CustomerRoleAccountingHub : Hub
    {
        /// <summary>
        /// Holds the instance that last ran SetServer, exposed through Server for other hubs.
        /// </summary>
        private static CustomerRoleAccountingHub _server;
        /// <summary>
        /// Read by the broadcast methods; still null until a connect, disconnect, ping or response
        /// has run.
        /// </summary>
        private static IHubCallerClients _clients;
        public static CustomerRoleAccountingHub Server => _server;
        private void SetServer(CustomerRoleAccountingHub client)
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
        public async Task<bool> PingPong(string message)
        {
            using (JaegerMonitor momitor = new JaegerMonitor())
            {
                try
                {
                    SetServer(this);
                    // Replies to the caller only; the result is true whether or not the send
                    // succeeds.
                    await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                    res.AddReturnedValue(ex, "");
                }
                return true;
            }
        }
        public override async Task OnConnectedAsync()
        {
            using (JaegerMonitor momitor = new JaegerMonitor())
            {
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
        }
        /// <summary>
        /// Errors here are written to WebErrorLog rather than Serilog.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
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
        }
        /// <summary>
        /// With no arguments, status is true, the token is the default token and tranName is empty;
        /// all three are sent to every connection as message arguments, so a null status is passed
        /// through as null.
        /// </summary>
        public async Task GetAllAsync(bool? status = true, CancellationToken token = default, string tranName = "")
        {
            try
            {
                await _clients.All.SendAsync("OnGetAllAsync", status, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Reply leg for GetAllAsync: stores this hub, then forwards the list only if
        /// CustomerRuleClientHub has a stored instance; otherwise the list is dropped without
        /// logging.
        /// </summary>
        public async Task GetAllResponseAsync(List<WebCustomerRole> e)
        {
            try
            {
                SetServer(this);
                if (CustomerRuleClientHub.Server == null)
                    return;
                await CustomerRuleClientHub.Server.GetAllResponseAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Broadcast under "OnGetAsync" with the role guid; the answer comes back through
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
        /// <summary>
        /// Forwards a single role by the same route as GetAllResponseAsync.
        /// </summary>
        public async Task GetResponseAsync(WebCustomerRole e)
        {
            try
            {
                SetServer(this);
                if (CustomerRuleClientHub.Server == null)
                    return;
                await CustomerRuleClientHub.Server.GetResponseAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
