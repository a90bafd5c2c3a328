/*
 * Client-facing end of the checked-save relay. A client calls GetAllAsync, and the hub remembers
 * that client's connection in _getAllCaller before forwarding the request to
 * CheckedSaveAccountingHub.Server, which broadcasts it. Later,
 * CheckedSaveAccountingHub.GetAllResponse calls GetAllResponse on the captured Server instance,
 * and the list is sent back through the remembered proxy as OnGetAllItems.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.Entities;
using System.Collections.Generic;

namespace IssabelCore.SignalRHub.AccountingHub.CheckedSave
{
    /// <summary>
    /// SignalR Hub
    /// </summary>
    public class CheckedSaveClientHub : Hub
    {
        /// <summary>
        /// SignalR Client SignalR Hub Callers
        /// </summary>
        static IHubCallerClients Clients;
        /// <summary>
        /// Only one slot exists: a second GetAllAsync from another connection replaces it, so the
        /// next response goes to the latest requester.
        /// </summary>
        static IClientProxy _getAllCaller;

        /// <summary>
        /// SignalR Client SignalR Server
        /// </summary>
        static CheckedSaveClientHub _server;
        /// <summary>
        /// Set only by PingPong and GetAllAsync, since the connection handlers here do not call
        /// SetServer.
        /// </summary>
        public static CheckedSaveClientHub Server
        {
            get { return _server; }
        }

        /// <summary>
        /// set SignalR Connection Server
        /// </summary>
        private void SetServer(CheckedSaveClientHub value)
        {
            try
            {
                Clients = base.Clients;
                _server = value;
            }
            catch (Exception e) { Serilog.Log.Error(e, ""); }
        }

        /// <summary>
        /// SignalR PingPong
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                try
                {
                    this.SetServer(this);
                    await Clients.Clients(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }
                // Returns true whether or not the send succeeded.
                return true;
            }
        }

        /// <summary>
        /// SignalR OnConnectedAsync
        /// </summary>
        public override async Task OnConnectedAsync()
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    await base.OnConnectedAsync();
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                }
            }
        }

        /// <summary>
        /// SignalR OnDisconnectedAsync
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception? exception)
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

        #region WebCheckedSave
        /// <summary>
        /// GetAllAsync
        /// </summary>
        public async Task GetAllAsync(checkedTablReportType reportType, Guid hesabGuid, bool? status, CancellationToken token, string tranName)
        {
            try
            {
                this.SetServer(this);
                // The caller is stored before the null check, so it is overwritten even when the
                // request cannot be forwarded.
                _getAllCaller = base.Clients.Caller;
                // No accounting connection has been captured, so the request is dropped and the
                // client never gets a reply.
                if (CheckedSaveAccountingHub.Server == null)
                {
                    return;
                }

                await CheckedSaveAccountingHub.Server.GetAllAsync(reportType, hesabGuid, status, token, tranName);
            }
            catch (Exception e) { Serilog.Log.Error(e, ""); }
        }
        public async Task GetAllResponse(List<WebCheckedSave> e)
        {
            try
            {
                // Throws, and the error is only logged, if GetAllAsync has never run, because
                // _getAllCaller is still null.
                await _getAllCaller.SendAsync("OnGetAllItems", e);
            }
            catch (Exception e1) { Serilog.Log.Error(e1, ""); }
        }
        #endregion

    }
}
