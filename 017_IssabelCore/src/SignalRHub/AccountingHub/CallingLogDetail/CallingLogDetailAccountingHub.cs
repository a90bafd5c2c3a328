/*
 * Hub for the accounting side of calling-log-detail requests: filtered lists, single lookups by
 * uuid, and saves. CallingLogDetailClientHub calls GetAllByFilterAsync, GetAsync or SaveAsync on
 * the static Server. Each of these broadcasts an "On..." message with the arguments, token and
 * transaction name to every client of this hub. A client replies by invoking
 * GetAllByFilterResponse, GetResponseAsync or SaveResponseAsync, and each passes its result to
 * CallingLogDetailClientHub.Server. Every Clients reference in this class uses the static field
 * captured by SetServer, not the per-call hub property.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Crm;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.CallingLogDetail
{
    public class CallingLogDetailAccountingHub : Microsoft.AspNetCore.SignalR.Hub
    {
        /// <summary>
        /// This static field hides the inherited Clients property, so base.Clients is needed to
        /// reach the hub's own value.
        /// </summary>
        static IHubCallerClients Clients;

        private static CallingLogDetailAccountingHub _server = null;

        public static CallingLogDetailAccountingHub Server
        {
            get { return _server; }
        }

        private void SetServer(CallingLogDetailAccountingHub value)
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

        /// <summary>
        /// SetServer runs first so the static Clients is set before sending; the method returns
        /// true on both paths.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor(nameof(PingPong));
            ReturnedSaveFuncInfo ret;
            ret = new ReturnedSaveFuncInfo();

            try
            {
                SetServer(this);
                // The reply goes only to the calling connection.
                await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "", "PingPong");
                return true;
            }
        }
        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor(nameof(OnConnectedAsync));

            try
            {
                SetServer(this);
                await base.OnConnectedAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            using var monitor = new JaegerMonitor(nameof(OnDisconnectedAsync));

            try
            {
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", nameof(OnDisconnectedAsync));
            }
        }

        /// <summary>
        /// Response path for a filtered list: refresh the static state, then relay to the client
        /// hub, or drop the list if that hub has no instance.
        /// </summary>
        public async Task GetAllByFilterResponse(List<WebCallingLogDetail> e)
        {
            try
            {
                SetServer(this);

                if (CallingLogDetailClientHub.Server is null)
                {
                    return;
                }

                await CallingLogDetailClientHub.Server.GetAllByFilterResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Reached through Server from the client hub, so it does not refresh Clients and uses
        /// whatever an earlier SetServer stored.
        /// </summary>
        public async Task GetAllByFilterAsync(CallingLogDetailFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                // The request goes to every connected client of this hub, and each one that
                // answers invokes GetAllByFilterResponse.
                await Clients.All.SendAsync("OnGetAllByFilter", filter, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Response path for a uuid lookup, the same pattern as GetAllByFilterResponse.
        /// </summary>
        public async Task GetResponseAsync(PacketParser.Entities.WebCallingLogDetail e)
        {
            try
            {
                SetServer(this);

                if (CallingLogDetailClientHub.Server is null)
                {
                    return;
                }

                await CallingLogDetailClientHub.Server.GetResponseAsync(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Broadcasts the uuid lookup the same way as the filter request.
        /// </summary>
        public async Task GetAsync(string uuid, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnGetAsync", uuid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// tryCount is passed on unchanged; this method does not retry.
        /// </summary>
        public async Task SaveAsync(WebCallingLogDetail callDet, short tryCount, CancellationToken token, string tranName)
        {
            try
            {
                await Clients.All.SendAsync("OnSaveAsync", callDet, tryCount, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Relays the save result to the client hub's SaveAsyncResponse, whose name orders the
        /// words differently.
        /// </summary>
        public async Task SaveResponseAsync(ReturnedSaveFuncInfo e)
        {
            try
            {
                SetServer(this);

                if (CallingLogDetailClientHub.Server is null)
                {
                    return;
                }

                await CallingLogDetailClientHub.Server.SaveAsyncResponse(e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

    }
}
