/*
 * A hub between call-center clients and the server connections kept in IssableInstanceHolder by
 * port and IP. Clients register a server with ConnectToIssable and replace the saved server list
 * and reconnect with SetCallCenterSettings. They read that list with live connection status
 * through GetCallCenterSettings and place internal or outgoing calls through a registered
 * instance. Telephony and queue events are pushed to every connected client. SetServer stores the
 * calling instance in the static Server and copies its base Clients into the hiding Clients
 * property, which the event senders need. _connectSemaphore lets only one login or settings change
 * run at a time.
 */
using IssabelCore.Business;
using IssabelCore.Dal;
using IssabelCore.TcpLayer;
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.CRM.CallCenter.Asterisk;
using PacketParser.EventArgs.Connection;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Issabel;
using Serilog;
using System.Text;



namespace IssabelCore.SignalRHub
{



    public partial class CallCenterHub : Hub
    {
        /// <summary>
        /// Counts every SetServer call, whether from pings, connects, disconnects or settings
        /// replies; read through ServerSetCount.
        /// </summary>
        private static long _serverSetCount = 0;
        /// <summary>
        /// Holds the last instance that ran SetServer; each new connection or ping replaces it.
        /// </summary>
        private static CallCenterHub _server;
        internal TaskCompletionSource<WebTafsil> _getTafsilTask;
        public static long ServerSetCount => _serverSetCount;
        public static CallCenterHub Server => _server;

        /// <summary>
        /// Hides the base Clients and is null on an instance until SetServer runs. This is why the
        /// broadcast methods test Clients?.All before sending.
        /// </summary>
        private IHubCallerClients Clients { get; set; }
        private static SemaphoreSlim _connectSemaphore = new SemaphoreSlim(1, 1); // while in connecting no other request will be send        

       
        /// <summary>
        /// Also refreshes Server and this instance's Clients before replying PingPongAsync to the
        /// caller. It returns true even when the reply fails, and that failure is only logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using JaegerMonitor monitor = new(nameof(PingPong));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                await Clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return true;
        }
        private void SetServer(CallCenterHub value)
        {
            try
            {
                _serverSetCount++;
                Clients = base.Clients;
                _server = value;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }


        }
        public override async Task OnConnectedAsync()
        {
            using JaegerMonitor monitor = new(nameof(OnConnectedAsync));
            StringBuilder sb = new StringBuilder();
            try
            {
                SetServer(this);
                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Log.Error(e, $"sb:{sb}");
            }
        }
        /// <summary>
        /// SetServer also runs on disconnect, so Server then holds the instance that handled the
        /// disconnect.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception? exception)
        {
            try
            {
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Registers one server connection. The semaphore makes the look-up and the
        /// SetInstanceAsync call one step, so two clients logging in to the same port and IP at
        /// once cannot both register it; the second gets an error result. The finally block
        /// releases the semaphore on every return, including the early error return.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ConnectToIssable(SolvereneCallCenterBase callInfo)
        {
            using JaegerMonitor monitor = new(nameof(ConnectToIssable));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                await _connectSemaphore.WaitAsync();
                var isabelInstance = await IssableInstanceHolder.GetInstanceAsync(callInfo.Port, callInfo.Ip);
                if (isabelInstance != null)
                {
                    return ret.AddError($"There is already exists login {callInfo.Port}:{callInfo.Ip}");
                }

                await IssableInstanceHolder.SetInstanceAsync(callInfo);
                return ret;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
                return ret;
            }
            finally
            {
                _connectSemaphore.Release();
            }
        }
        /// <summary>
        /// Replaces the whole AsterNetServers list with the given one, so an empty list clears it.
        /// It then saves the settings, reconnects to the servers and sends the updated list to the
        /// caller, all under the same semaphore as ConnectToIssable.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetCallCenterSettings(List<SolvereneCallCenterBase> callInfo)
        {
            using JaegerMonitor monitor = new(nameof(SetCallCenterSettings));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                await _connectSemaphore.WaitAsync();
                // A missing settings object is replaced by a new one so the list can still be
                // saved.
                var settings = SolvereneServerSetting.GetSettings() ?? new();
                settings.AsterNetServers = callInfo;
                if (ret.HasError)
                {
                    return ret;
                }
                // A failed save is recorded in the result, but the reconnect and the reply still
                // run.
                ret.AddReturnedValue(SolvereneServerSetting.SetSettings(settings));
                await IssabelUtilities.ConnectToIssableServersAsync();
                await SendSeverConfigsAsync();

                return ret;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
                return ret;
            }
            finally
            {
                _connectSemaphore.Release();
            }
        }
        /// <summary>
        /// Does not hold the semaphore. It reconnects and sends the saved list with status to the
        /// caller. Any error is only logged, and in that case the caller gets no OnGetSettings.
        /// </summary>
        public async Task GetCallCenterSettings()
        {
            using JaegerMonitor monitor = new(nameof(GetCallCenterSettings));
            try
            {
                var settings = SolvereneServerSetting.GetSettings() ?? new();

                await IssabelUtilities.ConnectToIssableServersAsync();

                await SendSeverConfigsAsync();


            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Forwards a saved call log to ReportHub's clients.
        /// </summary>
        public async Task SetSaveResponseAsync(WebCallingLog log)
        {
            using JaegerMonitor monitor = new(nameof(SetSaveResponseAsync));
            try
            {
                await ReportHub.NotifToClientsAsync(log);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }




        /// <summary>
        /// Looks the instance up by the call-center port and IP in the arguments. Without an
        /// instance, the result carries an error naming them and no call is placed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeInternalCall(MakeInternalCallEventArgs callInfo)
        {
            using JaegerMonitor monitor = new(nameof(MakeInternalCall));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var instance = await IssableInstanceHolder.GetInstanceAsync(callInfo.CallCenterPort, callInfo.CallCenterIp);
                if (instance is null)
                {
                    return ret.AddError($"instance not found on {callInfo.CallCenterPort}:{callInfo.CallCenterIp}");
                }
                ret.AddReturnedValue(await instance.MakeInternalCallAsync(callInfo.Caller, callInfo.CallTo, callInfo.Context, callInfo.Priority));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;

        }
        /// <summary>
        /// Follows the same flow as MakeInternalCall, using the instance's outgoing-call method.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeOutGoinglCall(MakeOutGoingCallEventArgs callInfo)
        {
            using JaegerMonitor monitor = new(nameof(MakeOutGoinglCall));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var instance = await IssableInstanceHolder.GetInstanceAsync(callInfo.CallCenterPort, callInfo.CallCenterIp);
                if (instance is null)
                {
                    return ret.AddError($"instance not found on {callInfo.CallCenterPort}:{callInfo.CallCenterIp}");
                }
                ret.AddReturnedValue(await instance.MakeOutGoingCallAsync(callInfo.Caller, callInfo.CallTo, callInfo.Context, callInfo.Priority));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        /// <summary>
        /// Copies each configured server's live ConnectionStatus from its registered instance into
        /// CallCenterStatus, leaving servers without an instance as stored. It then sends the list
        /// to this connection as OnGetSettings. It needs a current invocation because it uses
        /// Context.ConnectionId. It rethrows errors so the calling method logs and records them.
        /// </summary>
        private async Task SendSeverConfigsAsync()
        {
            try
            {
                var servers = SolvereneServerSetting.GetSettings().AsterNetServers;
                if (servers?.Any() ?? false)
                {
                    foreach (var item in servers)
                    {
                        var client = await IssableInstanceHolder.GetInstanceAsync(item.Port, item.Ip);
                        if (client is not null)
                        {
                            item.CallCenterStatus = client.ConnectionStatus;
                        }
                    }
                }
                // SetServer runs before the send so that Clients is set on this instance.
                SetServer(this);
                await Clients.Client(Context.ConnectionId).SendAsync("OnGetSettings", servers);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// Being internal, this cannot be invoked by clients. It uses whatever Clients this
        /// instance received from SetServer and does nothing while that is unset.
        /// </summary>
        internal async Task SendQueueAssingedToAgent(PacketParser.EventArgs.Crm.CallCenter.QueueAssingedToAgentEventArgs e)
        {
            try
            {
                if (Clients?.All != null)
                    await Clients.All.SendAsync("SendQueueAssingedToAgent", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Sends queue-abandon events under the client method name SendOnQueueAbandonToAgent.
        /// </summary>
        internal async Task SendOnQueueAbandon(PacketParser.EventArgs.Crm.CallCenter.QueueAbandonEventArgs e)
        {
            try
            {
                if (Clients?.All != null)
                    await Clients.All.SendAsync("SendOnQueueAbandonToAgent", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        internal async Task SendOnQueueJoin(PacketParser.EventArgs.Crm.CallCenter.QueueJoinEventArgs e)
        {
            try
            {
                if (Clients?.All != null)
                    await Clients.All.SendAsync("SendOnQueueJoinToAgent", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Each OnIssableEvent_ method broadcasts its event to all clients under its own name and
        /// returns an error result only when the send throws. An unset Clients gives an empty
        /// result with nothing sent.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> OnIssableEvent_HangUp(AsteriskHangupEventArgs e)
        {
            using JaegerMonitor monitor = new(nameof(OnIssableEvent_HangUp));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Clients?.All != null)
                    await Clients.All.SendAsync("OnIssableEvent_HangUp", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> OnIssableEvent_NewExten(AsteriskNewExtenEventArgs e)
        {
            using JaegerMonitor monitor = new(nameof(OnIssableEvent_NewExten));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (Clients?.All != null)
                    await Clients.All.SendAsync("OnIssableEvent_NewExten", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> OnIssableEvent_QueueCallerJoin(AsteriskQueueCallerJoinEventArgs e)
        {
            using JaegerMonitor monitor = new(nameof(OnIssableEvent_QueueCallerJoin));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Clients?.All != null)
                    await Clients.All.SendAsync("OnIssableEvent_QueueCallerJoin", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> OnIssableEvent_QueueCallerLeave(AsteriskQueueCallerLeaveEventArgs e)
        {
            using JaegerMonitor monitor = new(nameof(OnIssableEvent_QueueCallerLeave));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Clients?.All != null)
                    await Clients.All.SendAsync("OnIssableEvent_QueueCallerLeave", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfo> OnIssableEvent_QueueCallerAbandon(AsteriskQueueCallerAbandonEventArgs e)
        {
            using JaegerMonitor monitor = new(nameof(OnIssableEvent_QueueCallerAbandon));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Clients?.All != null)
                    await Clients.All.SendAsync("OnIssableEvent_QueueCallerAbandon", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Updates CallCenterStatus on the settings list just read, then sends OnStatus with the
        /// sender and state once for each configured server that has an instance. For example, with
        /// three registered servers every client gets the same event three times.
        /// </summary>
        public async Task OnIssableEvent_Status(object sender, ConnectionStateEventArgs e)
        {
            using JaegerMonitor monitor = new(nameof(OnIssableEvent_Status));
            try
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                var settings = SolvereneServerSetting.GetSettings().AsterNetServers;
                if (settings != null && settings.Any())
                {
                    foreach (var item in settings)
                    {
                        var client = await IssableInstanceHolder.GetInstanceAsync(item.Port, item.Ip);
                        if (client != null)
                        {
                            item.CallCenterStatus = client.ConnectionStatus;
                            if (Clients?.All != null)
                                await Clients.All.SendAsync("OnStatus", sender, e);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
    }
}
