/*
 * Relays customer requests between the client-facing hub and the clients connected to this hub,
 * which answer them. CustomerClientHub calls GetAsync, SaveAsync, GetByNameAsync or
 * GetFromDatabaseAsync through the static Server reference, and each of these broadcasts the
 * request to every connection of this hub. A connected client then invokes the matching *Response
 * method here, which forwards the result to CustomerClientHub.Server. The two static fields are
 * filled by SetServer during any invocation that calls it, so at least one connection or call must
 * reach this hub before requests can be relayed. Every method logs and swallows its exceptions
 * instead of returning them to the caller.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;

using Microsoft.AspNetCore.SignalR;

using Serilog;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.Customer
{
    public class CustomerAccountingHub : Hub
    {
        /// <summary>
        /// Holds the hub instance stored by the last SetServer call. CustomerClientHub reaches this
        /// hub's methods through the Server property, outside a SignalR invocation of its own.
        /// </summary>
        private static CustomerAccountingHub? _server;
        /// <summary>
        /// Copy of the per-invocation Clients, kept so that broadcast methods called through Server
        /// from the other hub can still send after the invocation that stored it has ended.
        /// </summary>
        private static IHubCallerClients? _clients;


        public static CustomerAccountingHub? Server { get => _server; }

        /// <summary>
        /// Stores both the hub instance and its Clients. Each later connect, disconnect, ping or
        /// response replaces the values stored before it.
        /// </summary>
        private void SetServer(CustomerAccountingHub client)
        {
            try
            {
                _clients = Clients;
                _server = client;
            }
            catch (Exception e)
            {

                Serilog.Log.Error(e, "");

            }


        }

        public async Task<bool> PingPong(string message)
        {
            // Disposed when the method exits, so it spans the whole ping.
            using var momitor = new JaegerMonitor();

            ReturnedSaveFuncInfo res = new();

            try
            {
                SetServer(this);

                // Replies only to the connection that pinged, using the clients stored just above.
                await _clients!.Clients(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            // Returns true whether or not the reply was sent; a failure is only logged and added
            // to res.
            return true;

        }
        public override async Task OnConnectedAsync()
        {
            using var momitor = new JaegerMonitor();
            try
            {
                // Registers before the base call, so a plain connection is enough to make Server
                // non-null for CustomerClientHub.
                SetServer(this);

                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                SetServer(this);

                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
            }
        }

        /// <summary>
        /// Called through Server by CustomerClientHub.GetAsync. Sends the request to all
        /// connections of this hub with the method name "OnGetAsync". It does not call SetServer
        /// and uses whatever _clients an earlier invocation stored.
        /// </summary>
        public async Task GetAsync(Guid cus, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAsync", cus, token, tranName);

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        /// <summary>
        /// Invoked by a connected client with its result. The call re-registers this instance, then
        /// hands the result back to the client hub.
        /// </summary>
        public async Task GetAsyncResponse(WebCus e)
        {
            try
            {
                SetServer(this);
                // When no connection or call has registered CustomerClientHub, the result is
                // dropped with no error.
                if (CustomerClientHub.Server == null) return;

                await CustomerClientHub.Server.GetAsyncResponse(e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Broadcasts a save request as "OnSaveAsync". The answer arrives later through
        /// SaveAsyncResponse.
        /// </summary>
        public async Task SaveAsync(WebCus cus, CancellationToken token, string tranName)
        {
            try
            {

                await _clients.All.SendAsync("OnSaveAsync", cus, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public async Task SaveAsyncResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                // Same early return as in GetAsyncResponse: without a registered client hub, the
                // save result is discarded.
                if (CustomerClientHub.Server == null) return;

                await CustomerClientHub.Server.SaveAsyncResponse(e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Broadcasts a lookup by first and last name. The guid and tranName are passed through
        /// unchanged.
        /// </summary>
        public async Task GetByNameAsync(string firstName, string lastName, Guid guid, CancellationToken token, string tranName)
        {
            try
            {

                await _clients.All.SendAsync("OnGetByNameAsync", firstName, lastName, guid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public async Task GetByNameResponseAsync(WebCus e)
        {
            try
            {
                SetServer(this);
                if (CustomerClientHub.Server == null) return;

                await CustomerClientHub.Server.GetByNameResponseAsync(e);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Broadcasts a lookup by guid as "OnGetFromDatabaseAsync". The result comes back through
        /// GetFromDatabaseResponseAsync.
        /// </summary>
        public async Task GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {

                await _clients.All.SendAsync("OnGetFromDatabaseAsync", guid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        /// <summary>
        /// Final relay step for a database lookup: it registers this instance and forwards the
        /// result to the client hub if that hub is registered.
        /// </summary>
        public async Task GetFromDatabaseResponseAsync(WebCus e)
        {
            try
            {
                SetServer(this);
                if (CustomerClientHub.Server == null) return;

                await CustomerClientHub.Server.GetFromDatabaseResponseAsync(e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
