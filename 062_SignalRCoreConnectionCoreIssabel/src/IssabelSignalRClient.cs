/*
 * Wraps a SignalR hub connection that turns server pushes about queues, Asterisk events and
 * call-center settings into .NET events, and sends call and settings requests back to the hub. The
 * constructor registers one handler per hub method name, starts the connection without awaiting it
 * and launches a background ping loop. Queue handlers stamp _lastReceivedMessage and the pong
 * handler stamps _lastReceivedPongMessage; the ping loop reads both to decide when to ping and
 * when to give up. Public send methods start the connection again if it is Disconnected and report
 * failures inside a result object instead of throwing. Dispose can be reached from the ping loop,
 * the Closed handler, a false pong or a caller, and the _isDisposed flag makes every call after
 * the first return early.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.EventArgs;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Issabel;
using PacketParser.Entities.CRM.CallCenter.Asterisk;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SignalRCoreConnectionCore.Issabel
{
    public class IssabelSignalRClient : IIssabelSignalRClient, INpDisposable, IDisposable
    {

        #region " -- fields "

        private string _url;
        private string _contextGuid;
        /// <summary>
        /// Cancelled by Dispose to stop the ping loop; the loop holds its own copy of the token, so
        /// setting this field to null does not affect it.
        /// </summary>
        private CancellationTokenSource _connectinToken;
        /// <summary>
        /// Null until the first "OnGetSettings" message arrives, then replaced by each new list.
        /// </summary>
        private List<SolvereneCallCenter> _asternetList;
        /// <summary>
        /// The ping loop disposes only when both timestamps are older than this; e.g. last pong 61
        /// s ago but a queue message 10 s ago keeps the client alive.
        /// </summary>
        private int _pongTimeOutSeconds = 60;
        /// <summary>
        /// Set only by the three queue handlers; Asterisk and settings messages do not refresh it.
        /// Starting at construction time gives a new connection a full timeout window.
        /// </summary>
        private DateTime _lastReceivedMessage = DateTime.Now;
        private DateTime _lastReceivedPongMessage = DateTime.Now;

        private bool _isDisposed = false;
        /// <summary>
        /// Completed by the "OnGetSettings" handler; replaced by a GetCallCenterSettings call only
        /// when no earlier request is pending, so overlapping calls share one reply.
        /// </summary>
        private TaskCompletionSource<List<SolvereneCallCenter>> _setting = null;


        #endregion

        #region " -- Properties "
        /// <summary>
        /// Returns the stored list itself, so it is null before the first settings reply.
        /// </summary>
        public IReadOnlyList<SolvereneCallCenter> AsternetList => _asternetList;
        /// <summary>
        /// Set to null by Dispose; after that the public send methods fail inside their try blocks
        /// and return the exception in their result.
        /// </summary>
        private HubConnection _clientHub { get; set; }
        public bool IsDisposed => _isDisposed;

        #endregion

        #region " -- events "

        /// <summary>
        /// Raised only from the Closed handler.
        /// </summary>
        public event Action<StateChange> StateChanged;
        public event Action<QueueAssingedToAgentEventArgs> OnQueueAssingedToAgent;
        public event Action<QueueAbandonEventArgs> OnQueueAbandon;
        public event Action<List<SolvereneCallCenter>> OnAsterNetConfigs;
        public event Action<QueueJoinEventArgs> OnQueueJoinToAgent;
        /// <summary>
        /// Raised once from Dispose, after the hub has been released.
        /// </summary>
        public event Action<object, System.EventArgs> OnDisposed;


        public event Action<AsteriskHangupEventArgs> OnAsteriskHangup;
        public event Action<AsteriskNewExtenEventArgs> OnAsteriskNewExten;
        public event Action<AsteriskQueueCallerJoinEventArgs> OnAsteriskQueueCallerJoin;
        public event Action<AsteriskQueueCallerLeaveEventArgs> OnAsteriskQueueCallerLeave;
        public event Action<AsteriskQueueCallerAbandonEventArgs> OnAsteriskQueueCallerAbandon;


        #endregion


        public IssabelSignalRClient(string contextGuid, string url)
        {
            // Any failure while building the connection is logged and the instance disposes
            // itself, so the caller receives an object with IsDisposed true instead of an
            // exception.
            try
            {
                this._url = url;
                this._contextGuid = contextGuid;

                _connectinToken = new CancellationTokenSource();
                CancellationToken token = _connectinToken.Token;


                // With automatic reconnect, Closed is raised only when the connection stops or
                // reconnecting gives up, and that handler then disposes this client.
                _clientHub = new HubConnectionBuilder()
                    .WithUrl(url)
                    .WithAutomaticReconnect()
                    .Build();

                _clientHub.Closed += _clientHub_Closed;

                // The timestamp is stamped before subscribers run, so activity counts even if a
                // subscriber throws; subscriber exceptions are logged and never reach the hub.
                _clientHub.On<QueueAssingedToAgentEventArgs>("SendQueueAssingedToAgent", e =>
                {
                    ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                    try
                    {
                        _lastReceivedMessage = DateTime.Now;
                        OnQueueAssingedToAgent?.Invoke(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                // A false payload disposes the client; a true one refreshes the pong timestamp the
                // timeout check uses.
                _clientHub.On<bool>("Pong", e =>
                {
                    ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                    try
                    {
                        if (!e)
                            Dispose();

                        _lastReceivedPongMessage = DateTime.Now;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });


                _clientHub.On<QueueAbandonEventArgs>("SendOnQueueAbandonToAgent", e =>
                {
                    ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                    try
                    {
                        _lastReceivedMessage = DateTime.Now;
                        OnQueueAbandon?.Invoke(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                // Completes the pending request first so GetCallCenterSettings callers resume;
                // TrySetResult does nothing if that source is already completed. This handler does
                // not refresh _lastReceivedMessage.
                _clientHub.On<List<SolvereneCallCenter>>("OnGetSettings", e =>
                {
                    ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                    try
                    {
                        _setting?.TrySetResult(e);   
                        OnAsterNetConfigs?.Invoke(e);
                        _asternetList = e;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });



                _clientHub.On<QueueJoinEventArgs>("SendOnQueueJoinToAgent", e =>
                {

                    ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                    try
                    {
                        _lastReceivedMessage = DateTime.Now;
                        OnQueueJoinToAgent?.Invoke(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                // The Asterisk handlers only forward events; they neither delay pings nor hold off
                // the timeout.
                _clientHub.On<AsteriskHangupEventArgs>("OnIssableEvent_HangUp", e =>
                {
                    try
                    {
                        OnAsteriskHangup?.Invoke(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                _clientHub.On<AsteriskNewExtenEventArgs>("OnIssableEvent_NewExten", e =>
                {
                    try
                    {
                        OnAsteriskNewExten?.Invoke(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                _clientHub.On<AsteriskQueueCallerAbandonEventArgs>("OnIssableEvent_QueueCallerAbandon", e =>
                {
                    try
                    {
                        OnAsteriskQueueCallerAbandon?.Invoke(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                _clientHub.On<AsteriskQueueCallerLeaveEventArgs>("OnIssableEvent_QueueCallerLeave", e =>
                {
                    try
                    {
                        OnAsteriskQueueCallerLeave?.Invoke(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                _clientHub.On<AsteriskQueueCallerJoinEventArgs>("OnIssableEvent_QueueCallerJoin", e =>
                {
                    try
                    {
                        OnAsteriskQueueCallerJoin?.Invoke(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                // Not awaited, so connection errors do not surface here; the ping loop skips its
                // sends until the state is Connected.
                _clientHub.StartAsync();
                Task.Run(() => PingAsync(token));



            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                Dispose();
            }
        }

        /// <summary>
        /// Each second it checks the timeout, then skips while not connected or while a queue
        /// message arrived within the last 5 seconds, and only otherwise sends "Ping". Example: a
        /// message 3 s ago means no ping; 6 s ago means a ping. The delay is not given the token,
        /// so cancellation is seen by the loop condition or by SendAsync.
        /// </summary>
        private async Task PingAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(1000);
                    if (_lastReceivedPongMessage.AddSeconds(_pongTimeOutSeconds) < DateTime.Now && _lastReceivedMessage.AddSeconds(_pongTimeOutSeconds) < DateTime.Now)
                        Dispose();

                    // Skipping while Connecting or Reconnecting avoids sending on an inactive
                    // connection; the timeout check above still runs on every pass.
                    if (_clientHub == null || _clientHub.State != HubConnectionState.Connected)
                        continue;

                    if (_lastReceivedMessage.AddSeconds(5) > DateTime.Now)
                        continue;

                    if (IsDisposed||_clientHub == null)
                        break;

                    // A cancelled token makes this throw OperationCanceledException, which
                    // disposes the client and ends the loop.
                    await _clientHub.SendAsync("Ping", token);

                }
                catch (OperationCanceledException)
                {
                    Dispose();
                    break;

                }
                catch (Exception ex)
                {
                    // Dispose cancels the token, so the while condition ends the loop on the next
                    // pass.
                    if (!IsDisposed)
                    {
                        Dispose();
                        Log.Error(ex, "");

                    }
                }
            }
        }

        /// <summary>
        /// SendAsync completes once the message is sent and does not wait for the server's
        /// handling. In Connecting or Reconnecting states no start is attempted, and the exception
        /// SendAsync then throws is logged and stored in ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeInternalCall(MakeInternalCallEventArgs callInfo1, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if(_clientHub.State == HubConnectionState.Disconnected)
                    await _clientHub.StartAsync();

                await _clientHub.SendAsync("MakeInternalCall", callInfo1, token);


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> MakeOutGoinglCall(MakeOutGoingCallEventArgs callInfo, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (_clientHub.State == HubConnectionState.Disconnected)
                    await _clientHub.StartAsync();

                await _clientHub.SendAsync("MakeOutGoinglCall", callInfo, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Unlike the other send methods, it returns no result and takes no token; failures are
        /// only logged.
        /// </summary>
        public async Task SetSaveResponseAsync(PacketParser.Entities.WebCallingLog callingLog)
        {
            try
            {
                if (_clientHub.State == HubConnectionState.Disconnected)
                    await _clientHub.StartAsync();

                await _clientHub.SendAsync("SetSaveResponseAsync", callingLog);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region " -- MyRegion "

        /// <summary>
        /// OldState is always reported as Connecting, whatever the state was before the close.
        /// </summary>
        private Task _clientHub_Closed(Exception arg)
        {
            StateChanged?.Invoke(new StateChange() { NewState = PacketParser.EventArgs.ConnectionState.Disconnected, OldState = PacketParser.EventArgs.ConnectionState.Connecting });
            Dispose();
            return Task.CompletedTask;
        }
        /// <summary>
        /// The flag is checked and set first, so repeated calls from the ping loop, handlers or
        /// callers do nothing after the first.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if(_isDisposed) return;

                _isDisposed = true;
                _connectinToken?.Cancel();
                _connectinToken?.Dispose();
                _connectinToken = null;

                if (_clientHub != null)
                {
                    // Unhooking Closed first keeps the hub's own shutdown from calling back into
                    // this method.
                    _clientHub.Closed -= _clientHub_Closed;
                    // DisposeAsync is started but not awaited, so Dispose returns before the
                    // connection is torn down.
                    _clientHub?.DisposeAsync();
                }
                _clientHub = null;

                OnDisposed?.Invoke(this, new System.EventArgs());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion


        #region " -- SetCallCenterSettings  "

        /// <summary>
        /// Only sends the list; any reply arrives through the "OnGetSettings" handler and updates
        /// AsternetList.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetCallCenterSettings(List<SolvereneCallCenter> loginInfo, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (_clientHub.State == HubConnectionState.Disconnected)
                    await _clientHub.StartAsync();

                await _clientHub.SendAsync("SetCallCenterSettings", loginInfo, token);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenter>>> GetCallCenterSettings(CancellationToken token = default)
        {
            ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenter>> ret = new ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenter>>();
            try
            {
                if (_clientHub.State == HubConnectionState.Disconnected)
                    await _clientHub.StartAsync();

                // The completion source is in place before the request is sent, so an early reply
                // still completes it; a pending one is shared by overlapping calls.
                var setting = _setting;
                // A completed source is replaced so a new call waits for a new reply rather than
                // returning the previous list.
                if (setting == null || setting.Task.IsCompleted)
                {
                    var fresh = new TaskCompletionSource<List<SolvereneCallCenter>>(TaskCreationOptions.RunContinuationsAsynchronously);
                    // If another call installed a source between the read and the swap, the
                    // exchange fails and this call adopts that one; e.g. A and B both see a
                    // completed S, A installs F1, B's exchange fails and B also awaits F1.
                    setting = Interlocked.CompareExchange(ref _setting, fresh, setting) == setting ? fresh : _setting;
                }

                // Every call sends its own request even when sharing a source; the first reply
                // completes the shared source.
                await _clientHub.SendAsync("GetCallCenterSettings", token);
                // Completes only when the token is cancelled; with the default token the wait
                // lasts until a reply arrives.
                var cancel = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                using (token.Register(() => cancel.TrySetCanceled()))
                {
                    await Task.WhenAny(setting.Task, cancel.Task);
                    // If cancellation won, this throws, the catch stores the exception in ret, and
                    // the shared source stays pending for other callers.
                    if (!setting.Task.IsCompleted)
                        token.ThrowIfCancellationRequested();
                    ret.value = await setting.Task;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


        #endregion
    }
}
