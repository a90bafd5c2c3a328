/*
 * Links operator extension numbers to SignalR connections through two static dictionaries that
 * mirror each other. LoginAsync fills both maps, while OnDisconnectedAsync and a failed PingPong
 * remove entries. NotifToClientsAsync uses the extension-to-connection map to push a call log only
 * to connections whose extension appears in that log. Settings and call requests are passed on to
 * CallCenterHub.Server. The static Clients field is refreshed on connect, login, disconnect and
 * settings calls, and the static NotifToClientsAsync depends on one of these having run.
 */
using Microsoft.AspNetCore.SignalR;
using System.Collections.Concurrent;
using System.Text;
using PacketParser.Issabel;
using Microsoft.Extensions.Configuration;
using System;
using System.Diagnostics;
using PacketParser.Entities;
using IssabelCore.Business;

namespace IssabelCore.SignalRHub
{
    public class ReportHub : Hub
    {

        /// <summary>
        /// Extension number string to connection id; a later login for the same extension replaces
        /// the earlier connection.
        /// </summary>
        private static ConcurrentDictionary<string, string> _operatorExtentionToConnection = new();
        /// <summary>
        /// Reverse map, connection id to extension; PingPong counts a pair as valid only when both
        /// maps agree.
        /// </summary>
        private static ConcurrentDictionary<string, string> _connectionToOperatorExtention = new();
        public event Action<object, EventArgs> Connect;
        /// <summary>
        /// Static copy of the client set so the static NotifToClientsAsync can send outside a hub
        /// invocation.
        /// </summary>
        private static IHubCallerClients Clients;
        private static ReportHub _server;
        public static ReportHub Server { get => _server; }
        private void SetServer(ReportHub value)
        {
            try
            {
                Clients = base.Clients;
                _server = value;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Returns true only when the caller's connection maps to an extension that maps back to
        /// that same connection. Example: after c1 logs in as 101, a ping from c1 succeeds; once c2
        /// logs in as 101, the forward map points to c2 and c1's ping fails.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            var ping = false;
            try
            {
                if (_connectionToOperatorExtention.TryGetValue(this.Context.ConnectionId, out var tcp) && !string.IsNullOrEmpty(tcp) && _operatorExtentionToConnection.TryGetValue(tcp, out var sig) && !string.IsNullOrEmpty(sig) && sig == this.Context.ConnectionId)
                {
                    await Clients.Client(this.Context.ConnectionId).SendAsync("PingPongAsync", true);
                    ping = true;
                }
                else
                {
                    // On failure the caller is removed from both maps, and the forward map is
                    // scanned by value because the reverse entry may be missing, before false is
                    // sent back.
                    _connectionToOperatorExtention.Remove(this.Context.ConnectionId, out var res);
                    foreach (var item in _operatorExtentionToConnection.Keys)
                    {
                        if (_operatorExtentionToConnection[item] == this.Context.ConnectionId)
                        {
                            _operatorExtentionToConnection.Remove(item, out res);
                        }
                    }
                    await Clients.Client(this.Context.ConnectionId).SendAsync("PingPongAsync", false);
                    ping = false;
                }
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
            return ping;
        }

        /// <summary>
        /// Collects every number in the log, drops empty ones and duplicates, and sends the log
        /// only to extensions with a registered connection. Example: a detail from 101 to 102,
        /// caller id 101 and dialed 102 give [102,101,101,102], which reduces to [102,101].
        /// </summary>
        public static async Task NotifToClientsAsync(PacketParser.Entities.WebCallingLog log)
        {
            using JaegerMonitor monitor = new JaegerMonitor("NotifToClientsAsync");
            try
            {
                var extentions = log.ListCallingLogDetail.Select(p => p.CallTo_Number).ToList();
                extentions.AddRange(log.ListCallingLogDetail.Select(p => p.CallFrom_Number).ToList());
                extentions.Add(log.CallerIdNumber);
                extentions.Add(log.DialedNumber);

                extentions = extentions.Where(P => !string.IsNullOrEmpty(P)).Distinct().ToList();

                var tasks = new List<Task>();

                foreach (var extention in extentions)
                {
                    if (_operatorExtentionToConnection.TryGetValue(extention, out var tcp))
                    {

                        var client = Clients.Client(tcp);
                        if (client != null)
                        {
                            tasks.Add(Clients.Client(tcp).SendAsync("SaveResponseSendToAllClient", log));
                        }
                    }
                }

                // Sends run in parallel; if any fails, the exception surfaces here and is logged.
                await Task.WhenAll(tasks);


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }

        public override async Task OnConnectedAsync()
        {
            using JaegerMonitor monitor = new JaegerMonitor("OnConnectedAsync");
            var sb = new StringBuilder();
            try
            {
                Clients = base.Clients;
                await base.OnConnectedAsync();
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, $"sb:{sb}");
            }
        }
        public override async Task OnDisconnectedAsync(Exception? exception)
        {
            try
            {
                Clients = base.Clients;
                var connection = this.Context.ConnectionId;
                // Removes this connection first, then removes the extension entry only if it still
                // points to this connection, so a newer login for the same extension survives.
                _connectionToOperatorExtention.TryRemove(connection, out var extention);
                if (!string.IsNullOrEmpty(extention))
                {
                    _operatorExtentionToConnection.TryRemove(new KeyValuePair<string, string>(extention, connection));
                }

                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception ex)
            {
                var exc = PacketParser.Entities.WebErrorLog.Instance;

                exc.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Goes to the static CallCenterHub.Server instance; errors are logged only.
        /// </summary>
        public async Task GetCallCenterSetting(CancellationToken token)
        {
            try
            {
                await CallCenterHub.Server.GetCallCenterSettings();
            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The reply is built and sent by SendSeverConfigsAsync to the calling connection.
        /// </summary>
        public async Task GetCallCenterSettings()
        {
            using JaegerMonitor monitor = new JaegerMonitor("GetCallCenterSettings");
            try
            {
                var settings = IssabelCore.Dal.SolvereneServerSetting.GetSettings() ?? new();

                await SendSeverConfigsAsync();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }



        /// <summary>
        /// Fills each configured server's CallCenterStatus from its existing TCP instance and
        /// leaves the stored value where none exists, then sends the list to the caller only as
        /// "OnGetSettings". Exceptions are rethrown to the hub caller.
        /// </summary>
        private async  Task SendSeverConfigsAsync()
        {
            try
            {
                var servers = IssabelCore.Dal.SolvereneServerSetting.GetSettings().AsterNetServers;

                if (servers?.Any() ?? false)
                {
                    foreach (var item in servers)
                    {
                        var tcp=await IssableInstanceHolder.GetInstanceAsync(item.Port, item.Ip);
                        if (tcp != null)
                        {
                            item.CallCenterStatus = tcp.ConnectionStatus;
                        }
                    }
                }
                SetServer(this);
                await Clients.Client(this.Context.ConnectionId).SendAsync("OnGetSettings", servers);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        #region Outgoing Calls
        /// <summary>
        /// Exceptions are logged and rethrown so the invoking client sees the failure.
        /// </summary>
        public async Task MakeInternalCall(PacketParser.EventArgs.Crm.CallCenter.MakeInternalCallEventArgs callInfo)
        {
            try
            {
                await CallCenterHub.Server.MakeInternalCall(callInfo);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        public async Task MakeOutGoinglCall(PacketParser.EventArgs.Crm.CallCenter.MakeOutGoingCallEventArgs callInfo)
        {
            using JaegerMonitor monitor = new JaegerMonitor("MakeOutGoinglCall");
            try
            {
                await CallCenterHub.Server.MakeOutGoinglCall(callInfo);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }


        #endregion




        /// <summary>
        /// Each map gets its old entry removed and the new one added, so this connection becomes
        /// the only one mapped to the extension. The previous connection's reverse entry stays in
        /// place, which is why its next PingPong fails and clears it.
        /// </summary>
        public async Task LoginAsync(PacketParser.Connection.LoginCallCenterToIssabel info)
        {
            using JaegerMonitor jaeger = new JaegerMonitor("LoginAsync");
            Stopwatch sw = Stopwatch.StartNew();
            var sb = new StringBuilder();
            try
            {
                Clients = base.Clients;
                var connection = this.Context.ConnectionId;

                _operatorExtentionToConnection.TryRemove(info.ExtentionNumber.ToString(), out var x);
                _operatorExtentionToConnection.TryAdd(info.ExtentionNumber.ToString(), connection);

                _connectionToOperatorExtention.TryRemove(connection, out x);
                _connectionToOperatorExtention.TryAdd(connection, info.ExtentionNumber.ToString());

            }
            catch (Exception ex)
            {

                Serilog.Log.Error(ex, "");
            }

        }
    }
}
