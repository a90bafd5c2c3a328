/*
 * Relays transaction control between callers of ContextHolderClientHub and the clients connected
 * to this hub. Begin, commit, rollback and exist requests are broadcast to every connected client.
 * The matching response methods, which those clients invoke, hand the result to
 * ContextHolderClientHub.Server. Both directions rely on static state: SetServer stores the latest
 * hub instance and its caller clients, and the broadcast methods reuse that stored Clients. A
 * connection, ping or response must therefore have run SetServer before a broadcast can reach
 * anyone; until then the send throws on a null Clients and the error is only logged.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Microsoft.AspNetCore.SignalR;

namespace IssabelCore.SignalRHub.AccountingHub.ContextHolder
{
    public class ContextHolderAccountingHub : Hub
    {
        /// <summary>
        /// Static field that shadows the inherited Hub.Clients, so every unqualified Clients in
        /// this class means this field; that is why SetServer reads base.Clients.
        /// </summary>
        private static IHubCallerClients Clients;
        /// <summary>
        /// Last hub instance that ran SetServer, exposed as Server so other hubs can call into this
        /// one without a hub context of their own.
        /// </summary>
        private static ContextHolderAccountingHub _server;
        public static new ContextHolderAccountingHub Server
        {
            get { return _server; }
        }
        /// <summary>
        /// Copies this invocation's clients and the given instance into the static fields; each
        /// later call overwrites both, so they reflect the most recent connection, disconnection,
        /// ping or response.
        /// </summary>
        private void SetServer(ContextHolderAccountingHub value)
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
        /// Stores this instance, then replies PingPongAsync(true) to the calling connection only;
        /// the result is true whether or not the reply was sent, and a failed send is just logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor("PingPong");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return true;
        }
        /// <summary>
        /// Storing the instance on connect is what lets the broadcast methods work once any client
        /// has connected; the using span covers the whole method.
        /// </summary>
        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor("OnConnectedAsync");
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

        /// <summary>
        /// Also refreshes the static state; errors here go to WebErrorLog.Instance rather than
        /// Serilog.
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
        /// Broadcasts the rollback to all clients through the stored Clients without calling
        /// SetServer; the outcome comes back separately through RollBackResponse.
        /// </summary>
        public async Task RollBackTransactionAsync(EnCacheConfig config, string tranName, bool disposeContext)
        {
            try
            {
                await Clients.All.SendAsync("OnRollBackTransaction", config, tranName, disposeContext);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Called by a connected client with the rollback result; it is passed to
        /// ContextHolderClientHub.Server, or dropped silently when that hub has no stored instance
        /// yet.
        /// </summary>
        public async Task RollBackResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                if (ContextHolderClientHub.Server == null)
                {
                    return;
                }
                await ContextHolderClientHub.Server.RollBackResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same round trip as rollback, with the timeout sent along; the answer arrives through
        /// BeginResponse.
        /// </summary>
        public async Task BeginTransactionAsync(EnCacheConfig config, string tranName, int timeout)
        {
            try
            {
                await Clients.All.SendAsync("OnBeginTransaction", config, tranName, timeout);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task BeginResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                if (ContextHolderClientHub.Server == null)
                {
                    return;
                }
                await ContextHolderClientHub.Server.BeginTransactionResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Broadcast for commit; the answer arrives through CommitResponse.
        /// </summary>
        public async Task CommitTransactionAsync(EnCacheConfig config, string tranName, bool disposedContext)
        {
            try
            {
                await Clients.All.SendAsync("OnCommitTransaction", config, tranName, disposedContext);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task CommitResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                if (ContextHolderClientHub.Server == null)
                {
                    return;
                }
                await ContextHolderClientHub.Server.CommitTransactionResponse(e);
            }
            catch(Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Only the transaction name is sent; the answer comes back as a bare bool through
        /// ExistTransactionResponse.
        /// </summary>
        public async Task ExistTransactionAsync(string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnExistTransaction", tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task ExistTransactionResponse(bool e)
        {
            try
            {
                SetServer(this);
                if (ContextHolderClientHub.Server == null)
                {
                    return;
                }
                await ContextHolderClientHub.Server.ExistTransactionResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
