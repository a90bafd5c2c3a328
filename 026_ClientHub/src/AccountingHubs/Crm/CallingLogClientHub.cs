/*
 * Queries calling log records over SignalR: a filtered list of report rows, a single record by
 * string uuid and a single record by Guid. Each query has its own TaskCompletionSource field,
 * completed by the matching handler registered in InitializeConnectionAsync ("OnGetAllAsync",
 * "OnGetAsync", "OnGetByGuidAsync"), so replies to different kinds of query land in different
 * fields. Every query holds the base class's _connectionSemaphore from before the connection check
 * until the reply arrives or 10 seconds pass, then releases it in finally unless the hub has been
 * disposed. Errors and timeouts come back inside the result object rather than as exceptions.
 */
using ClientHub.AccountingHubs.CashoerLog;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Crm;
using PacketParser.Entities;
using PacketParser.Filters.Crm;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Connection.LowLevel;
using ILogger = Serilog.ILogger;

namespace ClientHub.AccountingHubs.Crm
{
    public class CallingLogClientHub : RetriableHubConnection, ICallingLogSignalRClient
    {
        /// <summary>
        /// Pending reply for GetAllAsync, completed by the OnGetAllAsync handler.
        /// </summary>
        private TaskCompletionSource<List < WebCallingLogReport >> _getTask;
        /// <summary>
        /// Pending reply for GetAsync(string), completed by the OnGetAsync handler.
        /// </summary>
        private TaskCompletionSource<WebCallingLog> _getUuidTask;
        /// <summary>
        /// Pending reply for GetAsync(Guid), completed by the OnGetByGuidAsync handler.
        /// </summary>
        private TaskCompletionSource<WebCallingLog> _getGuidTask;
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // TrySetResult leaves an already completed source unchanged, and the null check
                // ignores replies that arrive before any GetAllAsync call.
                Connection.On<List<WebCallingLogReport>>("OnGetAllAsync", (e) =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    { Log.Error(ex, ""); }

                });

                // Replies to lookups by uuid; they go only to _getUuidTask, never to the Guid
                // lookup's source.
                Connection.On<WebCallingLog>("OnGetAsync", (e) =>
                {
                    try
                    {
                        _getUuidTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    { Log.Error(ex, ""); }

                });
                // Replies to lookups by Guid, which the server receives as "GetByGuidAsync".
                Connection.On<WebCallingLog>("OnGetByGuidAsync", (e) =>
                {
                    try
                    {
                        _getGuidTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    { Log.Error(ex, ""); }

                });
            }
            catch (Exception ex)
            { Log.Error(ex, ""); }
            // All handlers are registered synchronously, so an already completed task is returned.
            return Task.CompletedTask;
        }

        public CallingLogClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;

        }

        public string ContextGuid { get; set; }

        /// <summary>
        /// Sends the filter to the hub's "GetAllAsync" method and returns the report list it sends
        /// back.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebCallingLogReport>>> GetAllAsync(CallingLogFilter filter, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebCallingLogReport>>();
          // Set only after WaitAsync returns, so a wait that throws does not lead to a release in
          // finally.
          bool semaphorHasBeenToken = false;
            try
            {
                // A cancelled token makes WaitAsync throw, and the catch below turns that into an
                // error in res.
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                // Checked again after acquiring, because the wait may have been long; returning
                // here still releases the semaphore in finally.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                // Connection errors end the call before the request is sent.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                // Installed before SendAsync so a reply that arrives right after sending has a
                // source to complete.
                _getTask = new TaskCompletionSource<List<WebCallingLogReport>>();
                await Connection.SendAsync("GetAllAsync", filter, token, tranName);

                // After 10 seconds without a reply the result carries the same error as a
                // cancelled token.
                var timeoutTask = Task.Delay(10000);
                var completedTask = await Task.WhenAny(timeoutTask, _getTask.Task);

                if (completedTask == timeoutTask)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                res.value = await _getTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Exceptions are recorded in res instead of rethrown, so callers must check
                // HasError.
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }

            return res;
        }

        /// <summary>
        /// Looks up one record by string uuid through the hub's "GetAsync" method; the reply
        /// arrives through "OnGetAsync".
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebCallingLog>> GetAsync(string uuid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCallingLog>();
          bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                // Each call replaces the previous uuid-lookup source before sending.
                _getUuidTask = new TaskCompletionSource<WebCallingLog>();
                await Connection.SendAsync("GetAsync", uuid, token, tranName);

                // Same 10-second limit as GetAllAsync; a timeout looks like cancellation to the
                // caller.
                var timeoutTask = Task.Delay(10000);
                var completedTask = await Task.WhenAny(timeoutTask, _getUuidTask.Task);

                if (completedTask == timeoutTask)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                res.value = await _getUuidTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Recorded in res rather than thrown, as in the other queries.
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }

            return res;
        }

        /// <summary>
        /// Guid overload of GetAsync; it calls a different hub method, "GetByGuidAsync", and waits
        /// on its own source.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebCallingLog>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCallingLog>();
          bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                // Uses _getGuidTask rather than _getUuidTask, so a lookup by Guid and one by uuid
                // complete separate sources.
                _getGuidTask = new TaskCompletionSource<WebCallingLog>();
                await Connection.SendAsync("GetByGuidAsync", guid, token, tranName);

                // Ten-second limit; a timeout is reported as a cancelled token.
                var timeoutTask = Task.Delay(10000);
                var completedTask = await Task.WhenAny(timeoutTask, _getGuidTask.Task);

                if (completedTask == timeoutTask)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                res.value = await _getGuidTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Recorded in res rather than thrown, so callers see failures only through
                // HasError.
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }

            return res;
        }
    }
}
