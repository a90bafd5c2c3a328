using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.TicketPart
{
    public class TicketPartAccountingHub : Hub
    {
        #region Properties

        static IHubCallerClients Clients;

        static TicketPartAccountingHub _server;
        public static TicketPartAccountingHub Server
        {
            get { return _server; }
        }

        void SetServer(TicketPartAccountingHub value)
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

        public override async Task OnConnectedAsync()
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    SetServer(this);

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
                    SetServer(this);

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
        /// Sends data to get all items from the accounting SignalR Hub class.
        /// </summary>
        /// <param name="e">WebTicketPart entity List class</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task GetAllResponse(List<WebTicketPart> e)
        {
            try
            {
                SetServer(this);

                if (TicketPartClientHub.Server == null) // Client hub is not connected
                {
                    return;
                }

                await TicketPartClientHub.Server.GetAllResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sends a get all items call with a status filter to the connected accounting clients.
        /// </summary>
        /// <param name="status">Status filter</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetAllItems", status, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion GetAll

        #region Get

        /// <summary>
        /// Sends data to get the item from the accounting SignalR Hub class.
        /// </summary>
        /// <param name="e">WebTicketPart entity class</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task GetResponse(WebTicketPart e)
        {
            try
            {
                SetServer(this);

                if (TicketPartClientHub.Server == null) // Client hub is not connected
                {
                    return;
                }

                await TicketPartClientHub.Server.GetResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sends a get item call to the connected accounting clients.
        /// </summary>
        /// <param name="guid">Guid type</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetItem", guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion Get

        #endregion Public Methods
    }
}
