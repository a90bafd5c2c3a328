/*
 * SignalR client for desc records with two GetAllAsync overloads, one filtered only by status and
 * one also by DescSection. Each overload has its own server method, its own push name and its own
 * TaskCompletionSource field, so the two replies never complete each other's wait. A call stores a
 * fresh source in its field, invokes the server, then waits up to GetOutTime() for the handler
 * registered in InitializeConnectionAsync to complete it. A non-null reply becomes the Value, with
 * Result set to true.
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
    public class DescClientHub : RetriableHubConnection, IDescSignalRClient
    {
        private TaskCompletionSource<List<WebDesc>> _getAllTask;
        /// <summary>
        /// Separate from _getAllTask because the sectioned reply comes under its own push name,
        /// OnGetAllWithSectionItems.
        /// </summary>
        private TaskCompletionSource<List<WebDesc>> _getAllWithSectionTask;

        //Propertys
        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public DescClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Registered once per connection; ?. ignores pushes with no pending call, and
                // TrySetResult ignores pushes after the first.
                Connection.On<List<WebDesc>>("OnGetAllItems", (e) =>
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

                Connection.On<List<WebDesc>>("OnGetAllWithSectionItems", (e) =>
                {
                    try
                    {
                        _getAllWithSectionTask?.TrySetResult(e);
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

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebDesc>>> GetAllAsync(bool? status, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                InvokeParameters = new List<object>
                {
                    status
                };

                _getAllTask = new TaskCompletionSource<List<WebDesc>>();

                // Cancelling the token cancels the source, so the wait does not sit out the
                // timeout.
                token.Register(() => _getAllTask.TrySetCanceled(token));

                await Connection.InvokeCoreAsync("GetAllAsync", InvokeParameters.ToArray(), cancellationToken: token);

                var result = await _getAllTask.Task.WaitAsync<List<WebDesc>>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<List<WebDesc>> res = new ReturnedSaveFuncInfoWithValue<List<WebDesc>>();

                // If the push carries null, Result is not set and the caller gets no Value.
                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetAllAsync), token: token, tranName: tranName);

            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebDesc>>> GetAllAsync(DescSection section,
            bool? status, CancellationToken token, string tranName = null)
        {
            // The call is logged under GetAllAsync, the same name as the other overload, because
            // nameof yields the shared method name.
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                // section goes first and status second, in the order the server's
                // GetAllWithSectionAsync receives them by position.
                InvokeParameters = new List<object>
                {
                    section,
                    status
                };

                _getAllWithSectionTask = new TaskCompletionSource<List<WebDesc>>();

                token.Register(() => _getAllWithSectionTask.TrySetCanceled(token));

                // Invokes GetAllWithSectionAsync, not GetAllAsync, so the reply arrives on
                // OnGetAllWithSectionItems.
                await Connection.InvokeCoreAsync("GetAllWithSectionAsync", InvokeParameters.ToArray(), cancellationToken: token);

                var result = await _getAllWithSectionTask.Task.WaitAsync<List<WebDesc>>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<List<WebDesc>> res = new ReturnedSaveFuncInfoWithValue<List<WebDesc>>();

                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetAllAsync), tranName: tranName);

            return res;
        }
    }
}
