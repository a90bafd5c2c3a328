/*
 * Front end for callers asking for Moein and tafsil-group relations. GetAllAsync stores the
 * calling connection in a static proxy and forwards the query to
 * MoeinTafsilGroupRelationsAccountingHub.Server. When the accounting hub later calls
 * GetAllResponseAsync on this hub's Server, the list is sent to that stored caller as
 * "OnGetAllAsync". With a single slot, overlapping queries are answered to whoever asked last.
 */
using Microsoft.AspNetCore.SignalR;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

using Serilog;

namespace IssabelCore.SignalRHub.AccountingHub.MoeinTafsilGroupRelations
{
    public class MoeinTafsilGroupRelationsClientHub : Hub
    {
        private static MoeinTafsilGroupRelationsClientHub _server;
        private static IHubCallerClients _clients;
        /// <summary>
        /// Set only by GetAllAsync; until then it is null and a response send throws, which is
        /// caught and logged.
        /// </summary>
        private static IClientProxy _getAllCaller;
        public static MoeinTafsilGroupRelationsClientHub Server => _server;

        public void SetServer(MoeinTafsilGroupRelationsClientHub client)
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
        /// Replies to the calling connection only and reports true regardless of the outcome.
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
        /// Without SetServer here, Server is null after a bare connect, so the accounting hub
        /// discards responses until a client pings or queries.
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

        public async Task GetAllResponseAsync(List<WebMoeinTafsilGroupRelation> e)
        {
            try
            {
                await _getAllCaller.SendAsync("OnGetAllAsync", e);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }

        /// <summary>
        /// Stores the caller before forwarding so that the later response can find it; if the
        /// accounting hub has no instance, the query stops here and the caller hears nothing.
        /// </summary>
        public async Task GetAllAsync(Guid? moeinGuid, Guid? tafsilLevelGuid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllCaller = Clients.Caller;
                if (MoeinTafsilGroupRelationsAccountingHub.Server is null)
                    return;
                await MoeinTafsilGroupRelationsAccountingHub.Server.GetAllAsync(moeinGuid, tafsilLevelGuid, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
