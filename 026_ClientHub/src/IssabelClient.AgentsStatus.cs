/*
 * Wraps a SignalR hub connection for a call-center service. Outgoing methods first run the
 * inherited CheckConnectionAsync. They then either invoke a hub method and merge its reply, or
 * send without waiting for one. Failures become entries in a ReturnedSaveFuncInfo instead of
 * exceptions, except that two methods rethrow cancellation. InitializeConnectionAsync maps
 * server-pushed messages onto this class's events, and GetCallCenterSettings waits on the
 * `_setting` source that the "OnGetSettings" handler completes. DisposeAsync clears most
 * subscribers once and then disposes the base connection.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.CRM.CallCenter.Asterisk;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Issabel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub
{
    using PacketParser;
    using PacketParser.Connection.LowLevel;
    using PacketParser.EventArgs.Connection;

    /// <summary>
    /// Relies on the inherited Connection, CheckConnectionAsync and base DisposeAsync. Hub method
    /// names passed through nameof are the C# method names, so renaming one of those methods
    /// changes what the server is asked to run.
    /// </summary>
    public class IssabelClient : RetriableHubConnection, IIssabelSignalRClient
    {
        /// <summary>
        /// Set by the first DisposeAsync call, so later calls return before clearing events or
        /// disposing the base again.
        /// </summary>
        private bool _isDisposed;
        public string ContextGuid { get; private set; }
        /// <summary>
        /// Builds a new ServiceInfo on every read rather than caching one.
        /// </summary>
        public override ServiceInfo ServiceInformation => new ServiceInfo("مرکز تماس");

        public IReadOnlyList<SolvereneCallCenterBase> AsternetList { get; }

        /// <summary>
        /// The handoff between GetCallCenterSettings, which installs and awaits it, and the
        /// "OnGetSettings" handler, which completes it. It stays null until the first settings
        /// request. Once completed, TrySetResult on it does nothing, so a repeated reply is ignored
        /// unless a newer request has installed a fresh source.
        /// </summary>
        private TaskCompletionSource<List<SolvereneCallCenterBase>> _setting;
        public event Func<object, ReturnedSaveFuncInfo, Task> OnSetSettingIssabel;
        public event Func<object, QueueAssingedToAgentEventArgs, Task> OnQueueAssingedToAgent;
        public event Func<object, QueueAbandonEventArgs, Task> OnQueueAbandon;
        public event Func<object, List<SolvereneCallCenterBase>, Task> OnAsterNetConfigs;
        public event Func<object, QueueJoinEventArgs, Task> OnQueueJoinToAgent;
        public event Func<object, AsteriskHangupEventArgs, Task> OnAsteriskHangup;
        public event Func<object, AsteriskNewExtenEventArgs, Task> OnAsteriskNewExten;
        public event Func<object, AsteriskNewStateEventArgs, Task> OnAsteriskNewState;
        public event Func<object, AsteriskQueueCallerJoinEventArgs, Task> OnAsteriskQueueCallerJoin;
        public event Func<object, AsteriskQueueCallerLeaveEventArgs, Task> OnAsteriskQueueCallerLeave;
        public event Func<object, AsteriskQueueCallerAbandonEventArgs, Task> OnAsteriskQueueCallerAbandon;
        public event Func<object, ReturnedSaveFuncInfo, Task> OnStatus;
        public event Func<object, ConnectionStateEventArgs, Task> ConnectionStateChanged;
        public event Func<object, AsteriskChangeQueueStatusEventArgs, Task> OnQueueStateChanged;
        public event Func<object, AsteriskAgentConnectEventArgs, Task> OnAgentConnectEvent;
        public event Func<object, WebCallingLog, Task> OnShowNotification;

        /// <summary>
        /// The context identifier is kept on this instance, while the endpoint URL and logger go to
        /// the base connection.
        /// </summary>
        public IssabelClient(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            try
            {
                ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Asks the hub to apply login settings and returns the server's ReturnedSaveFuncInfo
        /// merged into the local one. The token reaches only the connection check; InvokeAsync is
        /// not given it, so a slow server reply is not bounded by it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> IssabelLoginSettingAsync(IssabelLoginSetting loginSetting, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                // AddReturnedValue folds the connection check's outcome into res. If it reports an
                // error, the hub is never contacted and that error is what the caller sees.
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }

                // InvokeAsync waits for the hub's return value. Its errors are merged, so res can
                // carry both connection and server messages.
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(IssabelLoginSettingAsync), loginSetting).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Pushes a list of call-center settings to the hub and waits for its result, then tells
        /// subscribers what happened.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetCallCenterSettings(List<SolvereneCallCenterBase> loginInfo, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }

                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(SetCallCenterSettings), loginInfo).ConfigureAwait(false));
                // Raised only when the invoke did not throw. Subscribers receive the same combined
                // result that is returned.
                OnSetSettingIssabel?.RaiseEvent(this, res);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Fetches settings by sending a request and then waiting for the server to push
        /// "OnGetSettings", not by reading a return value. With the default token the wait has no
        /// time limit.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenterBase>>> GetCallCenterSettings(CancellationToken token = default)
        {

            ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenterBase>> res = new();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }

                // A pending completion source is shared by overlapping calls, so they all receive
                // the next server reply; a new one is created only when none is pending. The token
                // bounds the wait without cancelling the shared source.
                TaskCompletionSource<List<SolvereneCallCenterBase>> setting = _setting;
                if (setting == null || setting.Task.IsCompleted)
                {
                    var fresh = new TaskCompletionSource<List<SolvereneCallCenterBase>>();
                    // If another caller installed a source between the read and this exchange, the
                    // exchange fails and that caller's source is adopted. Example: A and B both
                    // see a completed source; A installs fresh1; B's CompareExchange returns
                    // fresh1, which differs from B's old source, so B waits on fresh1 too.
                    setting = Interlocked.CompareExchange(ref _setting, fresh, setting) == setting ? fresh : _setting;
                }
                // Each caller sends its own request even when sharing a source. Two overlapping
                // calls therefore produce two requests, and the first reply completes both.
                await Connection.SendAsync(nameof(GetCallCenterSettings)).ConfigureAwait(false);
                // The infinite delay tied to the token turns WhenAny into "reply or cancellation,
                // whichever comes first". It does not throw by itself, which is why the next line
                // checks the token.
                await Task.WhenAny(setting.Task, Task.Delay(Timeout.Infinite, token)).ConfigureAwait(false);
                // The cancellation exception lands in the general catch below, so a cancelled wait
                // is logged and returned as an error rather than thrown.
                token.ThrowIfCancellationRequested();
                // By this point the task has completed, so awaiting it only unwraps the list or
                // rethrows its fault.
                res.value = await setting.Task.ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Sends without waiting for a server result. A success result only means the message was
        /// handed to the connection, not that the call was placed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeInternalCall(MakeInternalCallEventArgs callInfo1, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }

                await Connection.SendAsync(nameof(MakeInternalCall), callInfo1, token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Same send-only pattern as MakeInternalCall, under this method's own name as the hub
        /// target.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeOutGoinglCall(MakeOutGoingCallEventArgs callInfo, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }

                await Connection.SendAsync(nameof(MakeOutGoinglCall), callInfo, token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
        /// <summary>
        /// Saves a call log on the server. The 60-second limit applies only to the connection
        /// check; the send itself is not given the token.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResponseAsync(WebCallingLog callingLog)
        {
            ReturnedSaveFuncInfo ret = new();
            try
            {
                CancellationTokenSource cts = new(60000);
                CancellationToken token = cts.Token;
                ret.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (ret.HasError)
                {
                    return ret;
                }

                // Both the caller ID and the dialed number must be non-empty. Otherwise nothing is
                // sent and an empty, error-free result comes back.
                if (!string.IsNullOrEmpty(callingLog.CallerIdNumber) && !string.IsNullOrEmpty(callingLog.DialedNumber))
                {
                    await Connection.SendAsync(nameof(SetSaveResponseAsync), callingLog).ConfigureAwait(false);
                }
            }

            catch (OperationCanceledException)
            {
                // Cancellation escapes to the caller instead of becoming an error entry, unlike
                // every other failure in this method.
                throw;
            }

            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Reports grouped agent status with the same 60-second connection check and cancellation
        /// rethrow as SetSaveResponseAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> IssabelAgentsStatusAsync(AgentStatusGrouped agentStatus, object value)
        {
            ReturnedSaveFuncInfo ret = new();
            try
            {
                CancellationTokenSource cts = new(60000);
                CancellationToken token = cts.Token;
                ret.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (ret.HasError)
                {
                    return ret;
                }

                // Sent under the literal name "AgentsStatus" rather than nameof, so renaming this
                // method does not change the hub target.
                await Connection.SendAsync("AgentsStatus", agentStatus).ConfigureAwait(false);
            }

            catch (OperationCanceledException)
            {
                throw;
            }

            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Registers one handler per server message name and finishes synchronously. Each
        /// HubConnection.On call adds another handler, so running this twice on one connection
        /// raises every event twice. Each handler logs exceptions thrown while raising its event so
        /// they do not reach the connection's dispatch.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<QueueAssingedToAgentEventArgs>("SendQueueAssingedToAgent", e =>
                {
                    ReturnedSaveFuncInfo ret = new();
                    try
                    {
                        OnQueueAssingedToAgent?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                Connection.On<QueueAbandonEventArgs>("SendOnQueueAbandonToAgent", e =>
                {
                    ReturnedSaveFuncInfo ret = new();
                    try
                    {
                        OnQueueAbandon?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                // The settings reply does two jobs: it releases any GetCallCenterSettings callers
                // waiting on `_setting`, and it notifies OnAsterNetConfigs subscribers.
                Connection.On<List<SolvereneCallCenterBase>>("OnGetSettings", e =>
                {
                    ReturnedSaveFuncInfo ret = new();
                    try
                    {
                        // Completed before the event is raised, so waiting callers are released
                        // even if a subscriber throws. When no request has been made yet,
                        // `_setting` is null and this step is skipped.
                        _setting?.TrySetResult(e);
                        OnAsterNetConfigs?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                Connection.On<QueueJoinEventArgs>("SendOnQueueJoinToAgent", e =>
                {
                    ReturnedSaveFuncInfo ret = new();
                    try
                    {
                        OnQueueJoinToAgent?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                // These message names must match the server's spelling exactly; a mismatch means
                // the handler is silently never called.
                Connection.On<AsteriskHangupEventArgs>("OnIssableEvent_HangUp", e =>
                {
                    try
                    {
                        OnAsteriskHangup?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                Connection.On<AsteriskNewExtenEventArgs>("OnIssableEvent_NewExten", e =>
                {
                    try
                    {
                        OnAsteriskNewExten?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                Connection.On<AsteriskQueueCallerAbandonEventArgs>("OnIssableEvent_QueueCallerAbandon", e =>
                {
                    try
                    {
                        OnAsteriskQueueCallerAbandon?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                Connection.On<AsteriskQueueCallerLeaveEventArgs>("OnIssableEvent_QueueCallerLeave", e =>
                {
                    try
                    {
                        OnAsteriskQueueCallerLeave?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });
                Connection.On<AsteriskQueueCallerJoinEventArgs>("OnIssableEvent_QueueCallerJoin", e =>
                {
                    try
                    {
                        OnAsteriskQueueCallerJoin?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });
                // The server sends two arguments here. Its sender is ignored, and subscribers get
                // this client as the sender, raised through ConnectionStateChanged rather than
                // OnStatus.
                Connection.On<object, ConnectionStateEventArgs>("OnStatus", (sender, e) =>
                {
                    try
                    {
                        ConnectionStateChanged?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });
                Connection.On<AsteriskNewStateEventArgs>("OnIssableEvent_NewState", e =>
                {
                    try
                    {
                        OnAsteriskNewState?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                Connection.On<AsteriskAgentConnectEventArgs>("OnAgentConnectEvent", e =>
                {
                    try
                    {
                        OnAgentConnectEvent?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                // Delivers a call log the server wants shown to the user, passed to subscribers
                // unchanged.
                Connection.On<WebCallingLog>("ShowNotification", e =>
                {
                    try
                    {
                        OnShowNotification?.RaiseEvent(this, e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Idempotent teardown. Any exception, including one from base disposal, is logged and
        /// swallowed rather than thrown to the caller.
        /// </summary>
        public override async ValueTask DisposeAsync()
        {
            try
            {
                if(_isDisposed)
                {
                    return;
                }
                // Set before any await, so a second DisposeAsync started while the base disposal
                // is still running returns immediately.
                _isDisposed = true;
                // Clearing subscribers first means a message arriving during base disposal raises
                // nothing to former listeners.
                OnQueueAssingedToAgent = null;
                OnQueueAbandon = null;
                OnAsterNetConfigs = null;
                OnQueueJoinToAgent = null;
                OnAsteriskHangup = null;
                OnAsteriskNewExten = null;
                OnAsteriskNewState = null;
                OnAsteriskQueueCallerJoin = null;
                OnAsteriskQueueCallerLeave = null;
                OnAsteriskQueueCallerAbandon = null;
                OnAgentConnectEvent = null;
                ConnectionStateChanged = null;

                // The base disposal runs last, after this class has released its own subscribers.
                await base.DisposeAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
