/*
 * Requests an account sum over a SignalR connection and waits for the server's answer, which comes
 * back as a separate "OnGetAccountSumResponseAsync" message rather than as a return value.
 * InitializeConnectionAsync registers a handler that completes the pending _getAccountTask.
 * GetAccountSumAsync takes the base class's _connectionSemaphore, checks the connection, installs
 * a fresh completion source, sends the request and races the reply against a 30-second delay. The
 * handler and the request method share only that completion source field.
 */
using ClientHub.AccountingHubs.CashoerLog;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Account;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Connection.LowLevel;
using ILogger = Serilog.ILogger;

namespace ClientHub.AccountingHubs.Account
{
    public class AccountClientHub : RetriableHubConnection, IAccountSignalRClient
    {
        /// <summary>
        /// Pending reply for the current GetAccountSumAsync call; each call replaces it with a new
        /// source before sending, and the handler completes whichever one is stored.
        /// </summary>
        private TaskCompletionSource<decimal> _getAccountTask;

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // TrySetResult leaves an already completed source unchanged without throwing, and
                // the null check skips replies that arrive before any request has been made.
                Connection.On<decimal>("OnGetAccountSumResponseAsync", (e) =>
                {
                    try
                    {
                        _getAccountTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    { Log.Error(ex, ""); }

                });
            }
            catch (Exception ex)
            { Log.Error(ex, ""); }
            // Handler registration is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }
        public AccountClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;

        }

        public string ContextGuid { get; set; }

        public async Task<ReturnedSaveFuncInfoWithValue<decimal>> GetAccountSumAsync(
        List<Guid> moeinGuidList, List<Guid> tafsilGuidList, bool? status,
        CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<decimal>();
            // Set only after WaitAsync succeeds, so a wait that throws does not lead to a release
            // in finally.
            bool semaphorHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenTaken = true;
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                // Errors from CheckConnectionAsync are merged into res and end the call before any
                // request is sent.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                // Created before SendAsync so a reply that arrives right after sending has a
                // source to complete.
                _getAccountTask = new TaskCompletionSource<decimal>();
                await Connection.SendAsync("GetAccountSumAsync",
moeinGuidList, tafsilGuidList,
                    status, token, tranName);

                // A 30-second timeout returns the same error as a cancelled token, so callers
                // cannot tell the two apart.
                var timeoutTask = Task.Delay(30000);
                var completedTask = await Task.WhenAny(timeoutTask, _getAccountTask.Task);

                if (completedTask == timeoutTask)
                {
                    return res.AddErrorTokenIsCancelled();
                }
                res.value = await _getAccountTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Exceptions are logged and then rethrown, so callers of this method receive them,
                // including cancellation while waiting for the semaphore.
                throw;
            }
            finally
            {
                if (semaphorHasBeenTaken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }

            return res;
        }
    }
}
