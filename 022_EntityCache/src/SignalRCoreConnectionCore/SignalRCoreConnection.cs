/*
 * Wraps one automatically reconnecting SignalR HubConnection, turning its lifecycle into
 * StateChanged, Reset and Closed events and its two incoming hub methods into Received and
 * RecieveSystemMessages. ChangeStateAsync compares each new state with _lastState, so every
 * StateChanged carries old and new values and repeats are suppressed. Sends go through
 * SendCoreAsync, which refuses when the token is cancelled or missing or the hub is not connected,
 * and retries sends that throw. Stop cancels the token, blocking sends until ResetToken installs a
 * new one, and Dispose makes the object report Disposed.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SignalRCoreConnectionCore
{
    /// <summary>
    /// Client connection to one message server over an ASP.NET Core SignalR hub at Url (bound to
    /// IConnection by SignalrNinjectModule). Raw data goes to the hub's RecieveBytesAsync and
    /// instructions to RecieveSystemMessagesAsync; what the hub sends back under the same names is
    /// raised as Received / RecieveSystemMessages.
    /// </summary>
    public class SignalRCoreConnection : IConnection
    {
        public event Func<object, SingleConnectionSystemMessageEventArgs, Task> RecieveSystemMessages;
        public event Func<object, SingleConnectionDataEventArgs, Task> Received;
        public event Func<object, string, Task> StopConnection;
        public event Func<object, EventArgs, Task> Reset;
        public event Func<object, StateChange, Task> StateChanged;
        public event Action Closed;
        /// <summary>
        /// Shared by every send and by incoming system messages; ResetToken replaces it and Dispose
        /// sets it to null.
        /// </summary>
        public CancellationTokenSource token { get; private set; } = new CancellationTokenSource();
        public string ConnectionId { get; set; } = Guid.NewGuid().ToString();
        public string ServerUniqueId { get; set; } = Guid.NewGuid().ToString();
        public string ContextGuid { get; private set; }
        public string Url { get; private set; }
        public bool IsDisposed { get; private set; }
        public EnConnectionType Type => EnConnectionType.SignalRCore;
        private HubConnection _connection;
        /// <summary>
        /// Last state reported through StateChanged; starting at Disconnected means the first
        /// successful Start raises Disconnected to Connected.
        /// </summary>
        private EnConnectionState _lastState = EnConnectionState.Disconnected;

        public SignalRCoreConnection(string contextGuid, string url)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    ContextGuid = contextGuid;
                    Url = url;
                    _connection = new HubConnectionBuilder().WithUrl(url).WithAutomaticReconnect().Build();
                    _connection.Closed += Connection_Closed;
                    _connection.Reconnecting += _ => ChangeStateAsync();
                    // The state is recomputed first, then Reset is raised.
                    _connection.Reconnected += async _ => { await ChangeStateAsync(); await PacketParser.Utilities.RaiseEvent(Reset, this, EventArgs.Empty); };
                    _connection.On("RecieveBytesAsync", (byte[] data) =>
                        PacketParser.Utilities.RaiseEventOnNewThread(Received, this, new SingleConnectionDataEventArgs { Data = data }));
                    // The token is read when each message arrives, so the message carries the
                    // current token, or CancellationToken.None once token is null.
                    _connection.On("RecieveSystemMessagesAsync", (EnServerMessageInstruction instruction, string data) =>
                        PacketParser.Utilities.RaiseEventOnNewThread(RecieveSystemMessages, this, new SingleConnectionSystemMessageEventArgs
                        {
                            Instruction = instruction,
                            Data = data,
                            Url = Url,
                            ConnectionId = ConnectionId,
                            cancellationToken = token?.Token ?? CancellationToken.None,
                        }));
                }
                catch (Exception ex)
                {
                    // The object is still created; with _connection left null, Start does nothing
                    // and every send is refused as not connected.
                    Log.Error(ex, "Url: " + url);
                }
            }
        }

        private async Task Connection_Closed(Exception arg)
        {
            try
            {
                await ChangeStateAsync();
                Closed?.Invoke();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ChangeStateAsync()
        {
            // Example: a Reconnecting callback moves Connected to Connecting and raises one event;
            // a second callback while still reconnecting finds the same state and raises nothing.
            var newState = await GetStateAsync();
            var oldState = _lastState;
            _lastState = newState;
            if (oldState != newState)
                await PacketParser.Utilities.RaiseEvent(StateChanged, this, new StateChange { OldState = oldState, NewState = newState });
        }

        public Task<EnConnectionState> GetStateAsync()
        {
            if (IsDisposed)
                return Task.FromResult(EnConnectionState.Disposed);
            var state = _connection?.State ?? HubConnectionState.Disconnected;
            return Task.FromResult(state switch
            {
                HubConnectionState.Connected => EnConnectionState.Connected,
                HubConnectionState.Connecting or HubConnectionState.Reconnecting => EnConnectionState.Connecting,
                _ => EnConnectionState.Disconnected,
            });
        }

        public async Task Start(CancellationToken cancellationToken)
        {
            try
            {
                // Only a Disconnected hub is started; calling while connecting or connected does
                // nothing.
                if (IsDisposed || _connection == null || _connection.State != HubConnectionState.Disconnected)
                    return;
                await _connection.StartAsync(cancellationToken);
                await ChangeStateAsync();
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "Url: " + Url);
                // A failed start still refreshes the state for listeners; the exception is not
                // rethrown.
                await ChangeStateAsync();
            }
        }

        /// <summary>
        /// Null data is refused without touching the hub.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> Send(byte[] data, short TryCount = 0)
            => SendCoreAsync(data == null, "RecieveBytesAsync", new object[] { data }, TryCount);

        public Task<ReturnedSaveFuncInfo> Send(EnServerMessageInstruction instruction, string data, short TryCount = 0)
            => SendCoreAsync(false, "RecieveSystemMessagesAsync", new object[] { instruction, data }, TryCount);

        private async Task<ReturnedSaveFuncInfo> SendCoreAsync(bool nullData, string method, object[] args, short tryCount)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null token, as after Dispose, counts as cancelled.
                if (token?.IsCancellationRequested ?? true)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "Token has been canceled!");
                    return ret;
                }
                // These refusals return an error result directly and are never retried.
                if (nullData || await GetStateAsync() != EnConnectionState.Connected)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "State != Connected || data == null");
                    return ret;
                }
                await _connection.SendCoreAsync(method, args, token.Token);
            }
            catch (Exception ex)
            {
                // tryCount is the number of attempts left after this one.
                if (tryCount > 0 && !(token?.IsCancellationRequested ?? true))
                    return await SendCoreAsync(nullData, method, args, (short)(tryCount - 1));
                // Logged only once retries run out; TryCount 2 allows three attempts in all, and
                // only the last failure is logged.
                Log.Error(ex, "Url: " + Url);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public void Stop(string Reason)
        {
            try
            {
                // Later sends fail until ResetToken; StopAsync and the StopConnection event are
                // started but not awaited, so Stop returns before the hub has stopped.
                token?.Cancel();
                _ = _connection?.StopAsync();
                _ = PacketParser.Utilities.RaiseEvent(StopConnection, this, Reason);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void ResetToken()
        {
            var old = token;
            // The new source is installed before the old one is disposed, so token never points at
            // a disposed source.
            token = new CancellationTokenSource();
            old?.Dispose();
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            try
            {
                // Cancelling first lets in-flight sends see cancellation; Closed is detached
                // before the hub is disposed, so no Closed event or state change comes from that
                // handler.
                token?.Cancel();
                if (_connection != null)
                {
                    _connection.Closed -= Connection_Closed;
                    _ = _connection.DisposeAsync();
                }
                token?.Dispose();
                // Null afterwards makes sends refuse as cancelled and gives incoming messages
                // CancellationToken.None.
                token = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            GC.SuppressFinalize(this);
        }
    }
}
