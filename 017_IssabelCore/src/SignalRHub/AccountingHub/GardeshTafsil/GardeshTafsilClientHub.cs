/*
 * Front-end half of the same query path. A client invokes GetAllAsync, which records that caller
 * and forwards the query to GardeshTafsilAccountingHub.Server. When the answer comes back, the
 * accounting hub calls GetAllResponse on this hub's Server, which sends the bytes to the recorded
 * caller as OnGetAllItems. Connecting alone does not set Server; only PingPong or GetAllAsync
 * does. An answer that arrives before either of those is dropped by the accounting hub.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.GardeshTafsil
{
    public class GardeshTafsilClientHub : Microsoft.AspNetCore.SignalR.Hub
    {
        private static IHubCallerClients Clients;
        /// <summary>
        /// There is one slot for the whole hub, and each GetAllAsync replaces it. An answer
        /// therefore goes to whichever connection asked most recently. It is null until the first
        /// GetAllAsync.
        /// </summary>
        private static IClientProxy _getAllCaller;
        private static GardeshTafsilClientHub _server;
        public static GardeshTafsilClientHub Server
        {
            get
            {
                return _server;
            }
        }

        private void SetServer(GardeshTafsilClientHub value)
        {
            try
            {
                Clients = base.Clients;
                _server = value;
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        public async Task<bool> PingPong(string message)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    SetServer(this);

                    await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception e) { Log.Error(e, ""); ret.AddReturnedValue(e); }
            }

            return true;
        }


        public override async Task OnConnectedAsync()
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    await base.OnConnectedAsync();
                }
                catch (Exception e) { Log.Error(e, ""); }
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
                catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
            }
        }

        /// <summary>
        /// SetServer must run before forwarding, so that the accounting hub can find this instance
        /// when the answer returns.
        /// </summary>
        public async Task GetAllAsync(GardeshTafsiliFilter filter, EnSystem system, string tranName, CancellationToken token)
        {
            try
            {
                SetServer(this);
                // Recorded before the null check, so the caller is kept even when the query cannot
                // be forwarded.
                _getAllCaller = base.Clients.Caller;

                // With no stored accounting-hub instance, nothing is forwarded and the client gets
                // no reply.
                if (GardeshTafsilAccountingHub.Server == null)
                    return;

                await GardeshTafsilAccountingHub.Server.GetAllAsync(filter, system, tranName, token);
            }
            catch (Exception e) { Log.Error(e, ""); }

        }
        /// <summary>
        /// Runs on the stored instance when the accounting hub relays an answer. If no request has
        /// been recorded, the send throws on the null proxy and the exception is logged.
        /// </summary>
        public async Task GetAllResponse(byte[] e)
        {
            try
            {
                await _getAllCaller.SendAsync("OnGetAllItems", e);
            }
            catch (Exception e1) { Log.Error(e1, ""); }
        }
    }
}
