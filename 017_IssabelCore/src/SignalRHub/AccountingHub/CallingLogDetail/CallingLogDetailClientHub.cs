/*
 * Hub facing clients that request calling-log-detail operations. Each request method stores the
 * calling client's proxy in a static field for that operation, then forwards the request to
 * CallingLogDetailAccountingHub.Server. The matching response method is invoked later by the
 * accounting hub and sends the result back through that stored proxy. There is one proxy per
 * operation kind, so when two requests of the same kind overlap, only the later caller receives a
 * reply. Server is set only by PingPong and the request methods, not by connect or disconnect.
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
    public class CallingLogDetailClientHub : Hub
    {
        /// <summary>
        /// This static field hides the inherited Clients property, as in the accounting hub.
        /// </summary>
        static IHubCallerClients Clients;
        /// <summary>
        /// Each proxy belongs to the latest caller of its operation and is null until the first
        /// such request.
        /// </summary>
        static IClientProxy _getAllByFilterCaller;
        static IClientProxy _getCaller;
        static IClientProxy _saveCaller;

        private static CallingLogDetailClientHub _server = null;

        public static CallingLogDetailClientHub Server
        {
            get { return _server; }
        }

        private void SetServer(CallingLogDetailClientHub value)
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
        /// Returns true on both paths; a failed send is only logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor(nameof(PingPong));
            ReturnedSaveFuncInfo ret;
            ret = new ReturnedSaveFuncInfo();

            try
            {
                SetServer(this);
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
                // No SetServer call here, so connecting alone does not make this instance Server.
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
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", nameof(OnDisconnectedAsync));
            }
        }

        public async Task GetAllByFilterAsync(CallingLogDetailFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // The caller's proxy is stored before the Server check, so it is replaced even
                // when the request is dropped.
                _getAllByFilterCaller = base.Clients.Caller;

                if (CallingLogDetailAccountingHub.Server is null)
                {
                    return;
                }

                await CallingLogDetailAccountingHub.Server.GetAllByFilterAsync(filter, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Called from the accounting hub; if no filter request has stored a proxy yet, the
        /// exception is caught and logged and nothing is sent.
        /// </summary>
        public async Task GetAllByFilterResponse(List<WebCallingLogDetail> e)
        {
            try
            {
                // The message name matches the one the accounting hub broadcasts to its own
                // clients for the request.
                await _getAllByFilterCaller.SendAsync("OnGetAllByFilter", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task GetAsync(string uuid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getCaller = base.Clients.Caller;

                if (CallingLogDetailAccountingHub.Server is null)
                {
                    return;
                }

                await CallingLogDetailAccountingHub.Server.GetAsync(uuid, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Sends the lookup result to the latest GetAsync caller only.
        /// </summary>
        public async Task GetResponseAsync(WebCallingLogDetail e)
        {
            try
            {
                await _getCaller.SendAsync("OnGetAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Delivers the save result through the proxy stored by the latest SaveAsync call.
        /// </summary>
        public async Task SaveAsyncResponse(ReturnedSaveFuncInfo e)
        {
            try
            {
                await _saveCaller.SendAsync("OnSaveAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Stores the caller, then forwards the record and tryCount to the accounting hub; it is
        /// dropped if that hub has no instance.
        /// </summary>
        public async Task SaveAsync(WebCallingLogDetail callDet, short tryCount, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _saveCaller = base.Clients.Caller;

                if (CallingLogDetailAccountingHub.Server is null)
                {
                    return;
                }

                await CallingLogDetailAccountingHub.Server.SaveAsync(callDet, tryCount, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
