/*
 * Fetches WebCheckedSave lists from a SignalR hub by pairing an outgoing "GetAllAsync" call with
 * the server's later "OnGetAllItems" push. InitializeConnectionAsync registers a handler that
 * completes whatever _getAllTask is current. GetAllAsync takes the base _connectionSemaphore,
 * creates a fresh _getAllTask, sends the request and races the reply against a ten-second delay.
 * Failures come back inside the returned result object instead of being thrown.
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
    public class CheckedSaveClientHub: RetriableHubConnection, ICheckedSaveSignalRClient
    {
        #region Constructor
        public string ContextGuid { get; set; }

        public CheckedSaveClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion
        
        #region TempResult
        /// <summary>
        /// Pending reply for the current GetAllAsync call, replaced on each request. It is null
        /// until the first request, so the handler's ?. drops pushes that arrive before then.
        /// </summary>
        private TaskCompletionSource<List<WebCheckedSave>> _getAllTask;
        
        #endregion

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<List<WebCheckedSave>>("OnGetAllItems", (e) =>
                {
                    try
                    {
                        _getAllTask?.TrySetResult(e);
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

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebCheckedSave>>> GetAllAsync(checkedTablReportType reportType
        ,Guid hesabGuid, bool? status, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebCheckedSave>>();
            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                // Only the Disconnected state is rejected here, and StopAsync is awaited before
                // the error is returned; other states go on to send.
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();

                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                _getAllTask = new TaskCompletionSource<List<WebCheckedSave>>();
                await Connection.SendAsync("GetAllAsync", reportType,hesabGuid,status, token,tranName);
                // 10 * 1000 ms is ten seconds. The token plays no part in this wait, and a timeout
                // returns the same cancelled-token error.
                var delayTask = Task.Delay(10 * 1000);
                var winner = await Task.WhenAny(delayTask, _getAllTask.Task);
                if (winner == delayTask)
                {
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
                ret.AddReturnedValue(e);
            }
            finally
            {
                // The flag makes Release run only after WaitAsync has succeeded, so an exception
                // thrown before the lock is taken cannot release it.
                if (semaphoreHasBeenTaken)
                    _connectionSemaphore.Release();
            }

            return ret;

        }
    }
}
