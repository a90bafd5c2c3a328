/*
 * Client side of a SignalR hub for cashier records that turns the server's push-style replies into
 * awaitable calls. InitializeConnectionAsync binds three server push names to three
 * TaskCompletionSource fields. Each public method stores a fresh source in its field, invokes a
 * server method, then waits for the matching push to complete that source. The handlers must be
 * registered on Connection before any call, or the reply finds no handler and the wait ends only
 * by timeout or cancellation. Every call runs inside the base class's ExecuteMethodAsync with
 * ContextGuid, the method name and the optional tranName.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Business;
using PacketParser.Business.Extentions;
using PacketParser.Business.Interfaces.Public;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Business.Hubs;
using PacketParser.Entities.Extentions;
using PacketParser.BusinessLayer;

namespace ClientHub
{
    public class CashierClientHub : RetriableHubConnection, ICashierSignalRClient
    {
        /// <summary>
        /// One pending-reply slot per server reply name; the handler completes whatever source the
        /// field holds when the push arrives.
        /// </summary>
        private TaskCompletionSource<WebCashier> _getTask;
        private TaskCompletionSource<WebCashier> _getByUserTask;
        private TaskCompletionSource<List<WebCashier>> _getAllTask;

        //Propertys
        public string ContextGuid { get; set; }

        /// <summary>
        /// Expression-bodied, so each read builds a new ServiceInfo with the same label.
        /// </summary>
        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        /// <summary>
        /// contextGuid is stored and passed as the first argument of every ExecuteMethodAsync call
        /// below.
        /// </summary>
        public CashierClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The handlers use ?. so a push that arrives before any call has created a source
                // is dropped, and TrySetResult so a second push for an already completed source is
                // ignored rather than throwing.
                Connection.On<List<WebCashier>>("OnGetAllItems", (e) =>
                {
                    try
                    {
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        WebErrorLog.Instance.StartLog(exception);
                    }
                });

                Connection.On<WebCashier>("OnGetItem", (e) =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        WebErrorLog.Instance.StartLog(exception);
                    }
                });

                Connection.On<WebCashier>("OnGetByUsernameAsync", (e) =>
                {
                    try
                    {
                        _getByUserTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        WebErrorLog.Instance.StartLog(exception);
                    }
                });
            }
            catch (Exception exception)
            {
                // Registration errors are logged, not rethrown, and the returned task completes
                // either way.
                WebErrorLog.Instance.StartLog(exception);
            }

            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebCashier>>> GetAllAsync(bool? status, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                // Arguments are sent by position, so this list must match the server method's
                // parameter order.
                InvokeParameters = new List<object>
                {
                    status
                };

                _getAllTask = new TaskCompletionSource<List<WebCashier>>();

                // Cancelling the token cancels the pending source as well, so the wait below ends
                // with the token instead of running to the timeout.
                token.Register(() => _getAllTask.TrySetCanceled(token));

                // The list arrives through the OnGetAllItems handler, not as this call's return
                // value.
                await Connection.InvokeCoreAsync("GetAllAsync", InvokeParameters.ToArray(), cancellationToken: token);

                var result = await _getAllTask.Task.WaitAsync<List<WebCashier>>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<List<WebCashier>> res = new ReturnedSaveFuncInfoWithValue<List<WebCashier>>();

                // A null push leaves Value empty and Result not set; an empty list is not null, so
                // it gives Result true with no items.
                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetAllAsync), token: token, tranName: tranName);

            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebCashier>> GetAsync(Guid guid, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                InvokeParameters = new List<object>
                {
                    guid
                };

                _getTask = new TaskCompletionSource<WebCashier>();

                // Same pattern as GetAllAsync: a new source for this call, cancelled with the
                // token and completed by the OnGetItem push.
                token.Register(() => _getTask.TrySetCanceled(token));

                await Connection.InvokeCoreAsync("GetAsync", InvokeParameters.ToArray(), cancellationToken: token);

                var result = await _getTask.Task.WaitAsync<WebCashier>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<WebCashier> res = new ReturnedSaveFuncInfoWithValue<WebCashier>();

                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetAsync), token: token, tranName: tranName);

            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebCashier>> GetByUsernameAsync(string username, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                InvokeParameters = new List<object>
                {
                    username
                };

                _getByUserTask = new TaskCompletionSource<WebCashier>();

                token.Register(() => _getByUserTask.TrySetCanceled(token));

                // The reply comes back under OnGetByUsernameAsync and lands only in
                // _getByUserTask.
                await Connection.InvokeCoreAsync("GetByUsernameAsync", InvokeParameters.ToArray(), cancellationToken: token);

                var result = await _getByUserTask.Task.WaitAsync<WebCashier>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<WebCashier> res = new ReturnedSaveFuncInfoWithValue<WebCashier>();

                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetByUsernameAsync), token: token, tranName: tranName);

            return res;
        }
    }
}
