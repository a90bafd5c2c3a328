/*
 * Reads, removes and saves WebMetaData records through a SignalR hub connection, using three
 * request and reply pairs. Each public method sends a hub method and then waits up to 10 seconds
 * for the matching "On…" callback, which InitializeConnectionAsync registers and which completes
 * that method's own TaskCompletionSource field. Every call holds the base class's
 * _connectionSemaphore from the connection check until the reply arrives, so the three operations
 * never overlap on one connection. Every outcome, including timeouts and exceptions, comes back as
 * a ReturnedSaveFuncInfo value, not as a thrown exception.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.MetaData;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs.MetaData
{
    public class MetaDataClientHub : RetriableHubConnection, IMetaDataSignalRClient
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// One completion source per operation, so a reply from "OnGetAllAsync" can only complete a
        /// GetAllAsync wait and never a save or remove wait.
        /// </summary>
        private TaskCompletionSource<List<WebMetaData>> _getTask;
        private TaskCompletionSource<ReturnedSaveFuncInfo> _removeTask;
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;
        public MetaDataClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The callback names pair with the hub methods sent below: GetAllAsync with
                // OnGetAllAsync, RemoveRangeAsync with OnRemoveRangeAsync and SaveAsync with
                // OnSaveAsync.
                Connection.On<List<WebMetaData>>("OnGetAllAsync", e =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });
                Connection.On<ReturnedSaveFuncInfo>("OnRemoveRangeAsync", e =>
                {
                    try
                    {
                        // A null check covers a remove reply that arrives before any
                        // RemoveRangeAsync call. TrySetResult drops a repeated reply.
                        _removeTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });
                Connection.On<ReturnedSaveFuncInfo>("OnSaveAsync", e =>
                {
                    try
                    {
                        _saveTask?.TrySetResult(e);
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

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebMetaData>>> GetAllAsync(MetaDataFilter filter,CancellationToken token, string tranName )
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebMetaData>>();
            // Becomes true only after the semaphore is acquired. finally relies on it to avoid
            // releasing a slot this call never took.
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token).ConfigureAwait(false);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested) return res.AddErrorTokenIsCancelled();

                // The connection check result is merged into res, and an error stops the call
                // before anything is sent.
                res.AddReturnedValue(await CheckConnectionAsync().ConfigureAwait(false));
                if (res.HasError)
                    return res;
                // A new source is created before the send, so the reply to this request cannot
                // complete a source the server has already answered.
                _getTask = new TaskCompletionSource<List<WebMetaData>>();
                await Connection.SendAsync("GetAllAsync", filter, token, tranName);
                // The 10-second delay does not observe token. When it finishes first, the result
                // carries the cancelled-token error.
                var delayTask = Task.Delay(10 * 1000);
                if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();

                res.value = await _getTask.Task;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                // The semaphore is released only while the object is not disposed.
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid entityGuid, EntityPart part, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token).ConfigureAwait(false);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await CheckConnectionAsync().ConfigureAwait(false));
                if (res.HasError)
                    return res;
                _removeTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                await Connection.SendAsync("RemoveRangeAsync", entityGuid, part, token, tranName);
                var delayTask = Task.Delay(10*1000);
                if (await Task.WhenAny(delayTask,_removeTask.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();
                // The server's ReturnedSaveFuncInfo replaces res entirely instead of being merged,
                // so the caller sees exactly the outcome the server pushed.
                res = await _removeTask.Task;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;
        }
        /// <summary>
        /// tryCount is passed to the server unchanged, and the same single-request and 10-second
        /// rules as the other operations apply.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebMetaData item, short tryCount, CancellationToken token,string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token).ConfigureAwait(false);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;
                _saveTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                await Connection.SendAsync("SaveAsync", item, tryCount, token, tranName);
                var delayTask = Task.Delay(10 * 1000);
                if (await Task.WhenAny(delayTask, _saveTask.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();
                // As with remove, the reply object from "OnSaveAsync" becomes the whole result.
                res = await _saveTask.Task;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                // Exceptions from the send or the wait are logged and added to res, so SaveAsync
                // itself does not throw them.
                res.AddReturnedValue(e);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;
        }
    }
}
