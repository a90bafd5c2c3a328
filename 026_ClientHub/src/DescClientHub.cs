/*
 * Fetches WebDesc lists from a SignalR hub, either all items or those of one DescSection. Each
 * overload has its own TaskCompletionSource and its own server callback, so a section reply
 * completes only _getAllWithSectionTask and a plain reply completes only _getAllTask. Both
 * overloads take the base _connectionSemaphore. As a result, one request at a time is in flight
 * from this instance, and each field is replaced only while its request holds the lock. A reply
 * that misses the ten-second window yields an error result rather than an exception.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub
{
    public class DescClientHub : RetriableHubConnection, IDescSignalRClient
    {
        #region Constructor
        public string ContextGuid { get; set; }

        public DescClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region TempResult
        /// <summary>
        /// Completed by the "OnGetAllItems" push and recreated for each plain GetAllAsync call.
        /// </summary>
        private TaskCompletionSource<List<WebDesc>> _getAllTask;
        /// <summary>
        /// This is kept separate from _getAllTask so that "OnGetAllWithSectionItems" replies never
        /// complete a plain request.
        /// </summary>
        private TaskCompletionSource<List<WebDesc>> _getAllWithSectionTask;

        #endregion

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Without these registrations the pending tasks are never completed, and every
                // request ends at the ten-second timeout.
                Connection.On<List<WebDesc>>("OnGetAllItems", (e) =>
                {
                    try
                    {
                        // TrySetResult returns false instead of throwing when the task is already
                        // completed, so a repeated push is ignored.
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });

                Connection.On<List<WebDesc>>("OnGetAllWithSectionItems", (e) =>
                {
                    try
                    {
                        _getAllWithSectionTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebDesc>>> GetAllAsync(bool? status
            ,CancellationToken token,string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebDesc>>();
            var semaphoreHasBeenTaken = false;
            try
            {
                // No token is passed here, so a caller waits for the lock even after its token is
                // cancelled.
                await _connectionSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();

                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                _getAllTask = new TaskCompletionSource<List<WebDesc>>();
                // The token is sent as the second hub argument, between status and tranName.
                await Connection.SendAsync("GetAllAsync", status, token, tranName);
                var delayTask = Task.Delay(10 * 1000);
                var winner = await Task.WhenAny(delayTask, _getAllTask.Task);
                if (winner == delayTask)
                {
                    // Ten seconds without a reply produce the same cancelled-token error as a
                    // cancellation.
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }
                else
                {
                    ret.value = await _getAllTask.Task;
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                // Exceptions from sending or awaiting are stored in the result, so callers see an
                // error rather than a throw.
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionSemaphore.Release();
            }

            return ret;
        }

        /// <summary>
        /// Same flow as the plain overload, but it calls "GetAllWithSectionAsync" with the section
        /// first and waits on _getAllWithSectionTask.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebDesc>>> GetAllAsync(DescSection section
            , bool? status, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebDesc>>();
            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;

                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();

                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                _getAllWithSectionTask = new TaskCompletionSource<List<WebDesc>>();

                await Connection.SendAsync("GetAllWithSectionAsync", section, status, token, tranName);
                var delayTask = Task.Delay(10 * 1000);
                var winner = await Task.WhenAny(delayTask, _getAllWithSectionTask.Task);
                if (winner == delayTask)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }
                // This is reached only when the reply won the race, so the await yields the
                // already received list at once.
                ret.value = await _getAllWithSectionTask.Task;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionSemaphore.Release();
            }

            return ret;

        }

    }
}
