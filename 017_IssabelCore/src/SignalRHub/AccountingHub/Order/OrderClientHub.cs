/*
 * Front-end hub for order queries. For each operation, the requester's Clients.Caller proxy is
 * stored in a static field and the request is forwarded to OrderAccountingHub.Server. When that
 * hub later calls the matching ...ResponseAsync method here, the result is sent to the stored
 * proxy. Each operation keeps a single proxy, so a reply goes to whichever connection made the
 * latest request of that kind. Unlike the accounting hub, connecting alone does not register this
 * hub as Server; only PingPong or a request does.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.Order
{
    public class OrderClientHub : Hub
    {
        private static OrderClientHub _server;
        public static OrderClientHub Server { get { return _server; } }
        /// <summary>
        /// An instance field, unlike the static client fields of the other hubs, so it is set only
        /// on instances that ran SetServer.
        /// </summary>
        private IHubCallerClients _clients;
        /// <summary>
        /// Stored per operation and overwritten by each new request. It is null until the first
        /// request, so a response arriving earlier throws and is only logged.
        /// </summary>
        private static IClientProxy _getLastOrderByTafsilGuidCaller;
        private static IClientProxy _getAllCaller;
        private void SetServer(OrderClientHub client)
        {
            try
            {
                _clients = base.Clients;
                _server = client;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor("PingPong");
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return true;
        }

        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor("OnConnectedAsync");
            try
            {
                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using var monitor = new JaegerMonitor("OnDisconnectedAsync");
            try
            {
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        public async Task GetLastOrderByTafsilGuidAsync(Guid tafsilGuid, PacketParser.Entities.Document orderType, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // The caller is saved before the Server check, so a request dropped because the
                // accounting hub is not registered still replaces the stored caller.
                _getLastOrderByTafsilGuidCaller = Clients.Caller;
                if (OrderAccountingHub.Server == null)
                    return;

                await OrderAccountingHub.Server.GetLastOrderByTafsilGuidAsync(tafsilGuid, orderType, token, tranName);

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public async Task GetLastOrderByTafsilGuidResponseAsync(WebOrderReport e)
        {
            try
            {
                // Runs on the instance stored in Server when OrderAccountingHub invokes it, so it
                // cannot use Clients.Caller and relies on the proxy saved by the request.
                await _getLastOrderByTafsilGuidCaller.SendAsync("OnGetLastOrderByTafsilGuidAsync", e);
            }
            catch (Exception e1)
            {
                Serilog.Log.Error(e1, "");
            }
        }

        public async Task GetAllAsync(OrderFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllCaller = Clients.Caller;
                if (OrderAccountingHub.Server == null)
                    return;

                await OrderAccountingHub.Server.GetAllAsync(filter, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public async Task GetAllResponseAsync(List<WebOrderReport> e)
        {
            try
            {
                await _getAllCaller.SendAsync("OnGetAllAsync", e);
            }
            catch (Exception e1)
            {
                Serilog.Log.Error(e1, "");
            }
        }
    }
}
