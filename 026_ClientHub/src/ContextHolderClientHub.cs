/*
 * SignalR client for transaction control (begin, commit, rollback and an existence check)
 * identified by a transaction name. It follows the same request/reply pattern as the other hub
 * clients: semaphore, a fresh TaskCompletionSource per call, a hub send, then a race between the
 * server callback registered in InitializeConnectionAsync and a 10-second delay. Unlike
 * CallingLogDetailClientHub, the semaphore wait takes no token and there is no
 * CheckConnectionAsync call. Each method instead looks at Connection.State directly, and on
 * Disconnected it stops the connection and returns a fixed error message. The semaphore is
 * released whenever it was taken, even after disposal.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace ClientHub
{
    public partial class ContextHolderClientHub : RetriableHubConnection, IContextHolderSignalRClient
    {
        /// <summary>
        /// One pending-reply slot per operation, replaced by each call and completed by the
        /// matching handler registered below.
        /// </summary>
        private TaskCompletionSource<ReturnedSaveFuncInfo> _rollBackTask;
        private TaskCompletionSource<ReturnedSaveFuncInfo> _beginTask;
        private TaskCompletionSource<ReturnedSaveFuncInfo> _commitTask;
        private TaskCompletionSource<bool> _existTask;

        public string ContextGuid { get; set; }


        public ContextHolderClientHub(string contextGuid,
                                      string endPointUrl,
                                      ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {

                // The handler completes the current rollback source, if any. A repeated or late
                // reply to an already completed source is ignored by TrySetResult.
                Connection.On("OnRollBackTransaction", (ReturnedSaveFuncInfo e) =>
                {
                    try
                    {
                        _rollBackTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                Connection.On("OnBeginTransaction", (ReturnedSaveFuncInfo e) =>
                {
                    try
                    {
                        _beginTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                Connection.On("OnCommitTransaction", (ReturnedSaveFuncInfo e) =>
                {
                    try
                    {
                        _commitTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                // The existence reply is a plain bool rather than a ReturnedSaveFuncInfo, so
                // ExistsAsync wraps it in a result object itself.
                Connection.On("OnExistTransaction", (bool e) =>
                {
                    try
                    {
                        _existTask?.TrySetResult(e);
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

        public async Task<ReturnedSaveFuncInfo> RollBackTransactionAsync(EnCacheConfig config, string tranName, bool disposeContext)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool semaphoreHasBeenTaken = false;
            try
            {
                // No token is passed here, so a caller waits as long as the semaphore is held
                // elsewhere.
                await _connectionSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                // Only the Disconnected state is caught here. Connecting or Reconnecting fall
                // through to SendAsync, which throws when the connection is not active, and the
                // catch turns that into an error result.
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    // The connection is stopped before returning the error message, and no message
                    // is sent.
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                // The source is set before the send so that a quick reply cannot land on the
                // previous call's completed source.
                _rollBackTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();

                // config, tranName and disposeContext are passed to the hub as the three arguments
                // of RollBackTransaction.
                await Connection.SendAsync("RollBackTransaction", config, tranName, disposeContext);

                var delayTask = Task.Delay(10000);

                var completeTask = await Task.WhenAny(delayTask, _rollBackTask.Task);

                // Ten seconds without a reply gives the cancellation error, not a connection
                // error.
                if (completeTask == delayTask)
                    return ret.AddErrorTokenIsCancelled();

                // The server's result object is returned directly, so ret is used only on error
                // paths.
                return await _rollBackTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Released whenever taken, with no disposal check, which differs from the
                // calling-log client.
                if (semaphoreHasBeenTaken)
                {
                    _connectionSemaphore.Release();
                }
            }

            return ret;
        }

        /// <summary>
        /// timeout is forwarded to the hub's BeginTransaction. The local wait here is still a fixed
        /// 10 seconds whatever timeout holds.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> BeginTransactionAsync(EnCacheConfig config, string tranName, int timeout)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                _beginTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                // Order matters: the slot must be replaced before this send.
                await Connection.SendAsync("BeginTransaction", config, tranName, timeout);

                var delayTask = Task.Delay(10000);

                var completeTask = await Task.WhenAny(delayTask, _beginTask.Task);

                if (completeTask == delayTask)
                    return ret.AddErrorTokenIsCancelled();

                // On success the begin result comes straight from the server.
                return await _beginTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    _connectionSemaphore.Release();
                }
            }


            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> CommitTransactionAsync(EnCacheConfig config, string tranName, bool disposedContext)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                _commitTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                // disposedContext is forwarded as the third hub argument, in the same position as
                // disposeContext in the rollback call.
                await Connection.SendAsync("CommitTransaction", config, tranName, disposedContext);

                var delayTask = Task.Delay(10000);

                var completeTask = await Task.WhenAny(delayTask, _commitTask.Task);

                if (completeTask == delayTask)
                    return ret.AddErrorTokenIsCancelled();

                // As with the other operations, a reply after the 10-second window completes a
                // source nobody awaits.
                return await _commitTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    _connectionSemaphore.Release();
                }
            }


            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<bool>> ExistsAsync(EnCacheConfig config, string tranName)
        {
            bool semaphoreHasBeenTaken = false;
            ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                await _connectionSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                _existTask = new TaskCompletionSource<bool>();
                // Only tranName is sent to ExistsTransaction.
                await Connection.SendAsync("ExistsTransaction", tranName);

                var delayTask = Task.Delay(10000);

                var completeTask = await Task.WhenAny(delayTask, _existTask.Task);

                // On timeout ret.value is never assigned, so callers must check the error before
                // reading it.
                if (completeTask == delayTask)
                    return ret.AddErrorTokenIsCancelled();

                // The bool from the OnExistTransaction callback becomes the value of the result.
                ret.value = await _existTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The semaphore is released on every exit path once taken, including the early
                // Disconnected return.
                if (semaphoreHasBeenTaken)
                {
                    _connectionSemaphore.Release();
                }
            }
            return ret;

        }

    }
}
