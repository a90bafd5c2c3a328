/*
 * Fetches ticket targets over SignalR by sending a request and waiting for the server to push the
 * answer back. InitializeConnectionAsync registers the "OnGetAllItems" handler, which completes
 * the pending `_getTask`. GetAllAsync creates that task before each request, so the handler has to
 * be registered before any reply arrives. GetAllAsync holds `_connectionSemaphore` for the whole
 * exchange, so only one request is in flight at a time.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace ClientHub
{
    public class TicketTargetClientHub : RetriableHubConnection, ITicketTargetSignalRClient
    {
        /// <summary>
        /// Pending reply for the current GetAllAsync call; each call replaces it.
        /// </summary>
        private TaskCompletionSource<List<WebTicketTarget>> _getTask;

        public string ContextGuid { get; set; }

        public TicketTargetClientHub(string contextGuid, string endPointUrl, ILogger logger)
            : base(endPointUrl, logger)
        {
            this.ContextGuid = contextGuid;

        }
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<List<WebTicketTarget>>("OnGetAllItems", e =>
                {
                    try
                    {
                        // TrySetResult ignores duplicate replies, and the null check drops replies
                        // that arrive before any request.
                        _getTask?.TrySetResult(e);

                    }
                    catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
                });
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }

            return Task.CompletedTask;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketTarget>>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebTicketTarget>>();
            // Lets the finally block release only a semaphore that was actually taken, since
            // WaitAsync throws if the token is cancelled.
            bool semaphoreHasBeenTaken = false;

            try
            {


                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (this.IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // Created before SendAsync so that a fast reply finds it ready.
                _getTask = new TaskCompletionSource<List<WebTicketTarget>>();

                await Connection.SendAsync("GetAllAsync", status, token, tranName);


                // Waits 10 seconds and reports a timeout as a cancelled error. The token is not
                // passed here, so cancelling does not end this wait early.
                var delayTask = Task.Delay(10000);

                if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();

                res.value = await _getTask.Task;

            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            finally
            {
                // Skips the release once the hub is disposed.
                if (semaphoreHasBeenTaken && !IsDisposed)
                    _connectionSemaphore.Release();
            }

            return res;
        }

    }
}
