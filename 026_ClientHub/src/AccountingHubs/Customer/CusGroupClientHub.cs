/*
 * Requests customer groups from a SignalR hub and turns the server's callback reply into a method
 * result. Each request method takes the shared connection semaphore and checks the connection. It
 * then installs a fresh TaskCompletionSource, sends the hub call, and waits up to ten seconds for
 * the matching handler registered in InitializeConnectionAsync to complete that source. Exceptions
 * are logged and recorded in the returned result instead of reaching the caller.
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
    public class CusGroupClientHub : RetriableHubConnection, ICustomerGroupSignalRClient
    {
        /// <summary>
        /// Pending reply for the current GetAllAsync call, replaced on every call and completed by
        /// the OnGetAllAsync handler. While it is null, a reply is dropped by the null-conditional
        /// call.
        /// </summary>
        private TaskCompletionSource<System.Collections.Generic.List<WebCusGroup>>? _getAllTask = null;
        /// <summary>
        /// Same role for GetAsync and the OnGetAsync handler.
        /// </summary>
        private TaskCompletionSource<WebCusGroup>? _getTask = null;

        public string ContextGuid { get; set; }

        public CusGroupClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Registers the reply handlers; until it has run, server replies never reach the
        /// completion sources. The work is synchronous, so it returns an already completed task.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<System.Collections.Generic.List<WebCusGroup>>("OnGetAllAsync", (e) =>
                {
                    try
                    {
                        // TrySetResult ignores a reply for a source that is already completed
                        // instead of throwing.
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                    return;
                });

                Connection.On<WebCusGroup>("OnGetAsync", (e) =>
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

        public async Task<ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<WebCusGroup>>> GetAllAsync(CancellationToken token, string? tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<WebCusGroup>>();
            bool semaphorHasBeenToken = false;
            try
            {
                // If the token is cancelled while waiting, this throws before the flag below is
                // set, so the finally block does not release a slot never taken.
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                // Checked again because disposal or cancellation may have happened while waiting
                // for the semaphore.
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken), nameof(GetAllAsync));

                // Merges the connection check into res; if it reports an error, the call ends
                // before anything is sent.
                res.AddReturnedValue(await CheckConnectionAsync(), ReturnedState.Seccessd, nameof(GetAllAsync));
                if (res.HasError) return res;

                // Created before SendAsync so a reply arriving right after the send has a source
                // to complete.
                _getAllTask = new TaskCompletionSource<System.Collections.Generic.List<WebCusGroup>>();

                await Connection.SendAsync("GetAllAsync", token, tranName);

                // The 10000 ms delay is independent of token; when it finishes first, the result
                // carries the same cancellation error used above rather than a separate timeout
                // error.
                Task timeout = Task.Delay(10000);

                if (await Task.WhenAny(timeout, _getAllTask.Task) == timeout)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken), nameof(GetAllAsync));

                res.value = await _getAllTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is recorded in res, so callers get a result holding the error
                // rather than an exception.
                res.AddReturnedValue(ex, "", nameof(GetAllAsync));
            }
            finally
            {
                // Releases only a slot this call actually took, and not once the connection is
                // disposed.
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;
        }

        /// <summary>
        /// Same sequence as GetAllAsync for a single group: the guid is the first hub argument, and
        /// the reply comes through OnGetAsync and _getTask.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebCusGroup>> GetAsync(Guid guid, CancellationToken token, string? tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCusGroup>();
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken), nameof(GetAsync));

                res.AddReturnedValue(await CheckConnectionAsync(), ReturnedState.Seccessd, nameof(GetAsync));
                if (res.HasError) return res;

                _getTask = new TaskCompletionSource<WebCusGroup>();

                await Connection.SendAsync("GetAsync", guid, token, tranName);

                Task timeout = Task.Delay(10000);

                if (await Task.WhenAny(timeout, _getTask.Task) == timeout)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken), nameof(GetAsync));

                res.value = await _getTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "", nameof(GetAsync));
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
