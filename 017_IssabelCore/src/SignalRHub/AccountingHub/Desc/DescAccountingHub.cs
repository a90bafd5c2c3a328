/*
 * Relays requests for WebDesc lists between DescClientHub and the clients connected to this hub.
 * GetAllAsync and GetAllWithSectionAsync are called through the static Server reference and
 * broadcast the request to every connection here. The answering client calls GetAllResponse or
 * GetAllWithSectionResponse, which forward the list to DescClientHub.Server. The instance and its
 * clients are kept in static fields that SetServer fills during invocations.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;

using Microsoft.AspNetCore.SignalR;

using Serilog;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.Desc
{
    public class DescAccountingHub : Hub
    {
        /// <summary>
        /// This static field hides the inherited Clients property. Inside this class, a bare
        /// Clients means this static copy, while base.Clients is the per-invocation one.
        /// </summary>
        static IHubCallerClients? Clients;
        static DescAccountingHub? _server = null;
        public static DescAccountingHub? Server { get => _server; }

        /// <summary>
        /// Copies base.Clients into the static field and stores the instance returned by Server. A
        /// later call replaces both.
        /// </summary>
        void SetServer(DescAccountingHub value)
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

                // Uses the static copy set just above to reply to the pinging connection.
                await Clients!.Clients(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            // Always true; failures are only logged.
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
                // Disconnect also re-registers this instance, which refreshes the stored clients.
                SetServer(this);

                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Invoked by an answering client. It forwards the full list to the client hub, or drops it
        /// when no DescClientHub is registered.
        /// </summary>
        public async Task GetAllResponse(List<WebDesc> e)
        {
            try
            {
                SetServer(this);
                if (DescClientHub.Server == null) return;

                await DescClientHub.Server.GetAllResponse(e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }
        /// <summary>
        /// Called through Server by DescClientHub. It broadcasts "OnGetAllItems" with the optional
        /// status filter, using clients stored by an earlier invocation.
        /// </summary>
        public async Task GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetAllItems", status, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");

            }
        }
        /// <summary>
        /// It registers this instance, then passes the sectioned list to DescClientHub.Server.
        /// </summary>
        public async Task GetAllWithSectionResponse(List<WebDesc> e)
        {
            try
            {
                SetServer(this);
                if (DescClientHub.Server == null) return;

                await DescClientHub.Server.GetAllWithSectionResponse(e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }
        /// <summary>
        /// Broadcasts a request filtered by section and optional status as
        /// "OnGetAllWithSectionItems".
        /// </summary>
        public async Task GetAllWithSectionAsync(DescSection section, bool? status, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetAllWithSectionItems", section, status, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");

            }
        }
    }
}
