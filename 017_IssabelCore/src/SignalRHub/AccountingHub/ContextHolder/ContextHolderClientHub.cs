/*
 * Client-facing relay for transaction control: roll back, begin, commit and existence checks. Each
 * request method stores the caller's proxy in its own static slot, captures this hub through
 * SetServer, and forwards the call to ContextHolderAccountingHub.Server when one exists. The
 * matching Response method, called on the captured Server, sends the result to the proxy stored by
 * its request, under an event name specific to that operation. A request must therefore come
 * before its response, and only the latest caller of each operation is remembered.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.Entities;

namespace IssabelCore.SignalRHub.AccountingHub.ContextHolder
{
    /// <summary>
    /// SignalR Hub
    /// </summary>
    public class ContextHolderClientHub : Hub
    {
        /// <summary>
        /// SignalR Client SignalR Hub Callers
        /// </summary>
        static IHubCallerClients Clients;
        /// <summary>
        /// There is one slot per operation, so a pending begin and a pending commit from different
        /// clients do not overwrite each other. Two requests of the same kind do, however, and the
        /// earlier caller gets no reply.
        /// </summary>
        static IClientProxy _rollBackTransactionCaller;
        static IClientProxy _beginTransactionCaller;
        static IClientProxy _commitTransactionCaller;
        static IClientProxy _existsTransactionCaller;

        /// <summary>
        /// SignalR Client SignalR Server
        /// </summary>
        static ContextHolderClientHub _server;
        /// <summary>
        /// Set only by PingPong and the four request methods; connecting alone leaves it null.
        /// </summary>
        public static ContextHolderClientHub Server
        {
            get { return _server; }
        }

        /// <summary>
        /// set SignalR Connection Server
        /// </summary>
        private void SetServer(ContextHolderClientHub value)
        {
            try
            {
                Clients = base.Clients;
                _server = value;
            }
            catch (Exception e) { Serilog.Log.Error(e, ""); }
        }

        /// <summary>
        /// SignalR PingPong
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                try
                {
                    this.SetServer(this);
                    await Clients.Clients(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }
                // Returns true even when the send failed.
                return true;
            }
        }

        /// <summary>
        /// SignalR OnConnectedAsync
        /// </summary>
        public override async Task OnConnectedAsync()
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    await base.OnConnectedAsync();
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                }
            }
        }

        /// <summary>
        /// SignalR OnDisconnectedAsync
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception? exception)
        {
            try
            {
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }
        /// <summary>
        /// RollBackTransaction
        /// </summary>
        public async Task RollBackTransaction(EnCacheConfig config, string tranName, bool disposeContext)
        {
            try
            {
                this.SetServer(this);
                // Stored before checking the accounting hub, so a dropped request still replaces
                // the previous caller.
                _rollBackTransactionCaller = base.Clients.Caller;
                if (ContextHolderAccountingHub.Server == null)
                {
                    // With no captured accounting hub, the request is dropped and the caller
                    // receives no OnRollBackTransaction event.
                    return;
                }

                await ContextHolderAccountingHub.Server.RollBackTransactionAsync(config, tranName, disposeContext);
            }
            catch (Exception e) { Serilog.Log.Error(e, ""); }
        }
        public async Task RollBackResponse(PacketParser.BusinessLayer.ReturnedSaveFuncInfo e)
        {
            try
            {
                // Sends the result to whoever last called RollBackTransaction; if no one has, the
                // null proxy throws and the error is only logged.
                await _rollBackTransactionCaller.SendAsync("OnRollBackTransaction", e);
            }
            catch (Exception e1) { Serilog.Log.Error(e1, ""); }
        }
        /// <summary>
        /// BeginTransaction
        /// </summary>
        public async Task BeginTransaction(EnCacheConfig config, string tranName, int timeout)
        {
            try
            {
                this.SetServer(this);
                _beginTransactionCaller = base.Clients.Caller;
                if (ContextHolderAccountingHub.Server == null)
                {
                    return;
                }

                // Same pattern as RollBackTransaction; the timeout is forwarded unchanged.
                await ContextHolderAccountingHub.Server.BeginTransactionAsync(config, tranName, timeout);
            }
            catch (Exception e) { Serilog.Log.Error(e, ""); }
        }
        public async Task BeginTransactionResponse(PacketParser.BusinessLayer.ReturnedSaveFuncInfo e)
        {
            try
            {
                // Delivered as OnBeginTransaction to the last BeginTransaction caller.
                await _beginTransactionCaller.SendAsync("OnBeginTransaction", e);
            }
            catch (Exception e1) { Serilog.Log.Error(e1, ""); }
        }
        /// <summary>
        /// CommitTransaction
        /// </summary>
        public async Task CommitTransaction(EnCacheConfig config, string tranName, bool disposedContext)
        {
            try
            {
                this.SetServer(this);
                _commitTransactionCaller = base.Clients.Caller;
                if (ContextHolderAccountingHub.Server == null)
                {
                    return;
                }

                // Forwards config, tranName and the dispose flag in the same order as the rollback
                // path.
                await ContextHolderAccountingHub.Server.CommitTransactionAsync(config, tranName, disposedContext);
            }
            catch (Exception e) { Serilog.Log.Error(e, ""); }
        }
        public async Task CommitTransactionResponse(PacketParser.BusinessLayer.ReturnedSaveFuncInfo e)
        {
            try
            {
                // Delivered as OnCommitTransaction to the last CommitTransaction caller.
                await _commitTransactionCaller.SendAsync("OnCommitTransaction", e);
            }
            catch (Exception e1) { Serilog.Log.Error(e1, ""); }
        }
        /// <summary>
        /// Exist Transaction
        /// </summary>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task ExistsTransaction(string tranName)
        {
            try
            {
                this.SetServer(this);
                _existsTransactionCaller = base.Clients.Caller;
                if (ContextHolderAccountingHub.Server == null)
                {
                    return;
                }

                // The hub method is named ExistsTransaction but forwards to ExistTransactionAsync;
                // clients must invoke the name with the s.
                await ContextHolderAccountingHub.Server.ExistTransactionAsync(tranName);
            }
            catch (Exception e) { Serilog.Log.Error(e, ""); }
        }
        public async Task ExistTransactionResponse(bool e)
        {
            try
            {
                // Sends only the bool, without tranName, to the last ExistsTransaction caller.
                await _existsTransactionCaller.SendAsync("OnExistTransaction", e);
            }
            catch (Exception e1) { Serilog.Log.Error(e1, ""); }
        }
    }
}
