/*
 * Wraps a SignalR hub connection for a call-center backend. Outgoing methods push settings, call
 * requests and call logs to the hub, and the handlers registered in InitializeConnectionAsync turn
 * hub pushes into .NET events. Each outgoing method first runs CheckConnectionAsync and returns
 * that result without contacting the hub if it has an error; it also catches every exception into
 * the returned result object. Reading settings takes two steps: GetCallCenterSettings sends a
 * request and waits on a shared completion source, which the "OnGetSettings" handler completes
 * while also caching the list in AsternetList. A static dictionary keeps one client per context
 * guid.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Ninject;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.EventArgs.Connection;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Entities.CRM.CallCenter.Asterisk;
using PacketParser.Entities.Interfaces;
using PacketParser.Issabel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.EventArgs;
using static PacketParser.Utilities;
using ILogger = Serilog.ILogger;

namespace ClientHub
{
    /// <summary>
    /// Plain holder for a symmetric key and its initialization vector, both kept as raw byte arrays
    /// that callers set and read directly.
    /// </summary>
    public class ConnectionKey
    {
        public byte[] SymmetricKey { get; set; }
        public byte[] SymmetricIv { get; set; }
    }

    /// <summary>
    /// Connection handling, including the Connection property, CheckConnectionAsync and RaiseEvent,
    /// comes from RetriableHubConnection; this class adds the hub method names, payload types and
    /// per-event plumbing.
    /// </summary>
    public class IssabelClient : RetriableHubConnection, IIssabelSignalRClient
    {
        #region Members
        /// <summary>
        /// Process-wide registry shared by all instances and keyed by context guid; it is read by
        /// GetInstance and filled by SetInstance.
        /// </summary>
        private static Dictionary<string, IssabelClient> _dic = new Dictionary<string, IssabelClient>();
        private CancellationTokenSource _connectinToken;
        private bool _isDisposed;
        /// <summary>
        /// Holds the last list pushed by the hub on "OnGetSettings" and stays null until the first
        /// push arrives.
        /// </summary>
        private List<SolvereneCallCenterBase> _asternetList;
        /// <summary>
        /// Pending reply for GetCallCenterSettings. It is completed only by the "OnGetSettings"
        /// handler, and a request replaces it only once it is completed.
        /// </summary>
        private TaskCompletionSource<List<SolvereneCallCenterBase>> _setting;
        #endregion
        #region Event
        /// <summary>
        /// Handlers return Task so subscribers can be asynchronous; each event is raised through
        /// the base RaiseEvent with this client as the sender.
        /// </summary>
        public event Func<object, ReturnedSaveFuncInfo, Task> OnSetSettingIssabel;
        public event Func<object, StateChange, Task> StateChanged;
        public event Func<object, QueueAssingedToAgentEventArgs, Task> OnQueueAssingedToAgent;
        public event Func<object, QueueAbandonEventArgs, Task> OnQueueAbandon;
        public event Func<object, List<SolvereneCallCenterBase>, Task> OnAsterNetConfigs;
        public event Func<object, QueueJoinEventArgs, Task> OnQueueJoinToAgent;
        public event Func<object, PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskHangupEventArgs, Task> OnAsteriskHangup;
        public event Func<object, PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskNewExtenEventArgs, Task> OnAsteriskNewExten;
        public event Func<object, PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskNewStateEventArgs, Task> OnAsteriskNewState;
        public event Func<object, PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskQueueCallerJoinEventArgs, Task> OnAsteriskQueueCallerJoin;
        public event Func<object, PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskQueueCallerLeaveEventArgs, Task> OnAsteriskQueueCallerLeave;
        public event Func<object, PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskQueueCallerAbandonEventArgs, Task> OnAsteriskQueueCallerAbandon;
        public event Func<object, ReturnedSaveFuncInfo, Task> OnStatus;
        public event Func<object, ConnectionStateEventArgs, Task> ConnectionStateChanged;
        public event Func<object, PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskChangeQueueStatusEventArgs, Task> OnQueueStateChanged;
        public event Func<object, PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskAgentConnectEventArgs, Task> OnAgentConnectEvent;
        #endregion
        #region Properties
        public string ContextGuid { get; private set; }
        /// <summary>
        /// Returns the cached list instance itself typed as read-only, so it reflects whatever list
        /// the latest "OnGetSettings" push stored.
        /// </summary>
        public IReadOnlyList<SolvereneCallCenterBase> AsternetList => _asternetList;
        #endregion
        public IssabelClient(string contextGuid, string endPointUrl, ILogger logger)
             : base(endPointUrl, logger)
        {
            try
            {
                ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Unlike the other outgoing calls, this uses InvokeAsync, so it waits for the hub's own
        /// ReturnedSaveFuncInfo and merges it into the result. OnSetSettingIssabel then receives
        /// that combined result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetCallCenterSettings(List<SolvereneCallCenterBase> loginInfo, CancellationToken token = default(CancellationToken))
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;
                // An error reported by the hub is merged into res here, and the event below is
                // still raised with it.
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(SetCallCenterSettings), loginInfo));
                if (OnSetSettingIssabel != null)
                    RaiseEvent(OnSetSettingIssabel, this, res);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
        /// <summary>
        /// Requests settings with a one-way send, then waits for the hub to push them back on
        /// "OnGetSettings". The token is passed to the send and ends the wait when cancelled.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenterBase>>> GetCallCenterSettings(CancellationToken token = default(CancellationToken))
        {
            ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenterBase>> res = new ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenterBase>>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());

                if (res.HasError)
                    return res;

                // This is a second guard after a successful connection check: a connection still
                // in the Disconnected state is stopped, and a fixed error message is returned
                // without sending.
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return res.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }
                // The completion source is created before sending so that a fast reply finds it in
                // place and is not lost. A pending one is shared by overlapping calls, so one reply
                // completes them all.
                if (_setting == null || _setting.Task.IsCompleted)
                    _setting = new TaskCompletionSource<List<SolvereneCallCenterBase>>();
                // Taking a local copy makes this call keep waiting on the same source even if a
                // later call replaces _setting after it completes.
                var pending = _setting;
                await Connection.SendAsync(nameof(GetCallCenterSettings), token);
                // Waits until the "OnGetSettings" handler sets the result. An exception is thrown
                // here if the send fails or the token is cancelled; the token ends only this
                // call's wait, not the shared source.
                var cancelled = new TaskCompletionSource<bool>();
                using (token.Register(() => cancelled.TrySetCanceled()))
                    await Task.WhenAny(pending.Task, cancelled.Task);
                // WhenAny can only return with pending still incomplete when the cancellation task
                // finished first. In that case this throws OperationCanceledException, which the
                // catch below records in res. Example: call A is cancelled while call B shares the
                // same source; A returns an error and B keeps waiting for the reply.
                if (!pending.Task.IsCompleted)
                    token.ThrowIfCancellationRequested();
                // The task is already complete at this point, so awaiting it just unwraps the
                // list, or rethrows if the source faulted.
                res.value = await pending.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
        /// <summary>
        /// SendAsync is one-way, so a result without errors only means the connection check passed
        /// and the message was sent. It does not mean the hub placed the call.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeInternalCall(MakeInternalCallEventArgs callInfo1, CancellationToken token = new CancellationToken())
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;
                await Connection.SendAsync(nameof(MakeInternalCall), callInfo1, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
        /// <summary>
        /// Same pattern as MakeInternalCall: a one-way send under the hub method name
        /// "MakeOutGoinglCall", with the token passed to the send.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeOutGoinglCall(MakeOutGoingCallEventArgs callInfo, CancellationToken token = new CancellationToken())
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;
                await Connection.SendAsync(nameof(MakeOutGoinglCall), callInfo, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }
        /// <summary>
        /// No token is taken here, and the send cannot be cancelled by the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResponseAsync(WebCallingLog callingLog)
        {

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                    return ret;
                // When either number is null or empty, nothing is sent and the result carries no
                // error, so callers cannot tell a skipped log from a sent one. A null callingLog
                // throws here and is recorded through the catch.
                if (!string.IsNullOrEmpty(callingLog.CallerIdNumber) && !string.IsNullOrEmpty(callingLog.DialedNumber))
                    await Connection.SendAsync(nameof(SetSaveResponseAsync), callingLog);
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");

            }
            return ret;
        }
        /// <summary>
        /// Registers one handler per hub method name. Each handler catches and logs its own
        /// exceptions so that a failing subscriber never reaches SignalR's dispatch. The method
        /// does all its work synchronously and returns an already completed task.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {

            try
            {
                Connection.On<QueueAssingedToAgentEventArgs>("SendQueueAssingedToAgent", e =>
                {
                    ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                    try
                    {

                        if (OnQueueAssingedToAgent != null)
                             RaiseEvent(OnQueueAssingedToAgent, this, e!);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<QueueAbandonEventArgs>("SendOnQueueAbandonToAgent", e =>
                {
                    ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                    try
                    {

                        if (OnQueueAbandon != null)
                            RaiseEvent(OnQueueAbandon, this, e!);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });



                // Order matters here: the pending request is completed first, so waiting
                // GetCallCenterSettings calls resume, then subscribers are notified, and the list
                // is cached last.
                Connection.On<List<SolvereneCallCenterBase>>("OnGetSettings", e =>
                {
                    ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                    try
                    {
                        // TrySetResult does nothing on an already completed source, so a push that
                        // no request asked for, or a repeat push, leaves the completed result
                        // unchanged. The null check covers pushes that arrive before any request
                        // was made.
                        _setting?.TrySetResult(e);
                        if (OnAsterNetConfigs != null)
                            RaiseEvent(OnAsterNetConfigs, this, e!);
                        // The list is stored only after OnAsterNetConfigs has been raised, so a
                        // subscriber that reads AsternetList at that moment may still see the
                        // previous list.
                        _asternetList = e;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<QueueJoinEventArgs>("SendOnQueueJoinToAgent", e =>
                {
                    ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                    try
                    {
                        if (OnQueueJoinToAgent != null)
                            RaiseEvent(OnQueueJoinToAgent, this, e!);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskHangupEventArgs>("OnIssableEvent_HangUp", e =>
                {
                    try
                    {

                        if (OnAsteriskHangup != null)
                            RaiseEvent(OnAsteriskHangup, this, e!);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskNewExtenEventArgs>("OnIssableEvent_NewExten", e =>
                {
                    try
                    {

                        if (OnAsteriskNewExten != null)
                            RaiseEvent(OnAsteriskNewExten, this, e!);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskQueueCallerAbandonEventArgs>("OnIssableEvent_QueueCallerAbandon", e =>
                {
                    try
                    {
                        if (OnAsteriskQueueCallerAbandon != null)
                            RaiseEvent(OnAsteriskQueueCallerAbandon, this, e!);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskQueueCallerLeaveEventArgs>("OnIssableEvent_QueueCallerLeave", e =>
                {
                    try
                    {
                        if (OnAsteriskQueueCallerLeave != null)
                            RaiseEvent(OnAsteriskQueueCallerLeave, this, e!);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskQueueCallerJoinEventArgs>("OnIssableEvent_QueueCallerJoin", e =>
                {
                    try
                    {
                        if (OnAsteriskQueueCallerJoin != null)
                            RaiseEvent(OnAsteriskQueueCallerJoin, this, e!);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<Guid, CancellationToken, string>("OnGetTafsil", async (guid, token, tranName) =>
                {
                });


                // The hub sends two arguments. The first is discarded, this client is used as the
                // sender, and the payload is raised as ConnectionStateChanged.
                Connection.On<object, ConnectionStateEventArgs>("OnStatus", (sender, e) =>
                {
                    try
                    {

                        if (ConnectionStateChanged != null)
                            RaiseEvent(ConnectionStateChanged, this, e!);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskNewStateEventArgs>("OnIssableEvent_NewState", e =>
                {
                    try
                    {

                        if (OnAsteriskNewState != null)
                            RaiseEvent(OnAsteriskNewState, this, e!);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<PacketParser.Entities.CRM.CallCenter.Asterisk.AsteriskAgentConnectEventArgs>("OnAgentConnectEvent", e =>
                {
                    try
                    {

                        if (OnAgentConnectEvent != null)
                            RaiseEvent(OnAgentConnectEvent, this, e!);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        public override async ValueTask DisposeAsync()
        {
            {
                try
                {

                    // The flag makes repeat calls return at once, so base.DisposeAsync runs at
                    // most once.
                    if (_isDisposed)
                        return;
                    _isDisposed = true;

                    // With the subscribers cleared, the connection handlers above find these
                    // events null and raise nothing, even if a message is still being delivered.
                    StateChanged = null;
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

                    // Any exception thrown during base disposal is logged and not rethrown, so
                    // callers awaiting DisposeAsync always see it complete normally.
                    await base.DisposeAsync();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Returns null when no client is registered for the guid. A null contextGuid makes the
        /// dictionary throw ArgumentNullException, and nothing here catches it.
        /// </summary>
        public static IssabelClient GetInstance(string contextGuid)
        {

            _dic.TryGetValue(contextGuid, out IssabelClient? si);
            return si;
        }

        public static void SetInstance(string contextGuid, IssabelClient issabel)
        {
            try
            {
                if (_dic.TryGetValue(contextGuid, out IssabelClient? si)) { }
                // Dictionary.Add throws ArgumentException when the key already exists. That
                // exception is caught and logged, so the first client registered for a guid stays
                // in place and the new one is not stored.
                _dic.Add(contextGuid, issabel);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
