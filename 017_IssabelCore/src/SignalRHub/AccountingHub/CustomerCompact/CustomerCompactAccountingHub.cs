/*
 * Relays compact-customer lookups from CustomerCompactClientHub to all connections on this hub and
 * routes their replies back. A static field hides Hub.Clients, and SetServer copies the instance's
 * base.Clients into it along with a reference to the instance itself. The client hub calls
 * GetAsync or GetAllAsync on Server, and these broadcast through the stored clients. Connections
 * answer by calling GetResponse or GetAllResponseAsync, which pass the data to
 * CustomerCompactClientHub.Server. Requests are lost while no instance of this hub has registered.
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
    public class CustomerCompactAccountingHub : Hub
    {
        /// <summary>
        /// Static field hiding Hub.Clients: every unqualified Clients in this class reads this
        /// stored value, filled by SetServer from base.Clients.
        /// </summary>
        private static new IHubCallerClients Clients;
        /// <summary>
        /// Latest registered instance, read by the client hub through Server.
        /// </summary>
        private static CustomerCompactAccountingHub _server;

        public static CustomerCompactAccountingHub Server => _server;

        /// <summary>
        /// Overwrites both statics on every call, so the last connection to connect, disconnect,
        /// ping or reply decides what Server returns.
        /// </summary>
        private void SetServer(CustomerCompactAccountingHub value)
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
        /// Pings back only the calling connection; always returns true, with a send failure only
        /// logged.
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
                SetServer(this);

                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Failures on disconnect are written to WebErrorLog instead of Serilog.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Called on Server by the client hub; broadcasts the single-item request as OnGetItem with
        /// the guid, the lstMoeinGuids list, token and tranName.
        /// </summary>
        public async Task GetAsync(Guid guid, List<Guid> lstMoeinGuids, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetItem",
                    guid, lstMoeinGuids, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Invoked by a connection with the found item; skipped if no client-hub instance has
        /// registered.
        /// </summary>
        public async Task GetResponse(WebCusCompact e)
        {
            try
            {
                SetServer(this);
                if (CustomerCompactClientHub.Server == null)
                    return;
                await CustomerCompactClientHub.Server.GetResponse(e);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }

        /// <summary>
        /// Called on Server by the client hub; broadcasts OnGetAllAsync with the lstMoeinGuids list
        /// first, then the status filter, token and tranName.
        /// </summary>
        public async Task GetAllAsync(List<Guid> lstMoeinGuids, bool? status,
            CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetAllAsync", lstMoeinGuids,
                        status, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// List counterpart of GetResponse, forwarding to the client hub's GetAllResponseAsync.
        /// </summary>
        public async Task GetAllResponseAsync(List<WebCusCompact> e)
        {
            try
            {
                SetServer(this);
                if (CustomerCompactClientHub.Server == null)
                    return;
                await CustomerCompactClientHub.Server.GetAllResponseAsync(e);
            }
            catch (Exception e2)
            {
                Log.Error(e2, "");
            }
        }

    }
}
