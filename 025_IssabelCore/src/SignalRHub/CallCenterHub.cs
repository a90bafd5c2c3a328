#nullable disable

using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.CRM.CallCenter.Asterisk;
using PacketParser.EventArgs.Connection;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Issabel;
using Serilog;
using System;
using System.Collections.Generic;

using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IssabelCore.Business;
using IssabelCore.Dal;
using IssabelCore.TcpLayer;

namespace IssabelCore.SignalRHub
{
    public partial class CallCenterHub : Microsoft.AspNetCore.SignalR.Hub
    {
#if OTHER_VERSION // repeats of the members 017's CallCenterHub piece holds (built there); this piece adds the NewState and AgentConnect messages
        private static long _serverSetCount = 0;
        private static CallCenterHub _server;
        private static SemaphoreSlim _connectSemaphore = new SemaphoreSlim(1, 1);
        internal TaskCompletionSource<WebTafsil> _getTafsilTask;

        public static long ServerSetCount { get { return _serverSetCount; } }
        public static CallCenterHub Server
        {
            get
            {
                return _server;

            }
        }

        private IHubCallerClients Clients { get; set; }

        public async Task<bool> PingPong(string message)
        {
            using (var monitor = new JaegerMonitor("PingPong"))
            {
                var ret = new ReturnedSaveFuncInfo();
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
        }

        private void SetServer(CallCenterHub value)
        {
            try
            {
                _serverSetCount++;
                Clients = base.Clients;
                _server = value;
            }
            catch (Exception e) { Log.Error(e, ""); }
        }

        public async override Task OnConnectedAsync()
        {
            using (var monitor = new JaegerMonitor("OnConnectedAsync"))
            {
                var sb = new StringBuilder();
                try
                {
                    SetServer(this);
                    await base.OnConnectedAsync();
                }
                catch (Exception e) { Log.Error(e, $"sb:{sb}"); }
            }
        }

        public async override Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                SetServer(this);
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e) { Log.Error(e, ""); return; }
        }

        public async Task<ReturnedSaveFuncInfo> ConnectToIssable(SolvereneCallCenterBase callInfo)
        {
            using (var monitor = new JaegerMonitor("ConnectToIssable"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    SetServer(this);

                    await _connectSemaphore.WaitAsync();
                    var item = await IssableInstanceHolder.GetInstanceAsync(callInfo.Port, callInfo.Ip);
                    if (item != null)
                        return ret.AddError($"There is already exists login {callInfo.Port}:{callInfo.Ip}");

                    await IssableInstanceHolder.SetInstanceAsync(callInfo);
                }
                catch (Exception e) { Log.Error(e, ""); ret.AddReturnedValue(e); }
                finally
                {
                    _connectSemaphore.Release();
                }
                return ret;
            }
        }

        public async Task<ReturnedSaveFuncInfo> SetCallCenterSettings(List<SolvereneCallCenterBase> callInfo)
        {
            using (var monitor = new JaegerMonitor("SetCallCenterSettings"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    SetServer(this);
                    await _connectSemaphore.WaitAsync();

                    var prop = SolvereneServerSetting.GetSettings() ?? new SolvereneServerSetting();

                    prop.AsterNetServers = callInfo;
                    if (ret.HasError) return ret;

                    ret.AddReturnedValue(SolvereneServerSetting.SetSettings(prop));

                    await IssabelUtilities.ConnectToIssableServersAsync();


                    await SendSeverConfigsAsync();
                }
                catch (Exception e) { Log.Error(e, ""); ret.AddReturnedValue(e); }
                finally
                {
                    _connectSemaphore.Release();
                }
                return ret;
            }
        }

        public async Task GetCallCenterSettings()
        {
            using (var monitor = new JaegerMonitor("GetCallCenterSettings"))
            {
                try
                {
                    var prop = SolvereneServerSetting.GetSettings() ?? new SolvereneServerSetting();

                    await IssabelUtilities.ConnectToIssableServersAsync();

                    await SendSeverConfigsAsync();
                }
                catch (Exception e) { Log.Error(e, ""); }
            }

        }

        public async Task SetSaveResponseAsync(WebCallingLog log)
        {
            using (var monitor = new JaegerMonitor("SetSaveResponseAsync"))
            {
                try
                {
                    SetServer(this);
                    await ReportHub.NotifToClientsAsync(log);
                }
                catch (Exception e) { Log.Error(e, ""); }
            }
        }

        public async Task<ReturnedSaveFuncInfo> MakeInternalCall(MakeInternalCallEventArgs callInfo)
        {
            using (var monitor = new JaegerMonitor("MakeInternalCall"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var item = await IssableInstanceHolder.GetInstanceAsync(callInfo.CallCenterPort, callInfo.CallCenterIp);
                    if (item == null)
                        return ret.AddError($"instance not found on {callInfo.CallCenterPort}:{callInfo.CallCenterIp}");

                    ret.AddReturnedValue(await item.MakeInternalCallAsync(callInfo.Caller, callInfo.CallTo, callInfo.Context, callInfo.Priority));
                }
                catch (Exception e) { Log.Error(e, ""); ret.AddReturnedValue(e); }
                return ret;
            }
        }

        public async Task<ReturnedSaveFuncInfo> MakeOutGoinglCall(MakeOutGoingCallEventArgs callInfo)
        {
            using (var monitor = new JaegerMonitor("MakeOutGoinglCall"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var item = await IssableInstanceHolder.GetInstanceAsync(callInfo.CallCenterPort, callInfo.CallCenterIp);
                    if (item == null)
                        return ret.AddError($"instance not found on {callInfo.CallCenterPort}:{callInfo.CallCenterIp}");

                    ret.AddReturnedValue(await item.MakeOutGoingCallAsync(callInfo.Caller, callInfo.CallTo, callInfo.Context, callInfo.Priority));

                }
                catch (Exception e) { Log.Error(e, ""); ret.AddReturnedValue(e); }
                return ret;
            }
        }

        private async Task SendSeverConfigsAsync()
        {
            try
            {
                var prop = SolvereneServerSetting.GetSettings();
                if (prop == null)
                    return;

                var servers = prop.AsterNetServers;
                if (servers?.Any() == true)
                {
                    foreach (var item in servers)
                    {
                        var issable = await IssableInstanceHolder.GetInstanceAsync(item.Port, item.Ip);
                        if (issable != null)
                            item.CallCenterStatus = issable.ConnectionStatus;
                    }
                }
                SetServer(this);
                await Clients.Client(Context.ConnectionId).SendAsync("OnGetSettings", servers);
            }
            catch (Exception e) { Log.Error(e, ""); throw; }
        }

        internal async Task SendQueueAssingedToAgent(QueueAssingedToAgentEventArgs e)
        {
            try
            {
                if (Clients?.All != null)
                    await Clients.All.SendAsync("SendQueueAssingedToAgent", e);
            }
            catch (Exception err) { Log.Error(err, ""); }
        }

        internal async Task SendOnQueueAbandon(QueueAbandonEventArgs e)
        {
            try
            {
                if (Clients?.All != null)
                    await Clients.All.SendAsync("SendOnQueueAbandonToAgent", e);
            }
            catch (Exception err) { Log.Error(err, ""); }
        }

        internal async Task SendOnQueueJoin(QueueJoinEventArgs e)
        {
            try
            {
                if (Clients?.All != null)
                    await Clients.All.SendAsync("SendOnQueueJoinToAgent", e);
            }
            catch (Exception err) { Log.Error(err, ""); }
        }

        public async Task<ReturnedSaveFuncInfo> OnIssableEvent_HangUp(AsteriskHangupEventArgs e)
        {
            using (var monitor = new JaegerMonitor("OnIssableEvent_HangUp"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (Clients?.All != null)
                        await Clients.All.SendAsync("OnIssableEvent_HangUp", e);
                }
                catch (Exception err) { Log.Error(err, ""); ret.AddReturnedValue(err); }
                return ret;
            }
        }

        public async Task<ReturnedSaveFuncInfo> OnIssableEvent_NewExten(AsteriskNewExtenEventArgs e)
        {
            using (var monitor = new JaegerMonitor("OnIssableEvent_NewExten"))
            {
                var ret = new ReturnedSaveFuncInfo();

                return ret;
            }
        }
#endif

        public async Task<ReturnedSaveFuncInfo> OnIssableEvent_NewState(AsteriskNewStateEventArgs e)
        {
            using (var monitor = new JaegerMonitor("OnIssableEvent_NewState"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (Clients?.All != null)
                        await Clients.All.SendAsync("OnIssableEvent_NewState", e);
                }
                catch (Exception err) { Log.Error(err, ""); ret.AddReturnedValue(err); }
                return ret;
            }
        }

#if OTHER_VERSION // repeats, as above
        public async Task<ReturnedSaveFuncInfo> OnIssableEvent_QueueCallerJoin(AsteriskQueueCallerJoinEventArgs e)
        {
            using (var monitor = new JaegerMonitor("OnIssableEvent_QueueCallerJoin"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (Clients?.All != null)
                        await Clients.All.SendAsync("OnIssableEvent_QueueCallerJoin", e);
                }
                catch (Exception err) { Log.Error(err, ""); ret.AddReturnedValue(err); }
                return ret;
            }
        }

        public async Task<ReturnedSaveFuncInfo> OnIssableEvent_QueueCallerLeave(AsteriskQueueCallerLeaveEventArgs e)
        {
            using (var monitor = new JaegerMonitor("OnIssableEvent_QueueCallerLeave"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (Clients?.All != null)
                        await Clients.All.SendAsync("OnIssableEvent_QueueCallerLeave", e);
                }
                catch (Exception err) { Log.Error(err, ""); ret.AddReturnedValue(err); }
                return ret;
            }
        }

        public async Task<ReturnedSaveFuncInfo> OnIssableEvent_QueueCallerAbandon(AsteriskQueueCallerAbandonEventArgs e)
        {
            using (var monitor = new JaegerMonitor("OnIssableEvent_QueueCallerAbandon"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (Clients?.All != null)
                        await Clients.All.SendAsync("OnIssableEvent_QueueCallerAbandon", e);
                }
                catch (Exception err) { Log.Error(err, ""); ret.AddReturnedValue(err); }
                return ret;
            }
        }

        public async Task OnIssableEvent_Status(Object sender, ConnectionStateEventArgs e)
        {
            using (var monitor = new JaegerMonitor("OnIssableEvent_Status"))
            {
                try
                {
                    var ret = new ReturnedSaveFuncInfo();
                    var servers = SolvereneServerSetting.GetSettings().AsterNetServers;
                    if (servers != null && servers.Any())
                    {
                        foreach (var item in servers)
                        {
                            var issable = await IssableInstanceHolder.GetInstanceAsync(item.Port, item.Ip);
                            if (issable != null)
                            {
                                item.CallCenterStatus = issable.ConnectionStatus;
                                if (Clients?.All != null)
                                    await Clients.All.SendAsync("OnStatus", sender, e);
                            }
                        }
                    }
                }
                catch (Exception err) { Log.Error(err, ""); }
            }
        }
#endif

        public async Task<ReturnedSaveFuncInfo> OnAgentConnectEvent(AsteriskAgentConnectEventArgs ea)
        {
            using (var monitor = new JaegerMonitor("OnAgentConnectEvent"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (Clients?.All != null)
                        await Clients.All.SendAsync("OnAgentConnectEvent", ea);
                }
                catch (Exception e) { Log.Error(e, ""); ret.AddReturnedValue(e); }
                return ret;
            }
        }
    }
}
#nullable enable
