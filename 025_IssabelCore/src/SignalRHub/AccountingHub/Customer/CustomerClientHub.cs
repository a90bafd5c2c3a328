/*
 * Client-facing half of a request/reply relay for customer data, paired with
 * CustomerAccountingHub. Each request method records the calling connection in a static proxy for
 * its operation, stores this hub as the shared Server, and forwards the arguments to the
 * accounting hub's shared instance. When the accounting side replies, CustomerAccountingHub calls
 * the matching response method here, which sends the result to the stored proxy. All of this state
 * is static, so every connection on this hub shares one stored requester per operation.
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
    public class CustomerClientHub : Hub
    {
        private static CustomerClientHub _server;
        /// <summary>
        /// Set by SetServer; only PingPong reads it here.
        /// </summary>
        private static IHubCallerClients _clients;
        /// <summary>
        /// One requester per operation, not per request: if connection A calls GetAsync and then B
        /// calls GetAsync before any reply, _getCaller points to B, so both replies reach B and A
        /// gets none.
        /// </summary>
        private static IClientProxy _getCaller;
        private static IClientProxy _saveCaller;
        private static IClientProxy _getByNameCaller;
        private static IClientProxy _getFromDatabaseCaller;
        private static IClientProxy _checkUserNameCaller;
        public static CustomerClientHub Server => _server;
        /// <summary>
        /// Called at the start of each request method, so Server stays null until some connection
        /// has made a request or a ping.
        /// </summary>
        public void SetServer(CustomerClientHub client)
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
            using (JaegerMonitor monitor=new JaegerMonitor())
            {
                try
                {
                    SetServer(this);
                    // Replies only to the pinging connection and always returns true; a failed
                    // send is logged.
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
        /// <summary>
        /// Unlike CustomerAccountingHub, connecting does not call SetServer, so
        /// CustomerAccountingHub's response methods see a null Server until this connection invokes
        /// a method.
        /// </summary>
        public override async Task OnConnectedAsync()
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    await base.OnConnectedAsync();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    await base.OnDisconnectedAsync(exception);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// Called by CustomerAccountingHub, not by a browser; if no GetAsync has run, _getCaller is
        /// null, and the exception from sending is logged.
        /// </summary>
        public async Task GetAsyncResponse(WebCus e)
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
        /// <summary>
        /// The caller is stored before the null check, so a later reply can still find it; when the
        /// accounting hub has no stored instance, the request ends there and the caller is sent
        /// nothing.
        /// </summary>
        public async Task GetAsync(Guid cusGuid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getCaller = Clients.Caller;
                if (CustomerAccountingHub.Server == null)
                    return;
                await CustomerAccountingHub.Server.GetAsync(cusGuid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Delivers the save result to the connection that last called SaveAsync.
        /// </summary>
        public async Task SaveAsyncResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                await _saveCaller.SendAsync("OnSaveAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same ordering as GetAsync: record the caller, then forward the customer and arguments
        /// unchanged.
        /// </summary>
        public async Task SaveAsync(WebCus cus, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _saveCaller = Clients.Caller;
                if (CustomerAccountingHub.Server == null)
                    return;
                await CustomerAccountingHub.Server.SaveAsync(cus, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Sends under "OnGetByNameAsync", the name the accounting hub broadcast with, to the last
        /// GetByNameAsync caller.
        /// </summary>
        public async Task GetByNameResponseAsync(WebCus e)
        {
            try
            {
                await _getByNameCaller.SendAsync("OnGetByNameAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Arguments are forwarded in the same order CustomerAccountingHub broadcasts them.
        /// </summary>
        public async Task GetByNameAsync(string firstName, string lastName, Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getByNameCaller = Clients.Caller;
                if (CustomerAccountingHub.Server == null)
                    return;
                await CustomerAccountingHub.Server.GetByNameAsync(firstName, lastName, guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Delivers to the last connection that called GetFromDatabaseAsync.
        /// </summary>
        public async Task GetFromDatabaseResponseAsync(WebCus e)
        {
            try
            {
                await _getFromDatabaseCaller.SendAsync("OnGetFromDatabaseAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Records the caller before forwarding the guid.
        /// </summary>
        public async Task GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getFromDatabaseCaller = Clients.Caller;
                if (CustomerAccountingHub.Server == null)
                    return;
                await CustomerAccountingHub.Server.GetFromDatabaseAsync(guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only the most recent caller is kept, so concurrent checks for different user names send
        /// every answer to one connection.
        /// </summary>
        public async Task CheckUserNameAsync(Guid guid,string userName, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _checkUserNameCaller = Clients.Caller;
                if (CustomerAccountingHub.Server == null)
                    return;
                await CustomerAccountingHub.Server.CheckUserNameAsync(guid,userName, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Forwards the bool answer as it arrives, with no user name attached, so the receiver can
        /// only match it by order.
        /// </summary>
        public async Task CheckUserNameResponseAsync(bool e)
        {
            try
            {
                await _checkUserNameCaller.SendAsync("OnCheckUserNameAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
