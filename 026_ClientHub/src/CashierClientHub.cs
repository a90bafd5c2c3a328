/*
 * Fetches cashier records from a SignalR hub by treating a server push as the reply to the request
 * that is waiting for it. InitializeConnectionAsync registers one handler per reply message. Each
 * handler completes the TaskCompletionSource field that the matching request method created just
 * before sending. Each request method holds _connectionSemaphore until its reply arrives or 10
 * seconds pass, and returns failures inside its result object instead of throwing.
 */
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using System.Threading;

namespace ClientHub
{
    public class CashierClientHub :RetriableHubConnection, ICashierSignalRClient
    {
        public string ContextGuid { get; set; }
        public CashierClientHub(string contextGuid, string endPointUrl, ILogger logger)
                : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Only wires up handlers and returns a completed task; an exception during registration is
        /// logged and swallowed, so the returned task never shows that registration failed.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Reply names pair with requests: OnGetAllItems answers GetAllAsync, OnGetItem
                // answers GetAsync and OnGetByUsernameAsync answers GetByUsernameAsync.
                Connection.On<List<WebCashier>>("OnGetAllItems", e =>
                {
                    try
                    {
                        // The null check drops a push that arrives before any request has created
                        // a source, and TrySetResult returns false instead of throwing when a
                        // duplicate or late reply hits an already completed source.
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                Connection.On<WebCashier>("OnGetItem", e =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });


                Connection.On<WebCashier>("OnGetByUsernameAsync", e =>
                {
                    try
                    {
                        _getByUserTask?.TrySetResult(e);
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

        /// <summary>
        /// Replaced on every GetAllAsync call, so OnGetAllItems completes whichever source was
        /// assigned most recently.
        /// </summary>
        TaskCompletionSource<List<WebCashier>> _getAllTask;
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebCashier>>> GetAllAsync(bool? status, CancellationToken token,
             string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebCashier>>();
            // Stays false if WaitAsync throws on cancellation, so the finally block never releases
            // a slot this call did not acquire.
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                // A hub that is disposed, or a token cancelled while this call waited for the
                // semaphore, ends the call with the cancelled error before anything is sent.
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                // A failed connection check returns early, and finally still releases the
                // semaphore.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;
                // Created before SendAsync so that a reply arriving straight after the send
                // already has a source to complete.
                _getAllTask = new TaskCompletionSource<List<WebCashier>>();
                await Connection.SendAsync("GetAllAsync", status, token, tranName);
                // The 10000 ms starts after the send finishes. If the reply takes 12 s, the delay
                // wins and the call returns the cancelled error, and the late reply later
                // completes whatever source _getAllTask holds at that moment.
                var delayTask = Task.Delay(10000);
                if (await Task.WhenAny(delayTask, _getAllTask.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();
                res.value = await _getAllTask.Task;
            }
            catch (Exception ex)
            {
                // Exceptions from the semaphore wait, the connection check or the send are logged
                // and passed to res.AddReturnedValue instead of propagating.
                Log.Error(ex,"");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if(semaphoreHasBeenTaken)
                    _connectionSemaphore.Release();

            }

            return res;
        }




        TaskCompletionSource<WebCashier> _getTask;
        /// <summary>
        /// Asks the hub for one cashier by guid and uses the same lock, check, send and 10-second
        /// wait steps as GetAllAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebCashier>> GetAsync(Guid guid, CancellationToken token,
            string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCashier>();
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;
                _getTask = new TaskCompletionSource<WebCashier>();
                await Connection.SendAsync("GetAsync", guid, token, tranName);
                var delayTask = Task.Delay(10000);
                if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();
                res.value = await _getTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionSemaphore.Release();

            }

            return res;
        }

        TaskCompletionSource<WebCashier> _getByUserTask;
        /// <summary>
        /// The reply carries nothing that ties it to the username sent, so it reaches this call
        /// only through the _getByUserTask field.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebCashier>> GetByUsernameAsync(string username, CancellationToken token,
           string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCashier>();
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;
                _getByUserTask = new TaskCompletionSource<WebCashier>();
                await Connection.SendAsync("GetByUsernameAsync", username, token, tranName);
                var delayTask = Task.Delay(10000);
                if (await Task.WhenAny(delayTask, _getByUserTask.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();
                res.value = await _getByUserTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionSemaphore.Release();

            }

            return res;
        }

    }
}
