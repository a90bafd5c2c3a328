/*
 * A hub that takes customer-title requests from clients, passes them to
 * CusTitelAccountingHub.Server, and delivers results through GetAllResponseAsync and
 * GetResponseAsync. All state is static and shared by every connection. SetServer records the
 * latest hub instance and its Clients, and each request records its caller. As a result, a
 * response goes to whoever made the most recent request of that kind.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.DataAccess.DapperBase;
using PacketParser.DataAccess;
using PacketParser.Entities;
using Serilog;

namespace IssabelCore.SignalRHub.AccountingHub.CusTitel
{
    public class CusTitelClientHub : Hub
    {
        private static CusTitelClientHub _server;
        private static IHubCallerClients _clients;
        private static IClientProxy _getAllCaller;
        /// <summary>
        /// These stay null until GetAllAsync or GetAsync runs. A response sent before that throws
        /// inside the send, and the error is only logged.
        /// </summary>
        private static IClientProxy _getCaller;

        public static new CusTitelClientHub Server
        {
            get { return _server; }
        }

        public void SetServer(CusTitelClientHub client)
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

        /// <summary>
        /// Replies PingPongAsync to this connection and returns true whether or not the reply was
        /// sent; a failure is only logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var momitor = new JaegerMonitor("PingPong");
            var res = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return true;
        }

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

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using var monitor = new JaegerMonitor("OnDisconnectedAsync");
            try
            {
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public async Task GetAllResponseAsync(List<WebCusTitle> e)
        {
            try
            {
                // Sends to the caller of the latest GetAllAsync, not to the connection that calls
                // this method.
                await _getAllCaller.SendAsync("OnGetAllAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // The caller is recorded before the null check, so it is remembered even when no
                // accounting hub is there to answer. In that case no OnGetAllAsync is ever sent.
                _getAllCaller = Clients.Caller;
                if (CusTitelAccountingHub.Server == null)
                {
                    return;
                }
                await CusTitelAccountingHub.Server.GetAllAsync(status, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task GetResponseAsync(WebCusTitle e)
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

        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Follows the same pattern as GetAllAsync: a later GetAsync from another
                // connection replaces this caller, and OnGetAsync goes to the latest one.
                _getCaller = Clients.Caller;
                if (CusTitelAccountingHub.Server == null)
                {
                    return;
                }
                await CusTitelAccountingHub.Server.GetAsync(guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
