/*
 * Fetches a single reception report over a SignalR hub connection. GetReportAsync holds the shared
 * _connectionSemaphore, checks the connection, replaces _getTask and sends the guid. It then waits
 * up to 10 seconds for the OnGetResponseAsync handler to complete that source. Timeouts,
 * cancellation and exceptions come back as errors in the returned result.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.Reception;
using PacketParser.Entities;
using Serilog;

namespace ClientHub.AccountingHubs.Reception
{
    public class ReceptionClientHub : RetriableHubConnection, IReceptionSignalRClient
    {
        /// <inheritdoc />
        public ReceptionClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            this.ContextGuid = contextGuid;
        }

        public string ContextGuid { get; set; }


        /// <inheritdoc />
        public override Task InitializeConnectionAsync()
        {
            try
            {
                this.Connection.On<WebReceptionReport>("OnGetResponseAsync", e =>
                {
                    try
                    {
                        // Completes the pending source from GetReportAsync; the null check covers
                        // a reply before any request, and TrySetResult ignores a second reply for
                        // an already completed source.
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
                Log.Error(exception, "");
            }

            return Task.CompletedTask;
        }


        private TaskCompletionSource<WebReceptionReport> _getTask;


        public async Task<ReturnedSaveFuncInfoWithValue<WebReceptionReport>> GetReportAsync(Guid guid, System.Threading.CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebReceptionReport>();
            // Set only after WaitAsync succeeds, so the finally block never releases a permit this
            // call did not take.
            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (this.IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await this.CheckConnectionAsync());
                if (res.HasError)
                    return res;


                // Created before sending, so the reply cannot reach a previous, already finished
                // source.
                _getTask = new TaskCompletionSource<WebReceptionReport>();


                await this.Connection.SendAsync("GetReportAsync", guid, token, tranName);

                var delayTask = Task.Delay(10000);
                var result1 = await Task.WhenAny(delayTask, _getTask.Task);
                // If the 10000 ms delay finishes first, the same cancelled error as a cancelled
                // token is returned, and a reply arriving later completes _getTask with no reader.
                if (result1 == delayTask)
                    return res.AddErrorTokenIsCancelled();

                res.value = await _getTask.Task;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // The exception is logged and stored in res instead of propagating.
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (semaphoreHasBeenTaken && !IsDisposed)
                    _connectionSemaphore.Release();
            }

            return res;
        }
    }
}
