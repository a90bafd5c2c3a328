/*
 * Passes ticket requests and their answers between this hub's connections and TicketClientHub.
 * Each request method (save, list, single get, status change) broadcasts a named message with its
 * arguments to every connection of this hub through the static Clients. Each matching response
 * method is called by a connection here and hands its result to TicketClientHub.Server.
 * Connecting, disconnecting, pinging and every response call store this instance and its clients
 * in static fields so other code can reach the hub through Server. The request methods refresh
 * nothing themselves, so they can only broadcast after one of those calls has run.
 */
using IssabelCore.SignalRHub.AccountingHub.UserInformation;
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.Ticket
{
    public class TicketAccountingHub : Hub
    {
        /// <summary>
        /// Static, and named like the inherited Clients property, so inside this class Clients
        /// means this field. SetServer must read base.Clients to fill it from the current
        /// invocation, and the request methods broadcast through whatever value was stored last.
        /// </summary>
        private static IHubCallerClients Clients;
        private static TicketAccountingHub _server = null;
        /// <summary>
        /// Holds the last instance handed to SetServer and is shared by all connections. It stays
        /// null until some connection has pinged, connected, disconnected or sent a response.
        /// </summary>
        public static TicketAccountingHub Server
        {
            get { return _server; }
        }

        /// <summary>
        /// Overwrites both statics on every call, so the most recent invocation wins; any exception
        /// is logged and swallowed.
        /// </summary>
        private void SetServer(TicketAccountingHub value)
        {
            try
            {
                Clients = base.Clients;
                _server = value;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Sends PingPongAsync with true only to the calling connection. The method itself returns
        /// true even when that send fails, and the error is only logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            return true;
        }
        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor();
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
        public override async Task OnDisconnectedAsync(Exception? exception)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                SetServer(this);
                
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Called by a connection on this hub with a save result. If no TicketClientHub instance is
        /// registered yet, the result is dropped without a log entry.
        /// </summary>
        public async Task SaveResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                if (TicketClientHub.Server == null) { return; }
                await TicketClientHub.Server.SaveResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Does not call SetServer. On a hub that has never registered, Clients is still null, so
        /// the broadcast throws and only a log entry remains.
        /// </summary>
        public async Task SaveAsync(WebTicket item, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnSaveItems", item, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        
        public async Task GetAllResponse(List<WebTicketReport> e)
        {
            try
            {
                SetServer(this);
                if (TicketClientHub.Server == null) { return; }
                await TicketClientHub.Server.GetAllResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task GetAllAsync(TicketFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetAllItems",filter, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        public async Task GetResponse(WebTicketReport e)
        {
            try
            {
                SetServer(this);
                if (TicketClientHub.Server == null) { return; }
                await TicketClientHub.Server.GetResponse(e);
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
                await Clients.All.SendAsync("OnGetItem", guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task ChangeStatusResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                if (TicketClientHub.Server == null) { return; }
                await TicketClientHub.Server.ChangeStatusResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task ChangeStatusAsync(Guid guid,short statusId, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnChangeStatus",guid, statusId, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
    
}
