/*
 * Front-end side of the ticket-target list request. GetAllAsync stores the calling connection in
 * the static _getAllCaller and passes the request to TicketTargetAccountingHub.Server. That hub
 * broadcasts it to accounting connections. The reply comes back through the accounting hub into
 * GetAllResponse, which sends "OnGetAllItems" to the stored caller. Only one caller slot exists,
 * so if two connections request in turn, the reply goes to the later one.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.TicketTarget
{
    public class TicketTargetClientHub : Hub
    {
        #region Properties

        static IHubCallerClients Clients;
        /// <summary>
        /// Connection that should receive the next list reply. It is overwritten on each
        /// GetAllAsync call.
        /// </summary>
        static IClientProxy _getAllCaller;

        /// <summary>
        /// Set only by PingPong and GetAllAsync, not by the connection events. Until one of them
        /// runs, the accounting hub drops replies.
        /// </summary>
        static TicketTargetClientHub _server;
        public static TicketTargetClientHub Server
        {
            get { return _server; }
        }

        /// <summary>
        /// Copies base.Clients into the static field and records the instance. Exceptions are
        /// logged and swallowed.
        /// </summary>
        void SetServer(TicketTargetClientHub value)
        {
            try
            {
                Clients = base.Clients;

                _server = value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Registers this instance and replies "PingPongAsync" with true to the caller. It returns
        /// true regardless of the send outcome.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new();

                try
                {
                    SetServer(this);

                    await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");

                    ret.AddReturnedValue(ex);
                }

                return true;
            }
        }

        #region Connection

        /// <summary>
        /// Unlike the accounting hub, connecting does not register this instance.
        /// </summary>
        public override async Task OnConnectedAsync()
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    await base.OnConnectedAsync();

                    return;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    await base.OnDisconnectedAsync(exception);

                    return;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        #endregion Connection

        #region GetAll

        /// <summary>
        /// Sends a filter to get all items with a accounting SignalR Hub class.
        /// </summary>
        /// <param name="status">Status filter</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Captured before the accounting check, so the caller slot is replaced even when
                // the request goes no further.
                _getAllCaller = base.Clients.Caller;

                // With no accounting instance registered, the request ends here and the caller
                // gets no reply.
                if (TicketTargetAccountingHub.Server == null) // Accounting is not connected
                {
                    return;
                }

                await TicketTargetAccountingHub.Server.GetAllAsync(status, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sends data to get all items from the accounting SignalR Hub class.
        /// </summary>
        /// <param name="e">WebTicketTarget entity List class</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task GetAllResponse(List<WebTicketTarget> e)
        {
            try
            {
                // If GetAllAsync has never run, _getAllCaller is null. The resulting exception is
                // caught and logged.
                await _getAllCaller.SendAsync("OnGetAllItems", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion GetAll

        #endregion Public Methods
    }
}
