/*
 * Reads and saves cashier log records over a SignalR hub connection, pairing each outgoing request
 * with the server's reply message through a per-operation TaskCompletionSource.
 * InitializeConnectionAsync registers handlers for "OnGetFromDatabaseAsync" and "OnSaveAsync" that
 * complete _getFromDatabase and _saveTask. GetFromDatabaseAsync and SaveAsync each take the base
 * class's _connectionSemaphore, verify the connection, install a fresh source, send the request
 * and wait up to 10 seconds for the reply. Failures are logged and folded into the returned result
 * object instead of being thrown.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.CashierLog;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Connection.LowLevel;
using ILogger = Serilog.ILogger;

namespace ClientHub.AccountingHubs.CashoerLog
{
    public class CashierLogClientHub : RetriableHubConnection, ICashierLogSignalRClient
    {
        /// <summary>
        /// Completed by the OnGetFromDatabaseAsync handler; until the first GetFromDatabaseAsync
        /// call it is null and incoming replies are ignored.
        /// </summary>
        private TaskCompletionSource<WebCashierLog> _getFromDatabase;

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<WebCashierLog>("OnGetFromDatabaseAsync", (e) =>
                {
                    try
                    {
                        _getFromDatabase?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    { Log.Error(ex, ""); }

                });
                // Completes _saveTask, which is declared further down; the server's
                // ReturnedSaveFuncInfo becomes SaveAsync's whole result.
                Connection.On<ReturnedSaveFuncInfo>("OnSaveAsync", (e) =>
                {
                    try
                    {
                        _saveTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    { Log.Error(ex, ""); }

                });
            }
            catch (Exception ex)
            { Log.Error(ex, ""); }
            return Task.CompletedTask;
        }
        public CashierLogClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;

        }

        public string ContextGuid { get; set; }

        public async Task<ReturnedSaveFuncInfoWithValue<WebCashierLog>> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCashierLog>();
          // Set only once WaitAsync has returned, so a wait that throws skips the release in
          // finally.
          bool semaphorHasBeenToken = false;
            try
            {
                // If the token is cancelled before or during the wait, WaitAsync throws and the
                // catch below records the exception in res.
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                // Checked again after acquiring, because the wait may have been long; returning
                // here still passes through finally and releases the semaphore.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                // Connection errors are copied into res and end the call before anything is sent.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                // Installed before SendAsync so a reply that comes back quickly has a source to
                // complete.
                _getFromDatabase = new TaskCompletionSource<WebCashierLog>();
                await Connection.SendAsync("GetFromDatabaseAsync", guid, token, tranName);

                // After 10 seconds without a reply the result carries the same error as a
                // cancelled token.
                var timeoutTask = Task.Delay(10000);
                var completedTask = await Task.WhenAny(timeoutTask, _getFromDatabase.Task);

                if (completedTask == timeoutTask)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                res.value = await _getFromDatabase.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is recorded in res rather than rethrown, so callers must check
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
        /// Pending save reply; each SaveAsync call replaces it before sending.
        /// </summary>
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;
        /// <summary>
        /// tryCount, token and tranName are passed through to the hub's "SaveAsync" method
        /// unchanged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebCashierLog item, short tryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled("", "");
                }

                // Connection errors are merged into res and stop the save before the item is sent.
                res.AddReturnedValue(await CheckConnectionAsync());

                if (res.HasError) return res;

                _saveTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                await Connection.SendAsync("SaveAsync", item, tryCount, token, tranName);

                // The 10-second wait ends early only when the OnSaveAsync handler completes
                // _saveTask.
                var timeoutTask = Task.Delay(10000);
                var completedTask = await Task.WhenAny(timeoutTask, _saveTask.Task);

                if (completedTask == timeoutTask)
                {
                    return res.AddErrorTokenIsCancelled("", "");
                }

                var val = await _saveTask.Task;
                // The server's reply replaces res entirely, so nothing recorded in res before this
                // point reaches the caller.
                res = val;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Recorded in res rather than thrown, matching GetFromDatabaseAsync.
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
