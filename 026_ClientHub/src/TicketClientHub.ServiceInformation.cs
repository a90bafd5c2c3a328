/*
 * SignalR client for tickets with four calls: save, filtered list, get by guid and status change.
 * Each call owns one TaskCompletionSource field and one push name set up in
 * InitializeConnectionAsync: OnSaveResponse, OnGetAllItems, OnGetItem and OnChangeStatusResponse.
 * A call stores a fresh source in its field, invokes the server method, then waits for the push,
 * bounded by GetOutTime() and the token. The two save-type calls return only the server's
 * exceptions, while the two read calls return the pushed value with Result true when it is not
 * null.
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
using PacketParser.BusinessLayer;
using PacketParser.Entities.Extentions;
using PacketParser.Filters;

namespace ClientHub
{
    public class TicketClientHub : RetriableHubConnection, ITicketSignalRClient
    {
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;
        /// <summary>
        /// Kept apart from _saveTask although both carry ReturnedSaveFuncInfo, because the server
        /// answers a status change under its own push name.
        /// </summary>
        private TaskCompletionSource<ReturnedSaveFuncInfo> _changeStatusTask;
        private TaskCompletionSource<List<WebTicketReport>> _getAllTask;
        private TaskCompletionSource<WebTicket> _getTask;

        //Propertys
        public string ContextGuid { get; set; }

        /// <summary>
        /// Same label as TicketDetailClientHub and a different one from the other hubs in this
        /// folder; a new ServiceInfo is built on each read.
        /// </summary>
        public override ServiceInfo ServiceInformation => new ServiceInfo("تیکت");

        public TicketClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Must have run on Connection before any call, since the replies reach the calls only
        /// through these handlers.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Each handler completes only the source in its own field; ?. drops pushes with no
                // pending call, and TrySetResult drops repeats.
                Connection.On<ReturnedSaveFuncInfo>("OnSaveResponse", (e) =>
                {
                    try
                    {
                        _saveTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        WebErrorLog.Instance.StartLog(exception);
                    }
                });

                Connection.On<List<WebTicketReport>>("OnGetAllItems", (e) =>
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

                Connection.On<WebTicket>("OnGetItem", (e) =>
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

                // Same payload type as OnSaveResponse, so the push name alone decides which call's
                // wait is released.
                Connection.On<ReturnedSaveFuncInfo>("OnChangeStatusResponse", (e) =>
                {
                    try
                    {
                        _changeStatusTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        WebErrorLog.Instance.StartLog(exception);
                    }
                });
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }

            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebTicket item, CancellationToken token, string tranName = null)
        {
            // Runs inside ExecuteMethodAsync with ContextGuid, the method name, the token and the
            // optional tranName.
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                InvokeParameters = new List<object>
                {
                    item
                };

                _saveTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();

                // Cancelling the token cancels the source, ending the wait ahead of the timeout.
                token.Register(() => _saveTask.TrySetCanceled(token));

                await Connection.InvokeCoreAsync("SaveAsync", InvokeParameters.ToArray(), cancellationToken: token);

                // The save result arrives only through the OnSaveResponse push, so the invoke's
                // own completion carries no data.
                var result = await _saveTask.Task.WaitAsync<ReturnedSaveFuncInfo>(GetOutTime(), token);

                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

                // Only the exceptions are carried over from the server's reply; a null reply
                // returns the new object untouched.
                if (result != null)
                    res.AddException(result.Exceptions);

                return res;
            }, funcName: nameof(SaveAsync), token: token, tranName: tranName);

            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>> GetAllAsync(TicketFilter filter,
            CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                // The whole TicketFilter goes as one positional argument.
                InvokeParameters = new List<object>
                {
                    filter
                };

                _getAllTask = new TaskCompletionSource<List<WebTicketReport>>();

                token.Register(() => _getAllTask.TrySetCanceled(token));

                // The server method is GetAllByFilterAsync, but its reply arrives on
                // OnGetAllItems.
                await Connection.InvokeCoreAsync("GetAllByFilterAsync", InvokeParameters.ToArray(), cancellationToken: token);

                var result = await _getAllTask.Task.WaitAsync<List<WebTicketReport>>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<List<WebTicketReport>> res = new ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>();

                // A non-null list, even an empty one, sets Result to true.
                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetAllAsync), token: token, tranName: tranName);

            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebTicket>> GetAsync(Guid guid, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                InvokeParameters = new List<object>
                {
                    guid
                };

                // Fresh source per call, completed by the OnGetItem push and cancelled with the
                // token.
                _getTask = new TaskCompletionSource<WebTicket>();

                token.Register(() => _getTask.TrySetCanceled(token));

                await Connection.InvokeCoreAsync("GetAsync", InvokeParameters.ToArray(), cancellationToken: token);

                var result = await _getTask.Task.WaitAsync<WebTicket>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<WebTicket> res = new ReturnedSaveFuncInfoWithValue<WebTicket>();

                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetAsync), token: token, tranName: tranName);

            return res;
        }

        public async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(Guid guid, short statusId, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                // guid then statusId, in the order the server's ChangeStatusAsync takes them by
                // position.
                InvokeParameters = new List<object>
                {
                    guid,
                    statusId
                };

                _changeStatusTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();

                token.Register(() => _changeStatusTask.TrySetCanceled(token));

                await Connection.InvokeCoreAsync("ChangeStatusAsync", InvokeParameters.ToArray(), cancellationToken: token);

                // Waits for OnChangeStatusResponse, not OnSaveResponse.
                var result = await _changeStatusTask.Task.WaitAsync<ReturnedSaveFuncInfo>(GetOutTime(), token);

                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

                // As in SaveAsync, only exceptions are copied from the reply.
                if (result != null)
                    res.AddException(result.Exceptions);

                return res;
            }, funcName: nameof(ChangeStatusAsync), token: token, tranName: tranName);

            return res;
        }
    }
}
