/*
 * Broadcasts requests arriving from TafsilNumberClientHub to every connection of this hub, and
 * relays the listeners' answers back. TafsilNumberClientHub calls a request method such as
 * GetInfoAsync on the static Server instance, and that method sends an On... message with its
 * arguments to all connections. A listener answers by invoking the matching ...ResponseAsync
 * method here, which hands the result to TafsilNumberClientHub.Server for delivery to the original
 * caller. Request methods use the static Clients stored by SetServer, so they reach listeners only
 * after some connection here has connected or called in. Answers are dropped while
 * TafsilNumberClientHub.Server is null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace IssabelCore.SignalRHub.AccountingHub.TafsilNumber
{
    public class TafsilNumberAccountingHub : Hub
    {
        #region Fields
        private static TafsilNumberAccountingHub _server;
        /// <summary>
        /// This field hides the inherited Hub.Clients, so the unqualified Clients below is the
        /// value stored by the latest SetServer. That lets request methods, invoked on Server from
        /// the other hub outside any call to this one, still reach this hub's connections.
        /// </summary>
        private static IHubCallerClients Clients;

        #endregion

        #region Properties

        /// <summary>
        /// Refreshed on connect, on disconnect and on each response call. TafsilNumberClientHub
        /// forwards requests through it and skips them while it is null.
        /// </summary>
        public static TafsilNumberAccountingHub Server
        {
            get { return _server; }
        }

        #endregion
        private void SetServer(TafsilNumberAccountingHub serves)
        {
            try
            {
                Clients = base.Clients;
                _server = serves;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                // Client(...) takes the single connection id, so only the pinging connection
                // receives the reply.
                await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return true;
        }

        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Registering on connect makes Server available as soon as a listener connects,
                // before it has sent anything.
                SetServer(this);
                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // SetServer also runs on disconnect, so Server can end up as the instance of the
                // connection that is closing.
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// A listener calls this with the info result. It passes the result to
        /// TafsilNumberClientHub, which sends it to the caller stored by its GetInfoAsync.
        /// </summary>
        public async Task GetInfoResponseAsync(List<WebTafsilNumbers> e)
        {
            try
            {
                SetServer(this);
                if (TafsilNumberClientHub.Server is null)
                    return;

                
                await TafsilNumberClientHub.Server.GetInfoResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sends to All connections with no filtering. Listeners receive number, status, token and
        /// tranName as four arguments in that order.
        /// </summary>
        public async Task GetInfoAsync(long number, bool? status, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetInfoAsync", number, status, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Answer path for GetAllAsync, handed to GetAllAsyncResponse on the client hub.
        /// </summary>
        public async Task GetAllResponseAsync(List<WebTafsilNumbers> e)
        {
            try
            {
                SetServer(this);
                if (TafsilNumberClientHub.Server is null)
                    return;
                await TafsilNumberClientHub.Server.GetAllAsyncResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Broadcasts tafsilGuid, token and tranName as the three arguments of OnGetAllAsync.
        /// </summary>
        public async Task GetAllAsync(Guid tafsilGuid, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetAllAsync", tafsilGuid, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Returns the title list to TafsilNumberClientHub as received; an empty list is passed
        /// through unchanged.
        /// </summary>
        public async Task GetTitleResponseAsync(List<string> e)
        {
            try
            {
                SetServer(this);
                if (TafsilNumberClientHub.Server is null)
                    return;
                await TafsilNumberClientHub.Server.GetTitleListResponseAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only token and tranName are sent, as the two arguments of OnGetTitleListAsync.
        /// </summary>
        public async Task GetTitleListAsync(CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetTitleListAsync", token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Hands the removal outcome to the client hub, which sends it to the caller stored by its
        /// RemoveAsync.
        /// </summary>
        public async Task RemoveResponseAsync(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);
                if (TafsilNumberClientHub.Server is null)
                    return;
                await TafsilNumberClientHub.Server.RemoveResponseAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// tryCount travels to listeners as a plain argument; this method does not retry.
        /// </summary>
        public async Task RemoveAsync(Guid tafsilGuid, short tryCount, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnRemoveAsync", tafsilGuid, tryCount, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Answer path for GetAllReportAsync.
        /// </summary>
        public async Task GetAllReportResponseAsync(List<WebTafsilNumbers> e)
        {
            try
            {
                SetServer(this);
                if (TafsilNumberClientHub.Server is null)
                    return;
                await TafsilNumberClientHub.Server.GetAllReportResponseAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task GetAllReportAsync(CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetAllReportAsync", token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Answer path for GetInfoByCalcNumberAsync, forwarded to the client hub method of the same
        /// name.
        /// </summary>
        public async Task GetInfoByCalcNumberAsyncResponseAsync(List<WebTafsilNumbers> e)
        {
            try
            {
                SetServer(this);
                if (TafsilNumberClientHub.Server is null)
                    return;
                await TafsilNumberClientHub.Server.GetInfoByCalcNumberAsyncResponseAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Broadcasts number, token and tranName to every listener as OnGetInfoByCalcNumberAsync.
        /// </summary>
        public async Task GetInfoByCalcNumberAsync(long number, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetInfoByCalcNumberAsync", number, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
