/*
 * Wraps note-group operations on a SignalR hub as awaited request/reply calls, with one pending
 * TaskCompletionSource field per operation. Each public method waits on _connectionSemaphore, then
 * checks for disposal, cancellation and a live connection. It puts a fresh source in its field,
 * sends the hub message, and races the reply against a 10-second delay. The handlers registered in
 * InitializeConnectionAsync complete those sources when the server's "On..." messages arrive.
 * Replies are matched only by message name, never by request, and errors and timeouts come back
 * inside the result object.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.NoteGroup;
using PacketParser.Entities;
using Serilog;

namespace ClientHub.AccountingHubs.NoteGroup
{
    public class NoteGroupClientHub : RetriableHubConnection, INoteGroupSignalRClient
    {
        /// <summary>
        /// Completed by the first OnGetAllAsync handler. _getAllByGuidTask listens on that same
        /// message name, so one OnGetAllAsync reply completes both sources if both are pending.
        /// </summary>
        private TaskCompletionSource<List<WebNoteGroup>> _getAllTask;
        private TaskCompletionSource<List<WebNoteGroup>> _getAllByGuidTask;
        private TaskCompletionSource<WebNoteGroup> _checkTask;
        private TaskCompletionSource<WebNoteGroup> _getTask;
        /// <summary>
        /// Pending count for CountGroupChildsAsync, filled by the int carried in
        /// OnCountGroupChildsAsync.
        /// </summary>
        private TaskCompletionSource<int> _countGroup;
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;
        /// <summary>
        /// Stored from the constructor; nothing in this class reads it.
        /// </summary>
        public string ContextGuid { get; set; }

        public NoteGroupClientHub(string contextGuid, string endPointUrl, ILogger logger) :
            base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            // Each On call adds a handler, and SignalR invokes every handler registered for a
            // name. Running this method again would therefore complete each source from duplicate
            // handlers.
            try
            {
                Connection.On<List<WebNoteGroup>>("OnGetAllAsync", (e) =>
                {
                    try
                    {
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
                Connection.On<WebNoteGroup>("OnCheckNameAsync", (e) =>
                {
                    try
                    {
                        // The single WebNoteGroup from OnCheckNameAsync becomes CheckNameAsync's
                        // value. How a name check is decided is left to the server.
                        _checkTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
                // This is a second handler on the same OnGetAllAsync name, not a separate by-guid
                // message. SignalR calls both handlers, so the GetAllAsync overload taking
                // parentGuid is completed by whatever list arrives as OnGetAllAsync.
                Connection.On<List<WebNoteGroup>>("OnGetAllAsync", (e) =>
                {
                    try
                    {
                        _getAllByGuidTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
                Connection.On<WebNoteGroup>("OnGetAsync", (e) =>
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
                Connection.On<int>("OnCountGroupChildsAsync", (e) =>
                {
                    try
                    {
                        // ?. skips the reply when no CountGroupChildsAsync call has created a
                        // source yet. TrySetResult drops a second count instead of throwing.
                        _countGroup?.TrySetResult(e);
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

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebNoteGroup>>> GetAllAsync(CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebNoteGroup>>();
            // Marks whether the semaphore was actually acquired, so the finally block releases
            // only a slot this call holds.
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;

                // Tested after queuing, since disposal or cancellation may have happened while
                // waiting. The method then returns the cancelled error without touching the
                // connection.
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                // If the connection check reports an error, res already carries it and no message
                // is sent.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // The source must exist before SendAsync. A fast OnGetAllAsync reply could
                // otherwise find a null or stale field and be lost.
                _getAllTask = new TaskCompletionSource<List<WebNoteGroup>>();
                await Connection.SendAsync("GetAllAsync", token, tranName);
                // Not linked to the token, so a cancelled token doesn't shorten this wait. Only
                // the reply or the full 10000 ms ends it.
                var waitTask = Task.Delay(10000);
                // For example, with no reply for 10 s the delay wins WhenAny, and the method
                // returns the cancelled error while _getAllTask stays pending.
                if (await Task.WhenAny(new[] { waitTask, _getAllTask.Task }) == waitTask)
                    return res.AddErrorTokenIsCancelled();
                // The task is already complete here, so awaiting it just unwraps the list without
                // waiting again.
                res.value = await _getAllTask.Task;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // A cancelled WaitAsync, a failed connection check or a send failure lands here.
                // It is logged and recorded in res through AddReturnedValue instead of
                // propagating.
                res.AddReturnedValue(e);
            }
            finally
            {
                // Released only when this call took the semaphore and the hub is not disposed.
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebNoteGroup>> CheckNameAsync(Guid guid, string name,
            CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebNoteGroup>();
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

                _checkTask = new TaskCompletionSource<WebNoteGroup>();
                await Connection.SendAsync("CheckNameAsync", guid, name, token, tranName);
                var waitTask = Task.Delay(10000);
                if (await Task.WhenAny(new[] { waitTask, _checkTask.Task }) == waitTask)
                    return res.AddErrorTokenIsCancelled();
                // Set only when the reply beats the timeout; on any error path value stays as the
                // constructor left it.
                res.value = await _checkTask.Task;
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

        /// <summary>
        /// Sends GetAllByGuidAsync, but its reply is expected as OnGetAllAsync. That is the same
        /// name that completes the parameterless overload's _getAllTask.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebNoteGroup>>> GetAllAsync(Guid parentGuid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebNoteGroup>>();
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

                // Separate from _getAllTask, yet both are completed by any OnGetAllAsync message.
                _getAllByGuidTask = new TaskCompletionSource<List<WebNoteGroup>>();
                await Connection.SendAsync("GetAllByGuidAsync", parentGuid, token, tranName);
                var waitTask = Task.Delay(10000);
                if (await Task.WhenAny(new[] { waitTask, _getAllByGuidTask.Task }) == waitTask)
                    return res.AddErrorTokenIsCancelled();
                res.value = await _getAllByGuidTask.Task;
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

        public async Task<ReturnedSaveFuncInfoWithValue<WebNoteGroup>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebNoteGroup>();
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

                // Completed by OnGetAsync; a reply for an earlier GetAsync that timed out
                // completes this new source instead.
                _getTask = new TaskCompletionSource<WebNoteGroup>();
                await Connection.SendAsync("GetAsync", guid, token, tranName);
                var waitTask = Task.Delay(10000);
                if (await Task.WhenAny(new[] { waitTask, _getTask.Task }) == waitTask)
                    return res.AddErrorTokenIsCancelled();
                res.value = await _getTask.Task;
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

        /// <summary>
        /// The count arrives as the int in OnCountGroupChildsAsync. On a timeout or error, value is
        /// never assigned, so a real count can only be told apart with HasError.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> CountGroupChildsAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<int>();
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

                _countGroup = new TaskCompletionSource<int>();
                await Connection.SendAsync("CountGroupChildsAsync", groupGuid, token, tranName);
                var waitTask = Task.Delay(10000);
                if (await Task.WhenAny(new[] { waitTask, _countGroup.Task }) == waitTask)
                    return res.AddErrorTokenIsCancelled();
                // The int comes straight from the server's message; no range check is made here.
                res.value = await _countGroup.Task;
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

        /// <summary>
        /// tryCount is only forwarded to the server as a hub argument; this method sends once and
        /// doesn't retry.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebNoteGroup item, short tryCount, CancellationToken token,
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
                await Connection.SendAsync("SaveAsync", item, tryCount, token, tranName);
                var waitTask = Task.Delay(10000);
                if (await Task.WhenAny(new[] { waitTask, _saveTask.Task }) == waitTask)
                    return res.AddErrorTokenIsCancelled();
                // The server's ReturnedSaveFuncInfo replaces res as a whole, so the reply decides
                // HasError. The earlier connection check result is discarded, which is harmless
                // because it had no error at this point.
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
            // Carries the reply, the timeout error, the cancelled error or the recorded exception,
            // whichever path ended the call.
            return res;
        }
    }
}
