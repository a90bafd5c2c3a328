/*
 * Links a server to a SignalR hub as a client. The constructor builds a HubConnection with
 * automatic reconnect and maps four inbound hub methods to this object's events. It also reports
 * Closed and Reconnected to the shared ServerMessagingFactory under ConnectionId. Connect starts a
 * background loop that starts the connection when it is down and rechecks every 30 seconds. The
 * Generate methods send the matching outbound hub calls only while the state is Connected. Dispose
 * cancels the loop and detaches the lifecycle handlers.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core.Connection;
using Server.Core.Connection.EventArgs;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ServerClientHub
{
    public class SignalRCoreConnection: IServerConnectionManager
    {
        /// <summary>
        /// A fresh GUID per instance; it is the server id in every factory notification and in
        /// HandleConnectionEventArgs.
        /// </summary>
        public string ConnectionId { get; set; } = Guid.NewGuid().ToString();

        public event Func<object, HandleConnectionEventArgs, Task> OnHandleConnection;
        public event Func<object, string, Task> OnUnHandleConnection;
        public event Func<object, List<ConnectionData>, Task> OnHandleConnections;
        public event Func<object, ServerSendPacketEventArgs, Task> OnSendPacketAsync;
        public HubConnection connection { get; private set; }
        public string Url { get; private set; }
        
        public string ServerFriendlyName { get; }
        public WebContextHolder ContextHolder { get; private set; }

        public SignalRCoreConnection(string url, WebContextHolder context,string serverFriendlyName)
        {
            // A failure anywhere in construction is logged rather than thrown, so connection can
            // stay null; ConnectAsync waits for that case.
            using (var jm = new JaegerMonitor())
            {
                try
                {
                    ServerFriendlyName = serverFriendlyName;
                    ContextHolder = context;
                    Url = url;
                    // With automatic reconnect, a dropped link passes through the Reconnecting
                    // state, which ConnectAsync leaves alone, and a recovery raises Reconnected.
                    connection = new HubConnectionBuilder()
                   .WithUrl(url)
                   .WithAutomaticReconnect()
                   .Build();

                    //Closed
                    connection.Closed += SignalRClassicConnection_Closed;

                    //Reconnected
                    connection.Reconnected += Connection_Reconnected;

                    //HandleConnectionAsync
                    connection.On("HandleConnectionAsync", (string connection) =>
                    {
                        try
                        {
                            // The string payload is parsed into ConnectionData and given this
                            // instance's ContextHolder before subscribers see it.
                            var rc = Serializable<ConnectionData>.FromString(connection);
                            rc.Context = ContextHolder;
                            // The returned task is not awaited, so the catch covers parsing and
                            // only what is thrown before RaiseEvent returns.
                            Utilities.RaiseEvent(OnHandleConnection, this, new HandleConnectionEventArgs
                            {
                                connection = rc,
                                ServerUniqueId=ConnectionId
                            });
                        }
                        catch (Exception exp)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(exp);
                        }
                    });


                    //UnHandleConnectionAsync
                    connection.On("UnHandleConnectionAsync", (string connectionUniqueId) => Utilities.RaiseEvent(OnUnHandleConnection, this, connectionUniqueId));

                    //HandleConnectionsAsync
                    connection.On("HandleConnectionsAsync", (string connections) => Utilities.RaiseEvent(OnHandleConnections, this, connections.FromJson<List<ConnectionData>>()));

                    //SendPacketAsync
                    connection.On("SendPacketAsync", (Packet packet,Priority priority, string connectionUniqueId) =>
                    {
                        Utilities.RaiseEvent(OnSendPacketAsync, this, new ServerSendPacketEventArgs(packet,priority,connectionUniqueId));
                    });
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }
            }
        }


        /// <summary>
        /// Owned by the retry loop; each Connect replaces it and Dispose cancels it.
        /// </summary>
        private CancellationTokenSource _connectToken = new CancellationTokenSource();

        public void Connect()
        {
            // Cancelling the previous source stops an earlier loop, so only the newest Connect
            // keeps retrying.
            _connectToken?.Cancel();
            _connectToken = new CancellationTokenSource();
            // Connect returns at once; start failures surface only in the logs.
            Task.Run(() => ConnectAsync(_connectToken.Token));
        }

        private async Task ConnectAsync(CancellationToken token)
        {
            
            // Records the last step reached, so a logged error shows where the pass failed.
            int line = 0;
            while (!token.IsCancellationRequested)
            {
                try
                {
                    line = 10;
                    if (connection == null)
                    {
                        // Until the constructor has produced a connection, the check repeats every
                        // 5 seconds.
                        await Task.Delay(5000);
                        continue;
                    }
                    line = 11;
                    // Connected and Reconnecting are left to the library; Disconnected and
                    // Connecting both attempt StartAsync, and a start while Connecting throws the
                    // not-Disconnected error filtered below.
                    if (connection?.State != HubConnectionState.Connected && connection?.State != HubConnectionState.Reconnecting)
                    {
                        line = 12;
                        await connection.StartAsync(token);
                        if (connection?.State == HubConnectionState.Connected)
                        {
                            line = 16;
                            // The factory is told only when the start ends in Connected;
                            // Connection_Reconnected makes the same call after an automatic
                            // recovery.
                            await ServerMessagingFactory.Instance.OnConnectedAsync(this, ConnectionId);
                            line = 17;
                            WebErrorLog.Instance.Debug($"ServerClinetConnectionSide status:{connection?.State}//url:{Url}");
                            line = 18;
                        }
                    }
                    line = 19;
                }
                catch (OperationCanceledException) { if (token.IsCancellationRequested) { return; } }
                catch (Microsoft.AspNetCore.SignalR.HubException) { if (token.IsCancellationRequested) { return; } }
                catch (HttpRequestException) { if (token.IsCancellationRequested) { return; } }
                catch (Exception exp) 
                { 
                    if (token.IsCancellationRequested) { return; }
                    // These three handshake and state messages are expected during retries and are
                    // dropped; any other error goes to Serilog with the step and URL.
                    if (!exp.Message.Contains("The server disconnected before the handshake could be started") &&
                        !exp.Message.Contains("The HubConnection cannot be started if it is not in the Disconnected state")&&
                        !exp.Message.Contains("The server disconnected before sending a handshake response"))
                        Serilog.Log.Error(exp, "line was: {@line} {@Url}",line, Url);
                }
                finally
                {
                    // This wait runs after every pass, including a successful one and a catch that
                    // returns. A live connection is rechecked every 30 seconds, and a cancelled
                    // loop ends only after the wait.
                    await Task.Delay(30000);
                }
            }
        }

        /// <summary>
        /// After an automatic reconnect, the factory gets the same ConnectionId as after a first
        /// start.
        /// </summary>
        private async Task Connection_Reconnected(string arg)
        {
            try
            {
                await ServerMessagingFactory.Instance.OnConnectedAsync(this, ConnectionId);
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// The closing exception is not used; the factory only learns that this server id must be
        /// reset.
        /// </summary>
        private async Task SignalRClassicConnection_Closed(Exception arg)
        {
            try
            {
                await ServerMessagingFactory.Instance.OnResetAsync(this, ConnectionId);
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        /// <summary>
        /// Without a connection this completes at once. It leaves _connectToken alone, so a running
        /// loop will start the connection again on its next pass.
        /// </summary>
        public Task StopAsync() => connection?.StopAsync() ?? Task.CompletedTask;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool IsDisposed { get; private set; } = false;
        public void Dispose(bool disposing)
        {
            var line = 0;
            try
            {
                if (IsDisposed)
                    return;
                // Set before any other step, so a second call returns even if this one fails
                // partway.
                IsDisposed = true;
                // The loop is cancelled before the handlers are detached, so it stops trying to
                // restart the connection being torn down.
                _connectToken?.Cancel();
                line = 1;
                connection.Closed -= SignalRClassicConnection_Closed;
                line = 2;
                connection.Reconnected -= Connection_Reconnected;
                line = 3;
                connection.DisposeAsync();
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"Line:{line}");
            }
        }


        public async Task GenerateHandleConnectionAsync(ConnectionData connection)
        {
            var line = 0;
            try
            {
                line = 1;
                // Sends only while Connected; in any other state the call does nothing and
                // returns.
                if (this.connection != null && this.connection.State == HubConnectionState.Connected)
                {
                    line = 2;
                    // Sent as the string from ToString(false), since the inbound
                    // HandleConnectionAsync handler reads a string.
                    await this.connection.SendAsync("HandleConnectionAsync", connection.ToString(false));
                }
            }
            catch (Exception exp) 
            {
                // The state can change between the check and the send; the resulting not-active
                // error is matched case-insensitively and not logged.
                if(!exp.Message.ToLower().Contains("method cannot be called if the connection is not active".ToLower()))
                WebErrorLog.ErrorLogInstance.StartLog(exp,$"client//Line:{line}");
            }
        }

        public async Task GenerateUnHandleConnectionAsync(string connectionUniqueId)
        {
            try
            {
                if (connection != null && connection.State == HubConnectionState.Connected)
                    await connection.SendAsync("UnHandleConnectionAsync", connectionUniqueId);
            }
            catch (Exception exp) 
            {
                if(!exp.Message.Contains("The 'SendCoreAsync' method cannot be called if the connection is not active"))
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        public async Task GenerateHandleConnectionsAsync(List<ConnectionData> connections, string ServerUniqueId="")
        {
            try
            {
                if (connection != null && connection.State == HubConnectionState.Connected)
                    await connection.SendAsync("HandleConnectionsAsync", connections);
            }
            catch (Exception exp) 
            {
                if(!exp.Message.Contains("The 'SendCoreAsync' method cannot be called if the connection is not active"))
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        public async Task GenerateSendPacketAsync(Packet pack, string ClientConnectionUniqueId,Priority priority)
        {
            try
            {
                if (connection != null && connection.State == HubConnectionState.Connected)
                {
                    // Argument order matches the inbound SendPacketAsync handler: packet,
                    // priority, client connection id.
                    await connection.SendAsync("SendPacketAsync", pack,priority, ClientConnectionUniqueId);
                }
            }
            catch (Exception exp) 
            {
                if(!exp.Message.Contains("The 'SendCoreAsync' method cannot be called if the connection is not active"))
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }
    }
}
