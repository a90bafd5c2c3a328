/*
 * Relays Moein get and save requests to every connection on this hub, and passes their replies on
 * through MoeinClientHub.Server. Each incoming hub call, including connect and disconnect, stores
 * the current instance and its Clients in static fields. GetAsync and SaveAsync reuse that stored
 * Clients because they are called on Server directly rather than over a connection. A reply
 * arrives as a call to GetResponseAsync or SaveResponseAsync and is forwarded only when
 * MoeinClientHub.Server is set. Failures are logged and never rethrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;

using Microsoft.AspNetCore.SignalR;

namespace IssabelCore.SignalRHub.AccountingHub.Moein
{

    public class MoeinAccountingHub : Hub
    {
        /// <summary>
        /// Static and shared by every instance, and replaced on each SetServer call, so it names
        /// the instance from the most recent hub call.
        /// </summary>
        private static MoeinAccountingHub _server;
        /// <summary>
        /// Null until the first hub call. The broadcast methods send through it, so a broadcast
        /// made before any connection throws, and that exception is only logged.
        /// </summary>
        private static IHubCallerClients _clients;

        public static MoeinAccountingHub Server
        {
            get
            {
                return _server;
            }
        }

        private void SetServer(MoeinAccountingHub client)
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

        /// <summary>
        /// Sends PingPongAsync with true to the calling connection only. It returns true whether or
        /// not that send succeeds, and a failure is logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using JaegerMonitor momitor = new();
            ReturnedSaveFuncInfo res;
            try
            {
                res = new();
                try
                {
                    SetServer(this);
                    await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                    res.AddReturnedValue(e, "");
                }
                return true;
            }
            finally
            {

            }
        }

        /// <summary>
        /// Registering on connect makes this hub available as Server before the peer invokes
        /// anything.
        /// </summary>
        public override async Task OnConnectedAsync()
        {
            using JaegerMonitor momitor = new();
            try
            {
                SetServer(this);
                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {

            }
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            try
            {

                // Registration also runs on disconnect, so Server can end up naming the instance
                // of the connection that just left.
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
            }
        }


        #region Get

        /// <summary>
        /// The token travels as one of the broadcast arguments and is not the cancellation
        /// parameter of SendAsync.
        /// </summary>
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAsync", guid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {
            }
        }

        public async Task GetResponseAsync(WebMoein e)
        {
            try
            {
                SetServer(this);
                // When no MoeinClientHub is registered, the reply is discarded with no log entry.
                if (MoeinClientHub.Server == null) { return; }
                await MoeinClientHub.Server.GetResponseAsync(e);
            }
            catch (Exception er)
            {

                Serilog.Log.Error(er, "");
            }
            finally
            {
            }
        }

        #endregion

        #region Save

        public async Task SaveAsync(WebMoein moein, bool updateAccount, short tryCount, CancellationToken token, string tranName)
        {
            try
            {

                // Broadcast like GetAsync, with the update flag and retry count passed through
                // unchanged.
                await _clients.All.SendAsync("OnSaveAsync", moein, updateAccount, tryCount, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            finally
            {

            }
        }

        public async Task SaveResponseAsync(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                if (MoeinClientHub.Server == null) { return; }
                await MoeinClientHub.Server.SaveResponseAsync(e);
            }
            catch (Exception er)
            {

                Serilog.Log.Error(er, "");
            }
            finally
            {

            }
        }
        #endregion

    }
}
