/*
 * Accepts Moein get and save requests from callers and forwards them to MoeinAccountingHub.Server.
 * Each request first stores the calling connection in a static proxy for that operation. When
 * GetResponseAsync or SaveResponseAsync is later invoked on this hub's static Server, the answer
 * is pushed to the stored caller as "OnGetAsync" or "OnSaveAsync". Get and save keep separate
 * slots, so one does not disturb the other, but a second request of the same kind replaces the
 * first caller.
 */
using Microsoft.AspNetCore.SignalR;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

using Serilog;

namespace IssabelCore.SignalRHub.AccountingHub.Moein
{
    public class MoeinClientHub : Hub
    {
        private static MoeinClientHub _server;
        private static IHubCallerClients _clients;
        /// <summary>
        /// Each slot holds only the last caller of its operation and stays null until that
        /// operation has been requested once.
        /// </summary>
        private static IClientProxy _getCaller;
        private static IClientProxy _saveCaller;
        public static MoeinClientHub Server => _server;

        public void SetServer(MoeinClientHub client)
        {
            try
            {
                _clients = Clients;
                _server = client;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Returns true whether or not the reply reached the caller; errors are only logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using (var monitor = new JaegerMonitor())
            {

                ReturnedSaveFuncInfo res = new();
                try
                {
                    SetServer(this);
                    await _clients.Clients(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    res.AddReturnedValue(e, "", nameof(PingPong));
                }
                return true;
            }
        }

        /// <summary>
        /// Leaves Server unset; only a ping or request from a client stores this hub for the
        /// accounting side to call back.
        /// </summary>
        public override async Task OnConnectedAsync()
        {
            using (var monitor = new JaegerMonitor())
            {

                try
                {
                    await base.OnConnectedAsync();
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using (var monitor = new JaegerMonitor())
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
        }

        // response
        public async Task GetResponseAsync(WebMoein e)
        {
            // Sends to the caller stored by GetAsync; if no get request has run yet, the proxy is
            // null and the resulting exception is logged.
            try
            {
                await _getCaller.SendAsync("OnGetAsync", e);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }

        // send
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            // The caller must be stored before forwarding, since the reply arrives in a later,
            // separate call; without an accounting instance the request returns silently and no
            // reply follows.
            try
            {
                SetServer(this);
                _getCaller = Clients.Caller;
                if (MoeinAccountingHub.Server is null)
                    return;
                await MoeinAccountingHub.Server.GetAsync(guid, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        // response
        public async Task SaveResponseAsync(ReturnedSaveFuncInfo e)
        {
            // Delivers the save result to the caller stored by SaveAsync, not to the one stored by
            // GetAsync.
            try
            {
                await _saveCaller.SendAsync("OnSaveAsync", e);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }

        // send
        public async Task SaveAsync(WebMoein moein, bool updateAccount, short tryCount, CancellationToken token, string tranName)
        {
            // updateAccount and tryCount are passed through unchanged; no retrying happens in this
            // hub.
            try
            {
                SetServer(this);
                _saveCaller = Clients.Caller;
                if (MoeinAccountingHub.Server is null)
                    return;
                await MoeinAccountingHub.Server.SaveAsync(moein, updateAccount, tryCount, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
