/*
 * Loads WebMoeinTafsilGroupRelation lists through a SignalR hub connection. GetAllAsync sends
 * "GetAllAsync" with two optional GUIDs and waits on _getAllTask. The "OnGetAllAsync" handler that
 * InitializeConnectionAsync registers completes _getAllTask with the list the server pushes back.
 * The base class's _connectionSemaphore is held across the send and the wait, so only one
 * GetAllAsync per connection is pending, and a timeout or exception is returned inside the result
 * rather than thrown.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.MoeinTafsilGroupRelations;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ClientHub.AccountingHubs.MoeinTafsilGroupRelations
{
    public class MoeinTafsilGroupRelationsClientHub : RetriableHubConnection, IMoeinTafsilGroupRelationsSignalRClient
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Completion source for the pending list. It is replaced on every GetAllAsync and
        /// completed by the hub callback.
        /// </summary>
        private TaskCompletionSource<List<WebMoeinTafsilGroupRelation>> _getAllTask;
        public MoeinTafsilGroupRelationsClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger )
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<List<WebMoeinTafsilGroupRelation>>("OnGetAllAsync", e =>
                {
                    try
                    {
                        // The null check ignores replies before the first request. TrySetResult
                        // ignores a reply for a source that is already completed.
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// moeinGuid and tafsilLevelGuid are forwarded as they are, null included. No local
        /// filtering is done.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebMoeinTafsilGroupRelation>>> GetAllAsync(Guid? moeinGuid, Guid? tafsilLevelGuid,
            CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebMoeinTafsilGroupRelation>>();
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token).ConfigureAwait(false);
                // Marks the slot as taken, so finally does not release it when WaitAsync was
                // cancelled.
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await CheckConnectionAsync().ConfigureAwait(false));
                if (res.HasError)
                    return res;

                _getAllTask = new TaskCompletionSource<List<WebMoeinTafsilGroupRelation>>();
                await Connection.SendAsync("GetAllAsync", moeinGuid, tafsilLevelGuid, token, tranName);
                var delayTask = Task.Delay(10 * 1000);
                // If 10 seconds (10 * 1000 ms) pass before the callback, the call returns the
                // cancelled-token error, and a later reply only completes the abandoned source.
                if (await Task.WhenAny(delayTask, _getAllTask.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();
                res.value = await _getAllTask.Task;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                // The release is skipped after disposal, and a call that never acquired the slot
                // never releases it.
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;
        }
    }
}
