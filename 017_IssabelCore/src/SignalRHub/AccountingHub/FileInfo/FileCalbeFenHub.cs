/*
 * Relays file-information requests and answers between the connections on this hub and
 * FileInfoClientHub. GetAllAsync and SaveAsync broadcast a request to every connection here. A
 * connection answers by invoking GetAllResponse or SaveResponse, and these pass the payload on to
 * FileInfoClientHub.Server. Every other entry point calls SetServer first. SetServer stores this
 * instance and its caller-clients in statics, so the broadcasts can run through Server outside any
 * invocation. Server stays null until a connection has connected, pinged or answered.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.FileInfo
{
    public class FileCalbeFenHub : Microsoft.AspNetCore.SignalR.Hub
    {
        /// <summary>
        /// Static so that a later call made through Server can still broadcast after this
        /// invocation ends. It hides the inherited Clients property, which is why SetServer reads
        /// base.Clients explicitly.
        /// </summary>
        private static IHubCallerClients Clients;
        private static FileCalbeFenHub _server;
        public static FileCalbeFenHub Server
        {
            get
            {
                return _server;
            }
        }

        private void SetServer(FileCalbeFenHub value)
        {
            try
            {
                Clients = base.Clients;
                _server = value;
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        /// <summary>
        /// Refreshes the static references, then answers only the calling connection with
        /// PingPongAsync. It returns true even when the send fails; the exception is only logged
        /// and added to ret.
        /// </summary>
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
                    SetServer(this);
                    await base.OnConnectedAsync();
                }
                catch (Exception e) { Log.Error(e, ""); }
            }
        }


        public override async Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e) { WebErrorLog.Instance.StartLog(e); }
        }

        /// <summary>
        /// A connection calls this with its answer to OnGetAllItems, and the list is forwarded to
        /// FileInfoClientHub. If that hub has no stored instance, the answer is dropped silently.
        /// </summary>
        public async Task GetAllResponse(List<WebFileInfo> e)
        {
            try
            {
                SetServer(this);

                if (FileInfoClientHub.Server == null)
                    return;

                await FileInfoClientHub.Server.GetAllResponse(e);
            }
            catch (Exception e1) { Log.Error(e1, ""); }

        }

        /// <summary>
        /// Has no SetServer call of its own, so it relies on the static Clients from an earlier
        /// one. If there was none, Clients is null and the throw is logged.
        /// </summary>
        public async Task GetAllAsync(Guid entityGuid, FileManagement_Parts part, bool justFromCache, CancellationToken token, string tranName)
        {
            try
            {
                // With five payload arguments, the token goes to receivers as the fourth argument
                // and does not cancel the send.
                await Clients.All.SendAsync("OnGetAllItems", entityGuid, part, justFromCache, token, tranName);
            }
            catch (Exception e) { Log.Error(e, ""); }
        }



        /// <summary>
        /// Same relay as GetAllResponse, but for answers to OnSaveItems, forwarded to
        /// FileInfoClientHub.SaveResponse.
        /// </summary>
        public async Task SaveResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);

                if (FileInfoClientHub.Server == null)
                    return;

                await FileInfoClientHub.Server.SaveResponse(e);
            }
            catch (Exception e1) { Log.Error(e1, ""); }
        }

        /// <summary>
        /// The token is passed to receivers as the second argument of OnSaveItems and does not
        /// cancel the broadcast.
        /// </summary>
        public async Task SaveAsync(WebFileInfo item, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnSaveItems", item, token, tranName);
            }
            catch (Exception e) { Log.Error(e, ""); }
        }
    }
}
