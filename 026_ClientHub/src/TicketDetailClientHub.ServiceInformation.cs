/*
 * SignalR client for ticket detail lines: save one line, list the lines of one master ticket, and
 * list ticket reports by a TicketDetFilter. InitializeConnectionAsync routes OnSaveResponse,
 * OnGetAllItems and OnGetAllByFilterResponseAsync into _saveTask, _getAllTask and _getAll. Each
 * call puts a fresh TaskCompletionSource in its field, invokes the server method and waits for the
 * matching push, bounded by GetOutTime() and the token, all inside ExecuteMethodAsync with
 * ContextGuid.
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
using PacketParser.Filters;

namespace ClientHub
{
    public class TicketDetailClientHub : RetriableHubConnection, ITicketDetailSignalRClient
    {
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;
        private TaskCompletionSource<List<WebTicketDet>> _getAllTask;
        /// <summary>
        /// Holds the filtered report reply, which comes as WebTicketReport rather than
        /// WebTicketDet, under its own push name.
        /// </summary>
        private TaskCompletionSource<List<WebTicketReport>> _getAll;

        //Propertys
        public string ContextGuid { get; set; }

        /// <summary>
        /// Same label as TicketClientHub; a new ServiceInfo is built on each read.
        /// </summary>
        public override ServiceInfo ServiceInformation => new ServiceInfo("تیکت");

        public TicketDetailClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Must run on Connection before any call; without these handlers the pushes have nowhere
        /// to go, and each wait ends only by timeout or cancellation.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // ?. drops a push with no pending call, and TrySetResult drops any push after the
                // first for the same source.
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

                Connection.On<List<WebTicketDet>>("OnGetAllItems", (e) =>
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

                // A separate push name from OnGetAllItems, so the master list and the filtered
                // report never complete each other's wait.
                Connection.On<List<WebTicketReport>>("OnGetAllByFilterResponseAsync", (e) =>
                {
                    try
                    {
                        _getAll?.TrySetResult(e);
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

        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebTicketDet item, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                InvokeParameters = new List<object>
                {
                    item
                };

                _saveTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();

                // The token cancels the source as well, ending the wait before the timeout.
                token.Register(() => _saveTask.TrySetCanceled(token));

                await Connection.InvokeCoreAsync("SaveAsync", InvokeParameters.ToArray(), cancellationToken: token);

                // Released by the OnSaveResponse push.
                var result = await _saveTask.Task.WaitAsync<ReturnedSaveFuncInfo>(GetOutTime(), token);

                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

                // Only the server's exceptions are copied; a null reply returns the new object as
                // constructed.
                if (result != null)
                    res.AddException(result.Exceptions);

                return res;
            }, funcName: nameof(SaveAsync), token: token, tranName: tranName);

            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketDet>>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                // masterGuid is the only positional argument of the server's GetAllAsync.
                InvokeParameters = new List<object>
                {
                    masterGuid
                };

                _getAllTask = new TaskCompletionSource<List<WebTicketDet>>();

                token.Register(() => _getAllTask.TrySetCanceled(token));

                await Connection.InvokeCoreAsync("GetAllAsync", InvokeParameters.ToArray(), cancellationToken: token);

                var result = await _getAllTask.Task.WaitAsync<List<WebTicketDet>>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<List<WebTicketDet>> res = new ReturnedSaveFuncInfoWithValue<List<WebTicketDet>>();

                // A non-null list, even an empty one, sets Result to true; null leaves Value
                // empty.
                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetAllAsync), token: token, tranName: tranName);

            return res;
        }

        /// <summary>
        /// Overloads GetAllAsync by parameter type; both overloads are logged under the name
        /// GetAllAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>> GetAllAsync(TicketDetFilter filter,
            CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                InvokeParameters = new List<object>
                {
                    filter
                };

                _getAll = new TaskCompletionSource<List<WebTicketReport>>();

                token.Register(() => _getAll.TrySetCanceled(token));

                // Invokes GetAllByFilterAsync; the reply comes on OnGetAllByFilterResponseAsync
                // into _getAll.
                await Connection.InvokeCoreAsync("GetAllByFilterAsync", InvokeParameters.ToArray(), cancellationToken: token);

                var result = await _getAll.Task.WaitAsync<List<WebTicketReport>>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<List<WebTicketReport>> res = new ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>();

                // Result is true only for a non-null reply list.
                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetAllAsync), token: token, tranName: tranName);

            return res;
        }
    }
}
