/*
 * Requests the list of ticket targets from a SignalR hub, optionally filtered by status, and hands
 * the reply back as a return value. InitializeConnectionAsync registers the OnGetAllItems handler,
 * which completes _getTask. GetAllAsync replaces _getTask, sends the hub call and waits up to ten
 * seconds for that handler, holding the inherited _connectionSemaphore the whole time.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub
{
    public class TicketTargetClientHub : RetriableHubConnection, ITicketTargetSignalRClient
    {
        /// <summary>
        /// Despite its name, this field is completed by the OnGetAllItems reply and carries the
        /// whole list.
        /// </summary>
        private TaskCompletionSource<List<WebTicketTarget>> _getTask;


        public string ContextGuid { get; set; }

        public TicketTargetClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Must run before GetAllAsync, or the reply has no handler and the call always times out.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {


                Connection.On<List<WebTicketTarget>>("OnGetAllItems", (e) =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }


        /// <summary>
        /// Returns the list in value, a cancellation error on disposal, cancellation or a
        /// ten-second timeout, or the connection check's errors. Exceptions are logged and merged
        /// into the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketTarget>>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebTicketTarget>>();
            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                {
                    return res;
                }

                _getTask = new TaskCompletionSource<List<WebTicketTarget>>();

                await Connection.SendAsync("GetAllAsync", status, token, tranName);
                var delayTask = Task.Delay(10000);

                // The timer is not tied to the token. A cancellation that happens after sending is
                // not seen until the reply or the timeout ends the wait.
                if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));
                }

                res.value = await _getTask.Task;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }


            return res;
        }



    }
}
