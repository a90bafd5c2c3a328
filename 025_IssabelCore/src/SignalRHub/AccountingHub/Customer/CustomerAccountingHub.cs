/*
 * Relays customer requests from the client-facing CustomerClientHub to every connection on this
 * hub, and passes the replies back. A request such as GetAsync is broadcast through the shared
 * Clients proxy under an "On…" message name. A connected client answers by invoking the matching
 * response method here, which hands the result to CustomerClientHub's shared instance for delivery
 * to the original requester. Both directions go through static fields, so a request can only be
 * broadcast after a connect, ping or response has stored this hub's Clients.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace IssabelCore.SignalRHub.AccountingHub.Customer
{
    public class CustomerAccountingHub : Hub
    {
        /// <summary>
        /// Static so that CustomerClientHub, running in a different hub object, can reach this hub
        /// through Server; it holds whichever instance last ran SetServer.
        /// </summary>
        private static CustomerAccountingHub _server;
        /// <summary>
        /// Clients proxy from the instance that last ran SetServer; the request methods broadcast
        /// through it and never set it themselves, so while it is still null they throw, and the
        /// exception is only logged.
        /// </summary>
        private static IHubCallerClients _clients;
        public static CustomerAccountingHub Server => _server;
        /// <summary>
        /// Stores both the instance and its Clients in the statics; connect, disconnect, ping and
        /// every response method call it, so the most recent of these wins.
        /// </summary>
        private void SetServer(CustomerAccountingHub client)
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
                    // Refreshes the shared state, then answers only the calling connection; the
                    // method returns true even when the reply fails to send.
                    SetServer(this);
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
        /// Failures here go to WebErrorLog, while the other handlers write them to Serilog.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception exception)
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
        /// <summary>
        /// Sends to all connections on this hub rather than one, and the token travels as an
        /// ordinary message argument; replies come back through GetAsyncResponse.
        /// </summary>
        public async Task GetAsync(Guid cus, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAsync", cus, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Reply leg: stores this hub, then passes the customer to CustomerClientHub's stored
        /// instance, which sends it to the connection that asked. If no client hub instance has
        /// been stored yet, the reply is dropped without any log entry.
        /// </summary>
        public async Task GetAsyncResponse(WebCus e)
        {
            try
            {
                SetServer(this);
                if (CustomerClientHub.Server == null)
                    return;
                await CustomerClientHub.Server.GetAsyncResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same broadcast pattern as GetAsync, carrying the whole customer; the outcome returns
        /// through SaveAsyncResponse.
        /// </summary>
        public async Task SaveAsync(WebCus cus, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnSaveAsync", cus, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task SaveAsyncResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                if (CustomerClientHub.Server == null)
                    return;
                await CustomerClientHub.Server.SaveAsyncResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Broadcast lookup by first and last name plus a guid; the answer returns through
        /// GetByNameResponseAsync.
        /// </summary>
        public async Task GetByNameAsync(string firstName, string lastName, Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetByNameAsync", firstName, lastName, guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task GetByNameResponseAsync(WebCus e)
        {
            try
            {
                SetServer(this);
                if (CustomerClientHub.Server == null)
                    return;
                await CustomerClientHub.Server.GetByNameResponseAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Answered through GetFromDatabaseResponseAsync.
        /// </summary>
        public async Task GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetFromDatabaseAsync", guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task GetFromDatabaseResponseAsync(WebCus e)
        {
            try
            {
                SetServer(this);
                if (CustomerClientHub.Server == null)
                    return;
                await CustomerClientHub.Server.GetFromDatabaseResponseAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Broadcast with the guid and user name, in that order; the answer is a plain bool that
        /// CheckUserNameResponseAsync forwards.
        /// </summary>
        public async Task CheckUserNameAsync(Guid guid,string userName, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnCheckUserNameAsync", guid,userName, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task CheckUserNameResponseAsync(bool e)
        {
            try
            {
                SetServer(this);
                if (CustomerClientHub.Server == null)
                    return;
                await CustomerClientHub.Server.CheckUserNameResponseAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
