/*
 * Fetches customer titles from a SignalR hub, either all of them filtered by an optional status or
 * one by guid. InitializeConnectionAsync registers OnGetAllAsync and OnGetAsync handlers that
 * complete whichever TaskCompletionSource the pending request installed. Each request method holds
 * the shared connection semaphore while it checks the connection, sends the hub call and waits up
 * to ten seconds for that handler. Timeouts and failed connection checks come back inside the
 * result, but exceptions are logged and rethrown to the caller.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.Customer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs.Customer
{
    public class CusTitelClientHub : RetriableHubConnection, ICustomerTitelSignalRClient
    {
        /// <summary>
        /// Completed by the OnGetAllAsync handler; a fresh source is created per GetAllAsync call,
        /// and replies arriving while it is null are dropped.
        /// </summary>
        private TaskCompletionSource<System.Collections.Generic.List<WebCusTitle>>? _getAllTask = null;
        /// <summary>
        /// Counterpart for GetAsync, completed by OnGetAsync.
        /// </summary>
        private TaskCompletionSource<WebCusTitle>? _getTask = null;

        public string ContextGuid { get; set; }

        public CusTitelClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Handler registration only; the returned task is already complete, and replies reach the
        /// completion sources only after this has run.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<System.Collections.Generic.List<WebCusTitle>>("OnGetAllAsync", (e) =>
                {
                    try
                    {
                        // A duplicate reply for an already completed source is ignored by
                        // TrySetResult.
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                    return;
                });

                Connection.On<WebCusTitle>("OnGetAsync", (e) =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                    return;
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// status is sent as the first hub argument, with null passed through unchanged to the
        /// server.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<WebCusTitle>>> GetAllAsync(bool? status, CancellationToken token, string? tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<WebCusTitle>>();
            bool semaphorHasBeen = false;
            try
            {
                // If token is cancelled while queued, WaitAsync throws before the flag is set, so
                // the finally block skips the release.
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeen = true;
                // Re-checked after the possibly long wait for the semaphore.
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken), nameof(GetAllAsync));

                // A failed connection check leaves an error in res and returns before sending.
                res.AddReturnedValue(await CheckConnectionAsync(), ReturnedState.Seccessd, nameof(GetAllAsync));
                if (res.HasError) return res;

                // Installed before sending so the handler can complete it however quickly the
                // server replies.
                _getAllTask = new TaskCompletionSource<System.Collections.Generic.List<WebCusTitle>>();

                await Connection.SendAsync("GetAllAsync", status, token, tranName);

                // Ten-second wait that does not watch token; on expiry the caller receives the
                // cancellation error, not a separate timeout error.
                Task timeout = Task.Delay(10000);

                if (await Task.WhenAny(timeout, _getAllTask.Task) == timeout)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken), nameof(GetAllAsync));

                res.value = await _getAllTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrown after logging; the finally block still releases the semaphore before
                // the exception reaches the caller.
                throw;
            }
            finally
            {
                // Releases only when this call acquired the slot and the connection is not
                // disposed.
                if (semaphorHasBeen && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;
        }

        /// <summary>
        /// Single-title lookup following the GetAllAsync steps, with guid as the hub argument and
        /// _getTask as the reply slot.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebCusTitle>> GetAsync(Guid guid, CancellationToken token, string? tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCusTitle>();
            bool semaphorHasBeen = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeen = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken), nameof(GetAsync));

                res.AddReturnedValue(await CheckConnectionAsync(), ReturnedState.Seccessd, nameof(GetAsync));
                if (res.HasError) return res;

                _getTask = new TaskCompletionSource<WebCusTitle>();

                await Connection.SendAsync("GetAsync", guid, token, tranName);

                Task timeout = Task.Delay(10000);

                if (await Task.WhenAny(timeout, _getTask.Task) == timeout)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken), nameof(GetAsync));

                res.value = await _getTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (semaphorHasBeen && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;
        }
    }
}
