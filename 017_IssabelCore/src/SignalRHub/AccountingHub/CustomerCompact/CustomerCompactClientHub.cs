/*
 * Accepts compact-customer requests from client connections, forwards them to
 * CustomerCompactAccountingHub.Server, and returns the answers to the requester. A static field
 * hides Hub.Clients and is filled by SetServer. The request methods also save base.Clients.Caller
 * in static fields for the later reply. Replies come back when the accounting hub calls
 * GetResponse or GetAllResponseAsync on Server. Because the saved callers are static and
 * overwritten on each request, a reply goes to the connection that made the latest request of that
 * kind. Connecting does not register an instance; only PingPong and the request methods set
 * Server.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

using Serilog;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.CustomerCompact
{
    public class CustomerCompactClientHub : Hub
    {
        /// <summary>
        /// Static field hiding Hub.Clients; SetServer copies base.Clients into it, and plain
        /// Clients in this class means this field.
        /// </summary>
        private static new IHubCallerClients Clients;
        /// <summary>
        /// Connection that made the latest GetAsync request; GetResponse sends to it.
        /// </summary>
        private static IClientProxy _getCaller;
        /// <summary>
        /// Connection that made the latest GetAllAsync request; GetAllResponseAsync sends to it.
        /// </summary>
        private static IClientProxy _getAllCaller;
        private static CustomerCompactClientHub _server;

        public static CustomerCompactClientHub Server => _server;

        /// <summary>
        /// Replaces both statics on every call, making this instance the one the accounting hub
        /// reaches.
        /// </summary>
        private void SetServer(CustomerCompactClientHub value)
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
        /// Registers this instance and replies PingPongAsync to the calling connection; always
        /// returns true.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            {
                try
                {
                    SetServer(this);

                    await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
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
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Disconnect failures go to WebErrorLog rather than Serilog.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        public async Task GetAsync(Guid guid, List<Guid> lstMoeinGuids, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // base is written out because Clients alone names the hiding static field in this
                // class.
                _getCaller = base.Clients.Caller;
                // The caller is already stored, so it is replaced even when the request is dropped
                // here.
                if (CustomerCompactAccountingHub.Server == null)
                    return;
                await CustomerCompactAccountingHub.Server.GetAsync(guid, lstMoeinGuids, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Called by the accounting hub on Server; sends the item as OnGetItem, the same event name
        /// the request used. A null proxy, when no GetAsync has run, ends in a logged exception.
        /// </summary>
        public async Task GetResponse(WebCusCompact e)
        {
            try
            {
                await _getCaller.SendAsync("OnGetItem", e);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }

        public async Task GetAllAsync(List<Guid> lstMoeinGuids, bool? status,
            CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Stored before forwarding because the reply arrives on a separate hub call.
                _getAllCaller = base.Clients.Caller;
                if (CustomerCompactAccountingHub.Server == null)
                    return;
                await CustomerCompactAccountingHub.Server.GetAllAsync(lstMoeinGuids, status, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Sends the list as OnGetAllAsync to the connection stored by the latest GetAllAsync.
        /// </summary>
        public async Task GetAllResponseAsync(List<WebCusCompact> e)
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
    }
}
