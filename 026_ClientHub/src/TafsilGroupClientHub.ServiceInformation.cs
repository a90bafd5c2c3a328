/*
 * SignalR client for tafsil groups, offering a list call filtered by status and a single-item call
 * by guid. InitializeConnectionAsync binds OnGetAllItems to _getAllTask and OnGetAsync to
 * _getTask. Each public method puts a fresh TaskCompletionSource in its field, invokes the server
 * method and waits for that push up to GetOutTime() or until the token is cancelled. Both run
 * inside ExecuteMethodAsync with ContextGuid, and a non-null reply is returned as Value with
 * Result true.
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
    public class TafsilGroupClientHub : RetriableHubConnection, ITafsilGroupSignalRClient
    {
        /// <summary>
        /// Two slots because the list and the single item come back under different push names.
        /// </summary>
        private TaskCompletionSource<List<WebTafsilGroup>> _getAllTask;
        private TaskCompletionSource<WebTafsilGroup> _getTask;

        //Propertys
        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public TafsilGroupClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // ?. ignores a push with no pending call, TrySetResult ignores a push after the
                // first, and errors in the handler are logged rather than thrown.
                Connection.On<List<WebTafsilGroup>>("OnGetAllItems", (e) =>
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

                // The single-item reply is named OnGetAsync here, while the item pushes in the
                // other hubs here are named OnGetItem.
                Connection.On<WebTafsilGroup>("OnGetAsync", (e) =>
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
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }

            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTafsilGroup>>> GetAllAsync(bool? status, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                // status may be null and is sent as is, as the only positional argument.
                InvokeParameters = new List<object>
                {
                    status
                };

                _getAllTask = new TaskCompletionSource<List<WebTafsilGroup>>();

                // Ties cancellation to the source so the wait ends as soon as the token fires.
                token.Register(() => _getAllTask.TrySetCanceled(token));

                await Connection.InvokeCoreAsync("GetAllAsync", InvokeParameters.ToArray(), cancellationToken: token);

                var result = await _getAllTask.Task.WaitAsync<List<WebTafsilGroup>>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<List<WebTafsilGroup>> res = new ReturnedSaveFuncInfoWithValue<List<WebTafsilGroup>>();

                // An empty list is still non-null, so it yields Result true.
                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetAllAsync), token: token, tranName: tranName);

            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebTafsilGroup>> GetAsync(Guid guid, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                InvokeParameters = new List<object>
                {
                    guid
                };

                _getTask = new TaskCompletionSource<WebTafsilGroup>();

                token.Register(() => _getTask.TrySetCanceled(token));

                await Connection.InvokeCoreAsync("GetAsync", InvokeParameters.ToArray(), cancellationToken: token);

                // Completes when OnGetAsync pushes the group; a null push gives a result without a
                // Value.
                var result = await _getTask.Task.WaitAsync<WebTafsilGroup>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<WebTafsilGroup> res = new ReturnedSaveFuncInfoWithValue<WebTafsilGroup>();

                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetAsync), token: token, tranName: tranName);

            return res;
        }
    }
}
