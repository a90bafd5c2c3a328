/*
 * Acts as the accounting-side end of a request/response relay for metadata. MetaDataClientHub
 * calls GetAllAsync or RemoveRangeAsync on the static Server, and each call is broadcast to every
 * connection of this hub. An accounting client replies by invoking the matching response method,
 * which forwards the result to MetaDataClientHub.Server. SetServer refreshes the static instance
 * and client set on connect, disconnect, ping and response, so requests can only be relayed after
 * at least one of these has run here.
 */
using Microsoft.AspNetCore.SignalR;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

using Serilog;

namespace IssabelCore.SignalRHub.AccountingHub.MetaData
{
    public class MetaDataAccountinHub : Hub
    {
        /// <summary>
        /// Shared across hub instances so the client hub can call in through Server; _clients is
        /// the client set captured by the last SetServer call.
        /// </summary>
        private static MetaDataAccountinHub _server;
        private static IHubCallerClients _clients;
        public static MetaDataAccountinHub Server => _server;

        private void SetServer(MetaDataAccountinHub client)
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
        /// Replies to the caller alone and always returns true; a send failure is logged and not
        /// reported back.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using (var momitor = new JaegerMonitor())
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

        public override async Task OnConnectedAsync()
        {
            using (var momitor = new JaegerMonitor())
            {

                try
                {
                    SetServer(this);
                    await base.OnConnectedAsync();
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }

        /// <summary>
        /// Unlike OnConnectedAsync, this has no monitor around it, and errors go to WebErrorLog
        /// rather than Serilog.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
            }
        }

        /// <summary>
        /// Goes to all accounting connections, not one chosen client; filter, token and transaction
        /// name become the message arguments in that order.
        /// </summary>
        public async Task GetAllAsync(MetaDataFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnGetAllAsync", filter, token, tranName);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }

        public async Task GetAllResponseAsync(List<WebMetaData> e)
        {
            try
            {
                SetServer(this);
                if (MetaDataClientHub.Server is null)
                    return;
                await MetaDataClientHub.Server.GetAllAsyncResponse(e);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }

        /// <summary>
        /// Accounting clients must listen for the name "OnRemoveRangAsync" exactly as written here;
        /// entity guid, part, token and transaction name are the four arguments.
        /// </summary>
        public async Task RemoveRangeAsync(Guid entityGuid, EntityPart part, CancellationToken token, string tranName)
        {
            try
            {
                await _clients.All.SendAsync("OnRemoveRangAsync", entityGuid, part, token, tranName);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }

        /// <summary>
        /// Returns the removal result to the client hub; if that hub has not stored an instance
        /// yet, the result is discarded.
        /// </summary>
        public async Task RemoveRangeResponseAsync(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                if (MetaDataClientHub.Server is null)
                    return;
                await MetaDataClientHub.Server.RemoveRangeResponseAsync(e);
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
        }
    }
}
