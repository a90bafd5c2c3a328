/*
 * Front-end hub for reception reports. GetReportAsync saves the calling connection's proxy in a
 * static field and forwards the request to ReceptionAccountingHub.Server. That hub later calls
 * GetResponseAsync on the stored Server instance, which sends the WebReception to the saved proxy
 * as "OnGetResponseAsync". Only the latest requester is kept, so each reply reaches a single
 * connection. Connecting does not register the hub; PingPong or a request must run first.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.Reception
{
    public class ReceptionClientHub : Hub
    {
        /// <summary>
        /// Hides the inherited Clients property. PingPong therefore uses the stored copy, while
        /// GetReportAsync reaches the live caller through base.Clients.
        /// </summary>
        private static IHubCallerClients Clients;
        private static IClientProxy _getReportCaller;

        private static ReceptionClientHub _server;
        public static ReceptionClientHub Server { get { return _server; } }
        private void SetServer(ReceptionClientHub value)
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

        /// <summary>
        /// Returns true whether or not the reply reached the caller.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor("PingPong");
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return true;
        }

        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor("OnConnectedAsync");
            try
            {
                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using var monitor = new JaegerMonitor("OnDisconnectedAsync");
            try
            {
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        public async Task GetReportAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Saved before the Server check, so the requester is replaced even when the
                // request goes nowhere.
                _getReportCaller = base.Clients.Caller;
                if (ReceptionAccountingHub.Server == null)
                    return;

                await ReceptionAccountingHub.Server.GetReportAsync(guid, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public async Task GetResponseAsync(WebReception e)
        {
            try
            {
                // If no request has stored a caller yet, this throws and the error is only logged.
                await _getReportCaller.SendAsync("OnGetResponseAsync", e);
            }
            catch (Exception e1)
            {
                Serilog.Log.Error(e1, "");
            }
        }
    }
}
