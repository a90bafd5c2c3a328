/*
 * Turns a SignalR round trip into an awaited call that returns a result object. Each request
 * method creates a TaskCompletionSource, sends a hub message, then waits up to ten seconds for the
 * matching "On..." callback. The handlers registered in InitializeConnectionAsync complete that
 * source when the callback arrives; without them, every call ends in the timeout branch. Both
 * requests wait on _connectionSemaphore and run the base connection check before sending.
 * Failures, timeouts and cancellation come back inside the result rather than as exceptions.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Moein;
using PacketParser.Entities;
using Serilog;

namespace ClientHub.AccountingHubs.Moein
{
    public class MoeinClientHub : RetriableHubConnection, IMoeinSignalRClient
    {
        /// <summary>
        /// Pending reply for GetAsync. Each call replaces it with a fresh source, so a reply that
        /// arrives after a timeout completes whichever source the field holds at that moment.
        /// </summary>
        private TaskCompletionSource<WebMoein> _getTask;
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;
        public string ContextGuid { get; set; }

        public MoeinClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<WebMoein>("OnGetAsync", (e) =>
                {
                    try
                    {
                        // TrySetResult ignores a reply for a source that is already complete
                        // instead of throwing. The ?. skips replies that arrive before any request
                        // has created a source.
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
                Connection.On<ReturnedSaveFuncInfo>("OnSaveAsync", (e) =>
                {
                    try
                    {
                        _saveTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebMoein>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebMoein>();
            // Set only after WaitAsync returns. If the wait throws on cancellation, the finally
            // block then doesn't release a slot this call never took.
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;

                // Checked after the wait, because the hub may have been disposed or the token
                // cancelled while this call was queued. In that case nothing is sent.
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                // Copies the connection check's outcome into res; if it has an error, the request
                // is never sent.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                _getTask = new TaskCompletionSource<WebMoein>();
                await Connection.SendAsync("GetAsync", guid, token, tranName);
                // Races the reply against a 10000 ms delay. If no OnGetAsync arrives in time, the
                // call returns the same cancelled error as a cancelled token, and _getTask stays
                // incomplete.
                var waitTask = Task.Delay(10000);
                if (await Task.WhenAny(new[] { waitTask, _getTask.Task }) == waitTask)
                    return res.AddErrorTokenIsCancelled();
                res.value = await _getTask.Task;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // A cancelled wait, a failed connection check or a failed send ends up here. The
                // exception is recorded in res and returned, not rethrown.
                res.AddReturnedValue(e);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebMoein moein, bool updateAccount, short tryCount, CancellationToken token,
            string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;

                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                _saveTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                await Connection.SendAsync("SaveAsync", moein, updateAccount, tryCount, token, tranName);
                var waitTask = Task.Delay(10000);
                if (await Task.WhenAny(new[] { waitTask, _saveTask.Task }) == waitTask)
                    return res.AddErrorTokenIsCancelled();
                // The server's own ReturnedSaveFuncInfo replaces res, so the reply alone decides
                // whether the save reports an error.
                res = await _saveTask.Task;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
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
