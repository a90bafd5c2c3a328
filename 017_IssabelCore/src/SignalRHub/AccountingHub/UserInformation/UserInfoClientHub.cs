/*
 * Forms the front side of the user-information lookup. GetAsync registers this hub, keeps the
 * caller's proxy in a static field and asks UserCalbeFenHub.Server to broadcast the request.
 * GetUserInformationResponse later sends the answer as OnGetItem to that stored proxy. Connect and
 * disconnect leave Server unset, so answers can only be delivered after some connection has pinged
 * or called GetAsync.
 */
using IssabelCore.SignalRHub.AccountingHub.UserAcc;
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.UserInformation
{
    public class UserInfoClientHub : Hub
    {
        private static IHubCallerClients Clients;
        /// <summary>
        /// Shared across connections and overwritten by each GetAsync, so an answer goes to the
        /// caller of the latest request.
        /// </summary>
        private static IClientProxy _getCaller;
        private static UserInfoClientHub _server = null;
        public static UserInfoClientHub Server
        {
            get { return _server; }
        }
        private void SetServer(UserInfoClientHub value)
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
                // Replies to the caller only; the return value is true regardless of the outcome.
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
            try
            {
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }
        public async Task GetAsync(CancellationToken token, string tranName)
        {
            try
            {

                SetServer(this);
                // Saved before the request is forwarded, so the answer path finds it set.
                _getCaller = base.Clients.Caller;
                // With no accounting hub registered, the request is dropped silently.
                if (UserCalbeFenHub.Server == null) { return; }
                await UserCalbeFenHub.Server.GetAsync(token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task GetUserInformationResponse(WebUserInformation e)
        {
            try
            {
                // If no GetAsync has run yet, _getCaller is null, and the resulting exception is
                // only logged.
                await _getCaller.SendAsync("OnGetItem", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
