using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.Ticket
{
    public class TicketClientHub : Hub
    {
        #region Properties

        static IHubCallerClients Clients;
        static IClientProxy _saveCaller;
        static IClientProxy _getAllCaller;
        static IClientProxy _getCaller;
        static IClientProxy _changeStatusCaller;

        static TicketClientHub _server;
        public static TicketClientHub Server
        {
            get { return _server; }
        }

        void SetServer(TicketClientHub value)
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

        #region Save

        /// <summary>
        /// Sends a save item method call to accounting with using signalR.
        /// </summary>
        /// <param name="item">WebTicket entity class</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task SaveAsync(WebTicket item, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _saveCaller = base.Clients.Caller;

                if (TicketAccountingHub.Server == null) // Accounting is not connected
                {
                    return;
                }

                await TicketAccountingHub.Server.SaveAsync(item, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sends a function value from the accounting SignalR Hub class.
        /// </summary>
        /// <param name="e">ReturnedSaveFuncInfo entity class</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task SaveResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                await _saveCaller.SendAsync("OnSaveResponse", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion Save

        #region GetAll

        /// <summary>
        /// Sends a filter to get all items with a accounting SignalR Hub class.
        /// </summary>
        /// <param name="filter">TicketFilter entity class</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task GetAllAsync(TicketFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllCaller = base.Clients.Caller;

                if (TicketAccountingHub.Server == null) // Accounting is not connected
                {
                    return;
                }

                await TicketAccountingHub.Server.GetAllAsync(filter, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sends data to get all items from the accounting SignalR Hub class.
        /// </summary>
        /// <param name="e">WebTicketReport entity List class</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task GetAllResponse(List<WebTicketReport> e)
        {
            try
            {
                await _getAllCaller.SendAsync("OnGetAllItems", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion GetAll

        #region Get

        /// <summary>
        /// Sends data to get of the item method call to the accounting SignalR Hub class.
        /// </summary>
        /// <param name="guid">Guid type</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getCaller = base.Clients.Caller;

                if (TicketAccountingHub.Server == null) // Accounting is not connected
                {
                    return;
                }

                await TicketAccountingHub.Server.GetAsync(guid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sends a WebTicketReport entity function value from the accounting SignalR Hub class.
        /// </summary>
        /// <param name="e">WebTicketReport entity class</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task GetResponse(WebTicketReport e)
        {
            try
            {
                await _getCaller.SendAsync("OnGetItem", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion Get

        #region ChangeStatus

        /// <summary>
        /// Sends data to changestatus of the item method call to the accounting SignalR Hub class.
        /// </summary>
        /// <param name="guid">Guid type</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task ChangeStatusAsync(Guid guid, short statusId, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _changeStatusCaller = base.Clients.Caller;

                if (TicketAccountingHub.Server == null) // Accounting is not connected
                {
                    return;
                }

                await TicketAccountingHub.Server.ChangeStatusAsync(guid, statusId, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sends a function value from the accounting SignalR Hub class.
        /// </summary>
        /// <param name="e">ReturnedSaveFuncInfo entity class</param>
        /// <returns>A task that represents the work queued to execute.</returns>
        public async Task ChangeStatusResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                await _changeStatusCaller.SendAsync("OnChangeStatusResponse", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion ChangeStatus

        #endregion Public Methods
    }
}
