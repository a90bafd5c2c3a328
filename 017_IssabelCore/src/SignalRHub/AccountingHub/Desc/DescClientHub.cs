/*
 * Receives requests for the full WebDesc list from front-end clients and relays them to
 * DescAccountingHub.Server. The reply comes back through GetAllResponse and goes to the caller
 * saved by the last GetAllAsync. The hub instance, its clients and that caller are kept in static
 * fields, so all connections share them.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;

using Microsoft.AspNetCore.SignalR;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.Desc
{
    public class DescClientHub : Hub
    {
        /// <summary>
        /// Hides the inherited Clients property. In this class, base.Clients is the per-invocation
        /// property.
        /// </summary>
        static IHubCallerClients? Clients;
        /// <summary>
        /// The caller of the most recent GetAllAsync. A newer request overwrites it before the
        /// earlier one has been answered.
        /// </summary>
        static IClientProxy? _getAllCaller;
        static DescClientHub? _server = null;
        public static DescClientHub? Server { get => _server; }

        void SetServer(DescClientHub value)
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

                // Replies only to the pinging connection, through the static clients just stored.
                await Clients!.Clients(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            // Always true, even after a failed send.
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
        /// <summary>
        /// Does not re-register on disconnect, so the stored server and caller stay as they were.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception exception)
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

        public async Task GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // Written as base.Clients because a bare Clients here refers to the static field.
                _getAllCaller = base.Clients.Caller;
                // The caller is already saved, but with no accounting hub registered nothing is
                // requested and no reply follows.
                if (DescAccountingHub.Server == null) return;

                await DescAccountingHub.Server.GetAllAsync(status, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");

            }
        }
        /// <summary>
        /// Called by DescAccountingHub with the list. If GetAllAsync has never run, _getAllCaller
        /// is null and the resulting exception is logged.
        /// </summary>
        public async Task GetAllResponse(List<WebDesc> e)
        {
            try
            {

                await _getAllCaller!.SendAsync("OnGetAllItems", e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }

        }

    }

}
