/*
 * Relays file-info requests from front-end clients to FileCalbeFenHub.Server and sends the answers
 * back to the requesting connection. Unlike the other hubs, it stores the connection id for each
 * request kind rather than a caller proxy. The matching response method addresses that id through
 * the static Clients. Each GetAllAsync or SaveAsync overwrites the stored id for its kind, so
 * responses follow the most recent requester.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;

using Microsoft.AspNetCore.SignalR;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace IssabelCore.SignalRHub.AccountingHub.FileInfo
{
    public class FileInfoClientHub : Hub
    {
        /// <summary>
        /// Hides the inherited Clients. It holds a copy kept for sending from GetAllResponse and
        /// SaveResponse when they are called from another hub.
        /// </summary>
        static IHubCallerClients? Clients;
        static FileInfoClientHub? _server;
        /// <summary>
        /// Connection ids of the latest get-all and save requesters. They are read by the response
        /// methods to target a single client.
        /// </summary>
        static string? _getAllConnectionId;
        static string? _saveConnectionId;
        public static FileInfoClientHub? Server { get => _server; }

        void SetServer(FileInfoClientHub value)
        {
            try
            {

                Clients = base.Clients;
                _server = value;

            }
            catch (Exception e)
            {

                Serilog.Log.Error(e, "");

            }


        }

        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new();

            try
            {
                SetServer(this);

                // Targets the pinging connection by its id.
                await Clients!.Clients(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            // Returns true in every case; errors are only logged.
            return true;
        }
        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor();

            try
            {
                SetServer(this);

                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                // Disconnect refreshes the stored server and clients, but not the saved connection
                // ids.
                SetServer(this);

                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Forwards the entity guid, part and justFromCache flag unchanged. The id is recorded
        /// first so that GetAllResponse can answer this connection.
        /// </summary>
        public async Task GetAllAsync(Guid entityGuid, FileManagement_Parts part, bool justFromCache, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllConnectionId = Context.ConnectionId;
                // With no FileCalbeFenHub registered, the request stops here and the client never
                // receives OnGetAllItems.
                if (FileCalbeFenHub.Server == null) return;

                await FileCalbeFenHub.Server.GetAllAsync(entityGuid, part, justFromCache, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");

            }
        }
        /// <summary>
        /// Sends the list to the saved get-all connection only. A null id or unset Clients throws,
        /// and the catch logs it.
        /// </summary>
        public async Task GetAllResponse(List<WebFileInfo> e)
        {
            try
            {

                await Clients!.Client(_getAllConnectionId!).SendAsync("OnGetAllItems", e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }
        /// <summary>
        /// Records the caller's id for SaveResponse, then hands the item to FileCalbeFenHub.
        /// </summary>
        public async Task SaveAsync(WebFileInfo item, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _saveConnectionId = Context.ConnectionId;
                if (FileCalbeFenHub.Server == null) return;

                await FileCalbeFenHub.Server.SaveAsync(item, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");

            }
        }
        /// <summary>
        /// Delivers the save result as "OnSaveResponse" to the connection that last called
        /// SaveAsync.
        /// </summary>
        public async Task SaveResponse(ReturnedSaveFuncInfo e)
        {
            try
            {

                await Clients!.Client(_saveConnectionId!).SendAsync("OnSaveResponse", e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }
    }
}
