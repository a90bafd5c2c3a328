/*
 * Forms the front side of the user-account lookup. A connection calls GetAsync, and the hub
 * registers itself, remembers that caller in a static proxy and asks UserAccAccountingHub.Server
 * to broadcast the request. When the accounting side answers, GetResponse sends OnGetUser to the
 * remembered caller. Connect and disconnect do not register this hub, so Server stays null until
 * some connection pings or calls GetAsync.
 */
using IssabelCore.SignalRHub.AccountingHub.UserInformation;
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.UserAcc
{
    public class UserAccClientHub : Hub
    {
        private static IHubCallerClients Clients;
        /// <summary>
        /// Holds the caller of the most recent GetAsync from any connection; every GetResponse is
        /// sent to whoever is stored here at that moment.
        /// </summary>
        private static IClientProxy _getCaller;
        private static UserAccClientHub _server = null;
        public static UserAccClientHub Server
        {
            get { return _server; }
        }

        private void SetServer(UserAccClientHub value)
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
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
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
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public override async Task OnDisconnectedAsync(Exception? exception)
        {
            using var momitor = new JaegerMonitor();
            try
            {
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {

                SetServer(this);
                // Stored before the request is forwarded, so it is already set when the answer
                // reaches GetResponse.
                _getCaller = base.Clients.Caller;
                // If no accounting hub instance has registered, the request is dropped without
                // logging.
                if (UserAccAccountingHub.Server == null) { return; }
                await UserAccAccountingHub.Server.GetAsync(guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task GetResponse(WebUserAcc e)
        {
            try
            {
                // If GetResponse runs before any GetAsync has set _getCaller, the call throws and
                // the answer is only logged.
                await _getCaller.SendAsync("OnGetUser", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
