/*
 * Accepts requests from connected clients and routes them through
 * TafsilNumberAccountingHub.Server, which broadcasts them to that hub's listeners. Each request
 * method stores the current Caller in a static field for that kind of request and registers this
 * instance as Server. When a listener answers, TafsilNumberAccountingHub calls one of the response
 * methods on Server, which sends the result to the stored caller. The caller fields are shared by
 * all connections, so a reply goes to whichever connection sent the latest request of that kind.
 * Requests are ignored while the accounting hub has no Server, and every exception is logged
 * rather than returned.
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
    public class TafsilNumberClientHub : Hub
    {
        #region Fields

        /// <summary>
        /// This static field hides the inherited Hub.Clients, so unqualified Clients here is the
        /// value stored by the latest SetServer.
        /// </summary>
        private static IHubCallerClients Clients;
        /// <summary>
        /// There is one caller proxy per request kind, written by the request method and read by
        /// its response method. It is null until that request has arrived once.
        /// </summary>
        private static IClientProxy _getInfoCaller;
        private static IClientProxy _getAllCaller;
        private static IClientProxy _getTitleListCaller;
        private static IClientProxy _removeCaller;
        private static IClientProxy _getAllReportCaller;
        private static IClientProxy _getInfoByCalcNumberCaller;
        private static TafsilNumberClientHub _server;

        #endregion

        #region Properties

        /// <summary>
        /// Set only by PingPong and the request methods, not on connect. Until then,
        /// TafsilNumberAccountingHub drops every answer instead of forwarding it here.
        /// </summary>
        public static TafsilNumberClientHub Server
        {
            get { return _server; }
        }

        #endregion

        private void SetServer(TafsilNumberClientHub server)
        {
            try
            {
                Clients = base.Clients;
                _server = server;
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
                // Targets only the connection that sent the ping.
                await Clients.Clients(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return true;
        }

        /// <summary>
        /// Unlike the accounting hub's OnConnectedAsync, this does not register Server.
        /// </summary>
        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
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
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Stores the caller, registers Server and calls the accounting hub, which broadcasts
        /// OnGetInfoAsync. The answer returns through GetInfoResponse, and a null status is
        /// forwarded as is.
        /// </summary>
        public async Task GetInfoAsync(long number, bool? status, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // The caller is stored before the null check, so it is replaced even when the
                // request is then dropped.
                _getInfoCaller = base.Clients.Caller;
                if (TafsilNumberAccountingHub.Server is null)
                    return;
                await TafsilNumberAccountingHub.Server.GetInfoAsync(number, status, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// This method is public, unlike the other response methods, so clients can also invoke it
        /// as a hub method. It sends the list to _getInfoCaller as OnGetInfoAsync.
        /// </summary>
        public async Task GetInfoResponse(List<WebTafsilNumbers> e)
        {
            try
            {
                await _getInfoCaller.SendAsync("OnGetInfoAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task GetAllAsync(Guid tafsilGuid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllCaller = base.Clients.Caller;
                if (TafsilNumberAccountingHub.Server is null)
                    return;
                await TafsilNumberAccountingHub.Server.GetAllAsync(tafsilGuid, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Being internal keeps this out of the hub methods that clients can invoke.
        /// TafsilNumberAccountingHub calls it through Server.
        /// </summary>
        internal async Task GetAllAsyncResponse(List<WebTafsilNumbers> e)
        {
            try
            {
                await _getAllCaller.SendAsync("OnGetAllAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The title list is answered through GetTitleListResponseAsync as OnGetTitleListAsync.
        /// </summary>
        public async Task GetTitleListAsync(CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getTitleListCaller = base.Clients.Caller;
                if (TafsilNumberAccountingHub.Server is null)
                    return;
                await TafsilNumberAccountingHub.Server.GetTitleListAsync(token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        internal async Task GetTitleListResponseAsync(List<string> e)
        {
            try
            {
                await _getTitleListCaller.SendAsync("OnGetTitleListAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// tryCount is forwarded unchanged; the outcome returns through RemoveResponseAsync.
        /// </summary>
        public async Task RemoveAsync(Guid tafsilGuid, short tryCount, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _removeCaller = base.Clients.Caller;
                if (TafsilNumberAccountingHub.Server is null)
                    return;
                await TafsilNumberAccountingHub.Server.RemoveAsync(tafsilGuid, tryCount, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// If RemoveAsync has never run, _removeCaller is null, so the send throws and the
        /// exception is only logged.
        /// </summary>
        internal async Task RemoveResponseAsync(ReturnedSaveFuncInfo e)
        {
            try
            {
                await _removeCaller.SendAsync("OnRemoveAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The report list is answered through GetAllReportResponseAsync as OnGetAllReportAsync.
        /// </summary>
        public async Task GetAllReportAsync(CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllReportCaller = base.Clients.Caller;
                if (TafsilNumberAccountingHub.Server is null)
                    return;
                await TafsilNumberAccountingHub.Server.GetAllReportAsync(token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        internal async Task GetAllReportResponseAsync(List<WebTafsilNumbers> e)
        {
            try
            {
                await _getAllReportCaller.SendAsync("OnGetAllReportAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as GetInfoAsync without a status filter; the answer returns through
        /// GetInfoByCalcNumberAsyncResponseAsync.
        /// </summary>
        public async Task GetInfoByCalcNumberAsync(long number, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getInfoByCalcNumberCaller = base.Clients.Caller;
                if (TafsilNumberAccountingHub.Server is null)
                    return;
                await TafsilNumberAccountingHub.Server.GetInfoByCalcNumberAsync(number, token, tranName);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        /// <summary>
        /// Sends the list as OnGetInfoByCalcNumberAsync to the caller stored by
        /// GetInfoByCalcNumberAsync.
        /// </summary>
        internal async Task GetInfoByCalcNumberAsyncResponseAsync(List<WebTafsilNumbers> e)
        {
            try
            {
                await _getInfoByCalcNumberCaller.SendAsync("OnGetInfoByCalcNumberAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
