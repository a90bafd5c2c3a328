/*
 * Connects to the call-center hub: it sends login, setting and call requests over the shared
 * Connection, and turns server pushes of SaveResponseSendToAllClient into OnNotifToClient events.
 * Every request method first awaits CheckConnectionAsync and returns early with that error if it
 * reports one, then sends the request. Exceptions are logged to WebErrorLog and returned inside
 * the result object; only LoginAsync rethrows OperationCanceledException. GetCallCenterSetting
 * keeps its pending reply in _setting, so its await ends only when that completion source is
 * completed from elsewhere or the token cancels it.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Connection.LowLevel;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Extensions;
using PacketParser.Entities;
using PacketParser.Interfaces;
using PacketParser.Issabel;
using PacketParser.Issabel.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.Generic.Extensions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace ClientHub
{
    public class ReportClientHub : RetriableHubConnection, IReportSignalRClient
    {
        #region Events
        /// <summary>
        /// Raised for each non-null WebCallingLog the hub pushes; each subscribed handler runs on
        /// its own task, and the hub callback does not await any of them.
        /// </summary>
        public event Func<WebCallingLog, Task> OnNotifToClient;

        #endregion

        #region Fields

        /// <summary>
        /// Pending reply for the newest GetCallCenterSetting call; each call replaces it, so an
        /// earlier call that is still waiting no longer sits in this field.
        /// </summary>
        private TaskCompletionSource<List<SolvereneCallCenterBase>> _setting;
        /// <summary>
        /// Login payload given to the constructor and sent unchanged by every LoginAsync call.
        /// </summary>
        private LoginCallCenterToIssabel _login;

        #endregion

        #region Properties

        public string ContextGuid { get; set; }
        public override ServiceInfo ServiceInformation => new ServiceInfo(persinaServiceName: "مرکز تماس");

        #endregion

        #region Constructor

        public ReportClientHub(string contextGuid, string endPointUrl, ILogger logger, LoginCallCenterToIssabel login) : base(endPointUrl: endPointUrl, logger: logger)
        {
            try
            {

                _login = login;
                ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        #endregion

        #region Overrides


        /// <summary>
        /// Registers the push handler on Connection; it always returns a completed task, and a
        /// registration error is only logged.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<WebCallingLog>(methodName: "SaveResponseSendToAllClient", handler: call =>
                {
                    // A null push is dropped without raising the event.
                    if (call == null) return Task.CompletedTask;


                    if (OnNotifToClient != null)
                    {
                        // Walking the invocation list starts each subscriber separately, so one
                        // handler that throws is logged without stopping the others.
                        foreach (Func<WebCallingLog, Task> handler in OnNotifToClient?.GetInvocationList())
                            SafeTask.Run(async () =>
                            {
                                try
                                {
                                    var task = handler?.Invoke(call);
                                    if (task != null)
                                        await task.ConfigureAwait(false);
                                }
                                catch (Exception e)
                                {
                                    WebErrorLog.Instance.StartLog(e);
                                }
                            });
                    }
                    // The hub callback completes at once, before the started handlers finish.
                    return Task.CompletedTask;
                });


            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
            return Task.CompletedTask;
        }

        #endregion

        #region Methods

        public async Task<ReturnedSaveFuncInfo> LoginAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Sixty seconds (60 * 1000 ms); this token bounds only the connection check, not
                // the send that follows.
                var token = new CancellationTokenSource(60 * 1000).Token;

                var st = await CheckConnectionAsync(token).ConfigureAwait(false);
                ret.AddReturnedValue(st);
                if (ret.HasError) return ret;


                // SendAsync does not wait for the server method to run, so success here means only
                // that the login message was sent.
                await Connection.SendAsync(methodName: "LoginAsync", _login).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation, including the sixty-second check timeout, reaches the caller as an
                // exception instead of an error result.
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Cancelling the token cancels the wait; the resulting TaskCanceledException is caught
        /// below and returned as an error rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenterBase>>> GetCallCenterSetting(CancellationToken token = new CancellationToken())
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<SolvereneCallCenterBase>>();
            try
            {
                var st = await CheckConnectionAsync(token).ConfigureAwait(false);
                res.AddReturnedValue(st);
                if (res.HasError) return res;

                // The completion source exists before the request is sent, so a quick reply finds it.
                var setting = new TaskCompletionSource<List<SolvereneCallCenterBase>>();
                _setting = setting;

                // Here the token is the send's cancellation token; no arguments go to the server.
                await Connection.SendAsync(methodName: "GetCallCenterSetting", token).ConfigureAwait(false);

                // Nothing in this class sets the result of _setting, so this await ends when something
                // outside it sets the result or when the token is cancelled.
                using (token.Register(() => setting.TrySetCanceled()))
                    res.value = await setting.Task.ConfigureAwait(false);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }

        /// <summary>
        /// Sends callInfo1 to the hub's MakeInternalCall and returns once it is sent; no call
        /// outcome comes back, only connection or send errors.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeInternalCall(MakeInternalCallEventArgs callInfo1, CancellationToken token = new CancellationToken())
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                var st = await CheckConnectionAsync(token).ConfigureAwait(false);

                ret.AddReturnedValue(st);
                if (ret.HasError) return ret;


                await Connection.SendAsync(methodName: "MakeInternalCall", callInfo1, token).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Same flow as MakeInternalCall; the string below must match the hub method name as the
        /// server registers it, spelling included.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> MakeOutGoinglCall(MakeOutGoingCallEventArgs callInfo, CancellationToken token = new CancellationToken())
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                var st = await CheckConnectionAsync(token).ConfigureAwait(false);

                ret.AddReturnedValue(st);
                if (ret.HasError) return ret;

                await Connection.SendAsync(methodName: "MakeOutGoinglCall", callInfo, token).ConfigureAwait(false);

            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        #endregion
    }
}
