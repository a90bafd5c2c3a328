/*
 * Relays cashier queries between requesting clients and the connections that answer them. Query
 * methods such as GetAllAsync broadcast an event to every connection on this hub, and the matching
 * response methods hand the answer on to CashierClientHub.Server. SignalR builds a new hub object
 * per call, so SetServer copies the current instance and its Clients into static fields, and other
 * code reaches this hub through Server. The query methods use that static Clients, so they depend
 * on SetServer having run in an earlier connect, ping or response call.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.Entities;

namespace IssabelCore.SignalRHub.AccountingHub.Cashier
{
    /// <summary>
    /// SignalR Hub
    /// </summary>
    public class CashierAccountingHub : Hub
    {
        #region global Values
        /// <summary>
        /// SignalR Client SignalR Hub Callers
        /// </summary>
        static IHubCallerClients Clients;

        /// <summary>
        /// SignalR Client SignalR Server
        /// </summary>
        static CashierAccountingHub _server;
        /// <summary>
        /// Returns the hub instance captured by the latest SetServer call, or null before any
        /// connection, ping or response has reached this hub.
        /// </summary>
        public static CashierAccountingHub Server
        {
            get { return _server; }
        }

        /// <summary>
        /// set SignalR Connection Server
        /// </summary>
        private void SetServer(CashierAccountingHub value)
        {
            try
            {
                // Both statics are overwritten on each call, so with concurrent connections the
                // last writer wins.
                Clients = base.Clients;
                _server = value;
            }
            catch (Exception e) { Serilog.Log.Error(e, ""); }
        }
        #endregion

        #region General Function/Action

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
                    // Passing the current ConnectionId to Clients.Clients targets only the calling
                    // connection, which receives PingPongAsync with true.
                    await Clients.Clients(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }
                // Returns true even when the send threw; the exception is only logged.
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
                    // Capturing here makes Server and Clients available as soon as any connection
                    // opens.
                    this.SetServer(this);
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
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    this.SetServer(this);
                    await base.OnDisconnectedAsync(exception);
                }
                catch (Exception e)
                {
                    // Unlike the other handlers, disconnect failures go to WebErrorLog rather than
                    // Serilog.
                    WebErrorLog.Instance.StartLog(e);
                }
            }
        }
        #endregion

        #region Cashier

        /// <summary>
        /// GetAllResponse Cashier
        /// </summary>
        public async Task GetAllResponse(List<WebCashier> e)
        {
            try
            {
                this.SetServer(this);
                // Without a captured client hub there is nowhere to deliver the list, so the
                // response is dropped silently.
                if (CashierClientHub.Server == null)
                {
                    return;
                }

                await CashierClientHub.Server.GetAllResponse(e);
            }
            catch (Exception e1) { Serilog.Log.Error(e1, ""); }
        }

        /// <summary>
        /// GetAllAsync Cashier
        /// </summary>
        public async Task GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            try
            {
                // Goes to every connection on this hub, not to one, with arguments in the order
                // status, token, tranName. If no SetServer call has run yet, Clients is null and
                // the resulting exception is only logged.
                await Clients.All.SendAsync("OnGetAllItems", status, token, tranName);
            }
            catch (Exception e1) { Serilog.Log.Error(e1, ""); }
        }

        /// <summary>
        /// GetResponse Cashier
        /// </summary>
        public async Task GetResponse(WebCashier e)
        {
            try
            {

                this.SetServer(this);
                if (CashierClientHub.Server == null)
                {
                    return;
                }

                // Same relay as GetAllResponse, for a single item.
                await CashierClientHub.Server.GetResponse(e);
            }
            catch (Exception e1) { Serilog.Log.Error(e1, ""); }
        }

        /// <summary>
        /// GetAsync Cashier
        /// </summary>
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetItem", guid, token, tranName);
            }
            catch (Exception e1) { Serilog.Log.Error(e1, ""); }
        }

        /// <summary>
        /// GetByUsernameResponse Cashier
        /// </summary>
        public async Task GetByUsernameResponseAsync(WebCashier e)
        {
            try
            {

                this.SetServer(this);
                if (CashierClientHub.Server == null)
                {
                    return;
                }

                await CashierClientHub.Server.GetByUsernameResponseAsync(e);

            }
            catch (Exception e1) { Serilog.Log.Error(e1, ""); }
        }

        /// <summary>
        /// GetByUsernameAsync Cashier
        /// </summary>
        public async Task GetByUsernameAsync(string username, CancellationToken token, string tranName)
        {
            try
            {
                // The broadcast event is OnGetByUsernameAsync, unlike OnGetAllItems and OnGetItem;
                // listeners must subscribe to that exact name.
                await Clients.All.SendAsync("OnGetByUsernameAsync", username, token, tranName);
            }
            catch (Exception e1) { Serilog.Log.Error(e1, ""); }
        }
        #endregion
    }
}
