/*
 * Sends note requests over a SignalR hub connection and turns the server's replies, which arrive
 * as separate pushed messages, back into awaitable results. Each request method first waits on the
 * shared _connectionSemaphore and checks the connection. It then stores a fresh
 * TaskCompletionSource in a field, sends the hub call and waits up to 10 seconds for that source
 * to complete. The handlers registered in InitializeConnectionAsync are the other half: each
 * completes whichever source its field holds when the matching reply arrives. Errors, timeouts and
 * cancellation come back inside the returned result object rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.Note;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace ClientHub.AccountingHubs.Note
{
    public class NoteClientHub : RetriableHubConnection, INoteSignalRClient
    {
        /// <inheritdoc />
        public NoteClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            this.ContextGuid = contextGuid;
        }

        public string ContextGuid { get; set; }


        /// <inheritdoc />
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Each handler is tied to one reply name and receives only the payload, so it
                // completes whatever source the matching field holds at the moment the reply
                // arrives.
                Connection.On<List<WebNote>>("OnGetAllByFilterAsync", e =>
                {
                    try
                    {
                        // The null check covers a reply that arrives before any GetAllAsync call
                        // has created a source; TrySetResult returns false instead of throwing if
                        // the source was already completed.
                        _getAllByFilterTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });

                Connection.On<WebNote>("OnGetAsync", e =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });

                Connection.On<int>("OnCountNumbersInGroupAsync", e =>
                {
                    try
                    {
                        _countNumber?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });

                Connection.On<ReturnedSaveFuncInfo>("OnSaveAsync", e =>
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
            catch (Exception exception)
            {
                // Only a failure while registering handlers reaches here; the method still returns
                // a completed task, so callers see no failure.
                Log.Error(exception, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Pending result for GetAllAsync, replaced on each call and completed by the
        /// OnGetAllByFilterAsync handler.
        /// </summary>
        private TaskCompletionSource<List<WebNote>> _getAllByFilterTask;

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebNote>>> GetAllAsync(NoteFilter filter,
            System.Threading.CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebNote>>();
            // Tracks whether WaitAsync succeeded, so the finally block releases only a permit this
            // call actually holds; if WaitAsync throws on cancellation, nothing is released.
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                // Cancellation noticed after the wait, or disposal during it, returns an error
                // result without sending anything.
                if (this.IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                // Merges the connection check's outcome into res; any error there ends the call
                // before a request is sent.
                res.AddReturnedValue(await this.CheckConnectionAsync());
                if (res.HasError)
                    return res;


                // The new source is created before SendAsync, so a fast reply cannot land on the
                // previous call's already completed source.
                _getAllByFilterTask = new TaskCompletionSource<List<WebNote>>();


                await Connection.SendAsync("GetAllByFilterAsync", filter, token, tranName);
                // The wait does not watch token: it ends at the first of the reply or 10000 ms (10
                // seconds), and a reply at, say, 12 seconds completes a source nobody awaits any
                // more.
                var delay = Task.Delay(10000);
                var result1 = await Task.WhenAny(delay, _getAllByFilterTask.Task);
                // A timeout is reported through the same AddErrorTokenIsCancelled error as a
                // cancelled token.
                if (result1 == delay)
                    return res.AddErrorTokenIsCancelled();

                // The source has already completed here, so this await only unwraps its value.
                res.value = await _getAllByFilterTask.Task;
            }
            catch (Exception exception)
            {
                // Exceptions, including a failed send, are logged and added to res, so the caller
                // receives res instead of an exception.
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                // Release is skipped once the hub is disposed, as well as when the semaphore was
                // never acquired.
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }


            return res;
        }


        /// <summary>
        /// Pending result for GetAsync, completed by the OnGetAsync handler.
        /// </summary>
        private TaskCompletionSource<WebNote> _getTask;


        /// <summary>
        /// Same flow as GetAllAsync, for a single note looked up by guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebNote>> GetAsync(Guid guid,
            System.Threading.CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebNote>();
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (this.IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await this.CheckConnectionAsync());
                if (res.HasError)
                    return res;


                _getTask = new TaskCompletionSource<WebNote>();

                await Connection.SendAsync("GetAsync", guid, token, tranName);

                var delay = Task.Delay(10000);
                var result1 = await Task.WhenAny(delay, _getTask.Task);
                if (result1 == delay)
                    return res.AddErrorTokenIsCancelled();

                res.value = await _getTask.Task;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }

            return res;
        }


        /// <summary>
        /// Pending count for CountNumbersInGroupAsync, completed by the OnCountNumbersInGroupAsync
        /// handler with the server's integer.
        /// </summary>
        private TaskCompletionSource<int> _countNumber;

        public async Task<ReturnedSaveFuncInfoWithValue<int>> CountNumbersInGroupAsync(Guid groupGuid,
            System.Threading.CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<int>();
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (this.IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await this.CheckConnectionAsync());
                if (res.HasError)
                    return res;


                _countNumber = new TaskCompletionSource<int>();

                await Connection.SendAsync("CountNumbersInGroupAsync", groupGuid, token, tranName);

                var delay = Task.Delay(10000);
                var result1 = await Task.WhenAny(delay, _countNumber.Task);
                if (result1 == delay)
                    return res.AddErrorTokenIsCancelled();

                res.value = await _countNumber.Task;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }

            return res;
        }

        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;

        /// <summary>
        /// Same flow as the other request methods, sending tryCount along with the item; the
        /// server's reply is itself a ReturnedSaveFuncInfo.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebNote item, short tryCount,
            System.Threading.CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (this.IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await this.CheckConnectionAsync());
                if (res.HasError)
                    return res;


                _saveTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();

                await Connection.SendAsync("SaveAsync", item, tryCount, token, tranName);

                var delay = Task.Delay(10000);
                var result1 = await Task.WhenAny(delay, _saveTask.Task);
                if (result1 == delay)
                    return res.AddErrorTokenIsCancelled();

                // The server's result replaces res entirely, so any messages merged in from
                // CheckConnectionAsync are not carried over.
                res = await _saveTask.Task;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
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
