/*
 * Receives customer requests from front-end clients, passes them to CustomerAccountingHub.Server,
 * and later sends the answers back to the client that asked. Each request method registers this
 * hub and saves Clients.Caller in a static field for its kind of request, then calls the
 * accounting hub. CustomerAccountingHub calls the matching *Response method, which sends the
 * result to that saved caller. Because the callers are static and there is one per request kind,
 * the fields are shared by all connections.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;

using Microsoft.AspNetCore.SignalR;

using System;
using System.Threading;
using System.Threading.Tasks;


namespace IssabelCore.SignalRHub.AccountingHub.Customer
{
    public class CustomerClientHub : Hub
    {
        private static CustomerClientHub? _server;
        private static IHubCallerClients? _clients;
        /// <summary>
        /// One caller proxy per request kind (get, save, get by name, get from database). Each
        /// request of that kind overwrites its field, so an answer goes to whichever client most
        /// recently made that request.
        /// </summary>
        private static IClientProxy? _getCaller;
        private static IClientProxy? _saveCaller;
        private static IClientProxy? _getByNameCaller;
        private static IClientProxy? _getFromDatabaseCaller;

        public static CustomerClientHub? Server { get => _server; }

        /// <summary>
        /// Saves this instance and its Clients so that CustomerAccountingHub can reach this hub
        /// through Server and send from outside the current invocation.
        /// </summary>
        public void SetServer(CustomerClientHub client)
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
            // Disposed at method exit, so it spans the ping.
            using var monitor = new JaegerMonitor();

            ReturnedSaveFuncInfo res = new();

            try
            {
                SetServer(this);

                // Replies to the pinging connection only.
                await _clients!.Clients(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            // Reports true even when the reply failed; the exception is only logged.
            return true;
        }
        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Registering here means a single connection is enough for CustomerAccountingHub
                // to find this hub.
                SetServer(this);

                await base.OnConnectedAsync();

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        /// <summary>
        /// Unlike OnConnectedAsync, this does not call SetServer, so a disconnect leaves the stored
        /// server, clients and callers unchanged.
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
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Called by CustomerAccountingHub with the result of a get. If no GetAsync has stored
        /// _getCaller yet, the send throws a NullReferenceException, which the catch logs.
        /// </summary>
        public async Task GetAsyncResponse(WebCus e)
        {
            try
            {
                await _getCaller!.SendAsync("OnGetAsync", e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async Task GetAsync(Guid cusGuid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // The caller is saved before the Server check, so it is updated even when the
                // request cannot be relayed.
                _getCaller = Clients.Caller;
                // With no registered accounting hub the request goes no further, and the client
                // gets no reply.
                if (CustomerAccountingHub.Server == null) return;

                await CustomerAccountingHub.Server.GetAsync(cusGuid, token, tranName);

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Sends the save result as "OnSaveAsync" to the client that last called SaveAsync.
        /// </summary>
        public async Task SaveAsyncResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                await _saveCaller!.SendAsync("OnSaveAsync", e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async Task SaveAsync(WebCus cus, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Remembered so that SaveAsyncResponse can reach this client after the accounting
                // side answers.
                _saveCaller = Clients.Caller;
                if (CustomerAccountingHub.Server == null) return;

                await CustomerAccountingHub.Server.SaveAsync(cus, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

        }

        /// <summary>
        /// Delivers a name-lookup result as "OnGetByNameAsync" to the last GetByNameAsync caller.
        /// </summary>
        public async Task GetByNameResponseAsync(WebCus e)
        {
            try
            {
                await _getByNameCaller!.SendAsync("OnGetByNameAsync", e);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async Task GetByNameAsync(string firstName, string lastName, Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // The proxy is replaced on each name lookup, so concurrent lookups from different
                // clients share this one slot.
                _getByNameCaller = Clients.Caller;
                if (CustomerAccountingHub.Server == null) return;

                await CustomerAccountingHub.Server.GetByNameAsync(firstName, lastName, guid, token, tranName);

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Sends a database-lookup result to the client that last called GetFromDatabaseAsync.
        /// </summary>
        public async Task GetFromDatabaseResponseAsync(WebCus e)
        {
            try
            {
                await _getFromDatabaseCaller!.SendAsync("OnGetFromDatabaseAsync", e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public async Task GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getFromDatabaseCaller = Clients.Caller;
                // The lookup is not relayed unless a connection or call has registered
                // CustomerAccountingHub.
                if (CustomerAccountingHub.Server == null) return;

                await CustomerAccountingHub.Server.GetFromDatabaseAsync(guid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
    }
}
