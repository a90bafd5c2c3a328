/*
 * Forms the front side of visitor-area lookups, both for a list and for a single area. Each
 * request method registers this hub, stores the caller in a static proxy kept per request kind,
 * and forwards its arguments to VisitorAreaAccountingHub.Server. The matching response method then
 * sends the list as OnGetAllAsync, or the single area as OnGetAsync, to that stored caller. Here
 * the static client set is named _clients, so Clients inside this class is still the inherited
 * per-invocation property.
 */
using IssabelCore.SignalRHub.AccountingHub.UserAcc;
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.VisitorArea
{
    public class VisitorAreaClientHub : Hub
    {
        /// <summary>
        /// Null until PingPong or a request method calls SetServer; connect and disconnect leave it
        /// unchanged.
        /// </summary>
        private static VisitorAreaClientHub _server=null;
        public static VisitorAreaClientHub Server
        {
            get { return _server; }
        }
        private static IHubCallerClients _clients = null;
        /// <summary>
        /// Separate proxies keep list answers and single answers apart. Each is replaced by the
        /// next request of its kind from any connection.
        /// </summary>
        private static IClientProxy _getAllCaller;
        private static IClientProxy _getCaller;
        /// <summary>
        /// Public, unlike the same method in the other hubs. It copies the current invocation's
        /// Clients into the static field and records the given instance.
        /// </summary>
        public void SetServer(VisitorAreaClientHub client)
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
            using var monitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                // Uses the static set that SetServer has just refreshed; the method returns true
                // even if the reply fails.
                await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return true;
        }
        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                await base.OnConnectedAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public override async Task OnDisconnectedAsync(Exception? exception)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }
        public async Task GetAllResponseAsync(List<WebVisitorArea> e)
        {
            try
            {
                // If no GetAllAsync has run, the proxy is null, so the exception is logged and the
                // list is lost.
                await _getAllCaller.SendAsync("OnGetAllAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task GetAllAsync(Guid? parentGuid,bool status,CancellationToken token,string tranName)
        {

            try
            {
                SetServer(this);
                // Stored before forwarding so GetAllResponseAsync can find it when the accounting
                // side answers.
                _getAllCaller = Clients.Caller;
                // With no accounting hub registered, the request ends here without a log entry.
                if (VisitorAreaAccountingHub.Server == null)
                {
                    return;
                }
                await VisitorAreaAccountingHub.Server.GetAllAsync(parentGuid, status, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task GetResponseAsync(WebVisitorArea e)
        {
            try
            {
                await _getCaller.SendAsync("OnGetAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Set from this invocation before forwarding, so GetResponseAsync sends the single
                // area to the latest caller of GetAsync.
                _getCaller = Clients.Caller;
                if (VisitorAreaAccountingHub.Server == null)
                {
                    return;
                }
                await VisitorAreaAccountingHub.Server.GetAsync(guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
