/*
 * Fetches status-report rows over a SignalR hub connection, filtered by an optional document type
 * and status. InitializeConnectionAsync points OnGetAllItems replies at _getTask. GetAllAsync
 * takes the shared connection semaphore and rejects a disposed hub, a cancelled token or a failed
 * connection check. It then sends the request and waits up to 10 seconds for the reply, reporting
 * every failure inside the returned result.
 */
using PacketParser.Connection.LowLevel;
using PacketParser.BusinessLayer;
using Serilog;
using System.Threading.Tasks;
using System;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Entities;
using System.Collections.Generic;

namespace ClientHub
{
    public class SanadStatusReportClientHub : RetriableHubConnection, ISanadStatusReportSignalRClient
    {
        public string ContextGuid { get; set; }

        /// <summary>
        /// Pending reply, replaced before each send; the handler completes whichever source is
        /// current when the reply arrives.
        /// </summary>
        TaskCompletionSource<List<WebSanadStatusReport>> _getTask;

        public SanadStatusReportClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }



        public override Task InitializeConnectionAsync()
        {
            try
            {

                Connection.On<List<WebSanadStatusReport>>("OnGetAllItems", (e) =>
                {
                    try
                    {
                        // TrySetResult makes a duplicate reply a no-op instead of an exception.
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });

            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// A null asType or status is forwarded to the hub as null.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebSanadStatusReport>>> GetAllAsync(Document? asType, bool? status, System.Threading.CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebSanadStatusReport>>();
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                // Checked after the semaphore wait, since the hub may have been disposed or the
                // token cancelled while this call was queued.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!");
                }

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                {
                    return res;
                }

                _getTask = new TaskCompletionSource<List<WebSanadStatusReport>>();

                // The arguments are sent in the order asType, status, token, tranName.
                await Connection.SendAsync("GetAllAsync", asType, status, token, tranName);

                Task delayTask = Task.Delay(10000);




                // On a timeout the cancelled error is returned, and the unfinished source stays
                // until the next call replaces it.
                if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!");
                }

                res.value = await _getTask.Task;

            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
                res.AddReturnedValue((exception));
            }
            finally
            {
                // Released only when acquired and the hub is not disposed.
                if (semaphoreHasBeenTaken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }

            return res;
        }
    }
}
