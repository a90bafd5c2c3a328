/*
 * Front end for callers that want metadata work done on the accounting side. GetAllAsync and
 * RemoveRangeAsync store the calling connection in a static proxy and then forward the request to
 * MetaDataAccountinHub.Server. Later, the accounting hub calls GetAllAsyncResponse or
 * RemoveRangeResponseAsync on this hub's static Server, and the result goes to the stored proxy.
 * There is one proxy slot per operation rather than per request, so with two overlapping requests
 * of the same kind the answer goes to whichever caller asked last.
 */
using Microsoft.AspNetCore.SignalR;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

using Serilog;

namespace IssabelCore.SignalRHub.AccountingHub.MetaData
{
    public class MetaDataClientHub : Hub
    {
        private static MetaDataClientHub _server;
        private static IHubCallerClients _clients;
        /// <summary>
        /// Written by the request method and read by its response method; before any request has
        /// run it is null, so the response send throws and the catch logs it.
        /// </summary>
        private static IClientProxy _getAllCaller;
        private static IClientProxy _removeRangeCaller;
        public static MetaDataClientHub Server => _server;

        public void SetServer(MetaDataClientHub client)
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
        /// SetServer is not called here, so connecting alone leaves Server null; it is only set
        /// once a client pings or sends a request, and until then the accounting hub drops
        /// responses.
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

        /// <summary>
        /// Pushes the list to the stored caller only, under the name "OnGetAllAsync".
        /// </summary>
        public async Task GetAllAsyncResponse(List<WebMetaData> e)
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
        /// The caller is stored before forwarding because the answer comes back later through a
        /// separate invocation; if the accounting hub has no stored instance, the request ends here
        /// and the caller gets no reply.
        /// </summary>
        public async Task GetAllAsync(MetaDataFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllCaller = Clients.Caller;
                if (MetaDataAccountinHub.Server is null)
                    return;
                await MetaDataAccountinHub.Server.GetAllAsync(filter, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Toward callers the name is "OnRemoveRangeAsync", which differs from the
        /// "OnRemoveRangAsync" the accounting hub broadcasts to its own clients.
        /// </summary>
        public async Task RemoveRangeResponseAsync(ReturnedSaveFuncInfo e)
        {
            try
            {
                await _removeRangeCaller.SendAsync("OnRemoveRangeAsync", e);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }

        /// <summary>
        /// Same store-then-forward order as GetAllAsync, using the separate removal slot so that a
        /// pending get keeps its own caller.
        /// </summary>
        public async Task RemoveRangeAsync(Guid entityGuid, EntityPart part, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _removeRangeCaller = Clients.Caller;
                if (MetaDataAccountinHub.Server is null)
                    return;
                await MetaDataAccountinHub.Server.RemoveRangeAsync(entityGuid, part, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
