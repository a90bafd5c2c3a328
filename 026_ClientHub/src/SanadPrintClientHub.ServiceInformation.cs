/*
 * SignalR client that fetches one print record for a given guid and Document type. GetAsync
 * serializes its calls with _getLock, publishes a fresh TaskCompletionSource in _getTask, invokes
 * the server's GetAsync and waits for the OnGetItem push, which InitializeConnectionAsync routes
 * into whatever source _getTask holds. The field is cleared after each call, so a push that comes
 * after the wait has ended finds no source.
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
    public class SanadPrintClientHub : RetriableHubConnection, ISanadPrintSignalRClient
    {
        private TaskCompletionSource<WebSanadPrint> _getTask;
        /// <summary>
        /// Count of one, so at most one GetAsync call at a time holds _getTask.
        /// </summary>
        private readonly SemaphoreSlim _getLock = new SemaphoreSlim(1, 1);

        //Propertys
        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public SanadPrintClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<WebSanadPrint>("OnGetItem", (e) =>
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

        public async Task<ReturnedSaveFuncInfoWithValue<WebSanadPrint>> GetAsync(Guid asGuid, Document asType, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                InvokeParameters = new List<object>
                {
                    asGuid,
                    asType
                };

                // Calls are taken one at a time, each with a fresh source, so overlapping calls
                // do not share a slot.
                await _getLock.WaitAsync(token);
                // Declared outside the try so the value set inside it is still readable after the
                // finally block.
                WebSanadPrint result;
                try
                {
                    var getTask = new TaskCompletionSource<WebSanadPrint>();
                    _getTask = getTask;

                    // Captures the local, not the field, so cancelling this token cancels only
                    // this call's source.
                    token.Register(() => getTask.TrySetCanceled(token));

                    await Connection.InvokeCoreAsync("GetAsync", InvokeParameters.ToArray(), token);

                    result = await getTask.Task.WaitAsync<WebSanadPrint>(GetOutTime(), token);
                }
                finally
                {
                    // Runs on success, timeout, cancellation or a failed invoke alike; the field
                    // is cleared first so a late push is dropped, then the lock passes to the next
                    // caller.
                    _getTask = null;
                    _getLock.Release();
                }

                ReturnedSaveFuncInfoWithValue<WebSanadPrint> res = new ReturnedSaveFuncInfoWithValue<WebSanadPrint>();

                // A null reply leaves Value empty and Result not set.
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
