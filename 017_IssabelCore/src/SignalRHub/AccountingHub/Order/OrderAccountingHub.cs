/*
 * Accounting-side counterpart of OrderClientHub. OrderClientHub calls
 * GetLastOrderByTafsilGuidAsync and GetAllAsync through the static Server, and these methods
 * broadcast the request to every client connected here. The matching response methods are invoked
 * by one of those clients and hand the result back to OrderClientHub.Server. SetServer stores the
 * instance and its Clients in static fields on ping, connect, disconnect and each response, so
 * broadcasts only work after one of those has happened. Every method catches and logs its own
 * errors.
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
    public class OrderAccountingHub : Hub
    {
        private static OrderAccountingHub _server;
        public static OrderAccountingHub Server { get { return _server; } }

        /// <summary>
        /// Static because the request methods are invoked on the stored Server instance from
        /// OrderClientHub and never call SetServer; they rely on the Clients saved here.
        /// </summary>
        private static IHubCallerClients _client;

        private void SetServer(OrderAccountingHub server)
        {
            try
            {
                _client = base.Clients;
                _server = server;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e,"");
            }
        }

        /// <summary>
        /// Answers only the calling connection and returns true whether or not the reply was sent.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor("PingPong");
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                await _client.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e,"");               
                res.AddReturnedValue(e);
            }
            return true;
        }

        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor("OnConnectedAsync");
            try
            {
                SetServer(this);
                await base.OnConnectedAsync();
            }
            catch(Exception e)
            {
                Serilog.Log.Error(e,"");
            }
        }
        /// <summary>
        /// Also re-registers on disconnect, so Server keeps pointing at the latest instance.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using var monitor = new JaegerMonitor("OnDisconnectedAsync");
            try
            {
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch(Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        public async Task GetLastOrderByTafsilGuidAsync(Guid tafsilGuid, PacketParser.Entities.Document orderType, CancellationToken token, string tranName)
        {
            try
            {
                // orderType, token and tranName travel as message arguments to the connected
                // clients' "OnGetLastOrderByTafsilGuidAsync" handler.
                await _client.All.SendAsync("OnGetLastOrderByTafsilGuidAsync", tafsilGuid,orderType, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e,"");
            }
        }
        public async Task GetLastOrderByTafsilGuidResponseAsync(WebOrderReport e)
        {
            try
            {
                // Called by a connected client. If OrderClientHub has not registered yet, the
                // report is dropped silently.
                SetServer(this);
                if (OrderClientHub.Server == null)
                    return;
                await OrderClientHub.Server.GetLastOrderByTafsilGuidResponseAsync(e);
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
                await _client.All.SendAsync("OnGetAllAsync", filter, token, tranName);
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
                SetServer(this);
                if (OrderClientHub.Server == null)
                    return;
                await OrderClientHub.Server.GetAllResponseAsync(e);
            }
            catch (Exception e1)
            {
                Serilog.Log.Error(e1, "");
            }
        }
    }
}
