/*
 * Wraps a SignalR hub connection with request/response calls for WebTafsil records: each public
 * method sends a hub invocation and then awaits the matching server callback registered in
 * InitializeConnectionAsync. The link between them is a per-operation TaskCompletionSource field
 * that the method creates before sending and the callback completes. Every method waits on the
 * shared _connectionSemaphore, checks disposal and the token, runs CheckConnectionAsync, sends,
 * races the reply against a 10-second delay, and releases the semaphore in finally. Failures
 * become errors on the returned result rather than exceptions, except in NextCodeInGroupAsync.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub
{
    /// <summary>
    /// Replies reach the pending calls only after InitializeConnectionAsync has registered the
    /// handlers; without them every call ends at its 10-second timeout.
    /// </summary>
    public class TafsilClientHub : RetriableHubConnection, PacketParser.Connection.LowLevel.ITafsilSignalRClient
    {
        /// <summary>
        /// These fields persist between calls, so each keeps its last task until the next request
        /// of that kind replaces it with a new one.
        /// </summary>
        private TaskCompletionSource<WebTafsil> _getTask;
        private TaskCompletionSource<WebTafsil> _getByType;
        private TaskCompletionSource<WebTafsil> _getByCode;
        private TaskCompletionSource<List<WebTafsil>> _getAllTask;
        private TaskCompletionSource<ReturnedSaveFuncInfoWithValue<long>> _nextCodeTask;
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;

        public string ContextGuid { get; set; }
        public TafsilClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        #region initialization
        /// <summary>
        /// Registers one handler per reply name. TrySetResult returns false instead of throwing
        /// when the source is already completed, so a repeated reply is ignored, and the
        /// null-conditional drops a reply that arrives before any request has created its source.
        /// The method does no I/O and returns a completed task.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<WebTafsil>("OnGetTafsil", (e) => { 
                    try { _getTask?.TrySetResult(e); }
                    catch(Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }

                });
                Connection.On<List<WebTafsil>>("OnGetAllItems", (e) => { 
                    try { _getAllTask?.TrySetResult(e); }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }

                });
                Connection.On<ReturnedSaveFuncInfoWithValue<long>>("OnNextCodeInGroupAsync", (e) => 
                {
                    try { _nextCodeTask?.TrySetResult(e); }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });

                Connection.On<WebTafsil>("OnGetByTypeAndCodeAsync", (e) =>
                {
                    try { _getByType?.TrySetResult(e); }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });

                Connection.On<WebTafsil>("OnGetByCodeAsync", (e) =>
                {
                    try { _getByCode?.TrySetResult(e); }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });

                Connection.On<ReturnedSaveFuncInfo>("OnSaveAsync", (e) =>
                {
                    try { _saveTask?.TrySetResult(e); }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });

            }
            catch (Exception ex) {                
                Serilog.Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        #endregion
        #region function
        /// <summary>
        /// Requests one record by guid: after the semaphore is taken, "GetAsync" is sent, and an
        /// OnGetTafsil reply within 10 seconds becomes ret.value; otherwise ret carries the
        /// cancelled-token error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebTafsil>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebTafsil> ret = new ReturnedSaveFuncInfoWithValue<WebTafsil>();
            bool semaphoreHasBeenTaken = false;
            try
            {
                // WaitAsync throws if the token is cancelled while waiting; the flag then stays
                // false, so finally releases nothing, and the catch records the exception in ret.
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");

                // The connection check's result is merged into ret, and any error it reports ends
                // the call before anything is sent.
                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                    return ret;

                // The source is created before SendAsync so that a reply arriving quickly still
                // finds it.
                _getTask = new TaskCompletionSource<WebTafsil>();
                await Connection.SendAsync("GetAsync", guid, token, tranName);

                // The 10-second wait does not observe the token, and a timeout is reported with
                // the same cancelled-token error as a cancelled call.
                var delayTask = Task.Delay(10000);
                if ((await Task.WhenAny(delayTask, _getTask.Task)) == delayTask)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                // The task has already completed here, so awaiting it only unwraps the value.
                ret.value = await _getTask.Task;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally 
            {
                // The slot is returned only when this call took it, and not once the hub is
                // disposed.
                if (semaphoreHasBeenTaken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return ret;
        }

        /// <summary>
        /// Follows the same sequence as GetAsync, with OnGetAllItems delivering the list into
        /// ret.value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTafsil>>> GetAllAsync(EnSystem system, TafsilFilter filter, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<List<WebTafsil>> ret = new ReturnedSaveFuncInfoWithValue<List<WebTafsil>>();
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");

                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                    return ret;
                _getAllTask = new TaskCompletionSource<List<WebTafsil>>();
                await Connection.SendAsync("GetAllAsync", system, filter, token, tranName);


                var delayTask = Task.Delay(10000);
                if ((await Task.WhenAny(delayTask, _getAllTask.Task)) == delayTask)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                ret.value = await _getAllTask.Task;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally 
            {
                if (semaphoreHasBeenTaken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return ret;
        }
        /// <summary>
        /// Unlike the lookup methods, the server's reply replaces res wholesale, so the caller
        /// receives the error state and value exactly as the server sent them.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<long>> NextCodeInGroupAsync(Guid tfGuid, EnSuggestionType suggestionMode, CancellationToken token, string tanName)
        {
            ReturnedSaveFuncInfoWithValue<long> res = new ReturnedSaveFuncInfoWithValue<long>();
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore?.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!");

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                _nextCodeTask = new TaskCompletionSource<ReturnedSaveFuncInfoWithValue<long>>();
                await Connection.SendAsync("NextCodeInGroupAsync", tfGuid, suggestionMode, token, tanName);
                var delay = Task.Delay(10000);
                if ((await Task.WhenAny(delay, _nextCodeTask.Task))== delay)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!");
                res = await _nextCodeTask.Task;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Exceptions are logged and rethrown instead of stored on the result, so callers
                // see failures from waiting, checking or sending as exceptions; finally still
                // releases the semaphore.
                throw;
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;



        }

        /// <summary>
        /// Looks up a record by account type and code; the OnGetByTypeAndCodeAsync reply completes
        /// _getByType.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebTafsil>> GetByTypeAndCodeAsync(HesabType hesabType, long code, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebTafsil> ret = new ReturnedSaveFuncInfoWithValue<WebTafsil>();
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");

                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                    return ret;

                _getByType = new TaskCompletionSource<WebTafsil>();
                await Connection.SendAsync("GetByTypeAndCodeAsync", hesabType, code, token, tranName);

                var delayTask = Task.Delay(10000);
                if ((await Task.WhenAny(delayTask, _getByType.Task)) == delayTask)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                ret.value = await _getByType.Task;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally 
            {
                if (semaphoreHasBeenTaken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return ret;
        }

        /// <summary>
        /// Looks up a record by code alone; the OnGetByCodeAsync reply completes _getByCode.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebTafsil>> GetByCodeAsync(long tafsilCode, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebTafsil> ret = new ReturnedSaveFuncInfoWithValue<WebTafsil>();
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");

                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                    return ret;

                _getByCode = new TaskCompletionSource<WebTafsil>();
                await Connection.SendAsync("GetByCodeAsync", tafsilCode, token, tranName);


                var delayTask = Task.Delay(10000);
                if ((await Task.WhenAny(delayTask, _getByCode.Task)) == delayTask)
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                ret.value = await _getByCode.Task;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally 
            {
                if (semaphoreHasBeenTaken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return ret;
        }

        /// <summary>
        /// Sends a record to save along with updateAccount and tryCount. The ReturnedSaveFuncInfo
        /// from OnSaveAsync replaces res, so success or failure is whatever the server reported.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebTafsil tafsil, bool updateAccount, short tryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            bool semaphorHasBeenToken = false;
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
                await Connection.SendAsync("SaveAsync", tafsil, updateAccount, tryCount, token, tranName);
                var delay = Task.Delay(10000);
                if ((await Task.WhenAny(delay, _saveTask.Task))== delay)
                    return res.AddErrorTokenIsCancelled();
                res = await _saveTask.Task;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Unlike NextCodeInGroupAsync, this method records the exception on res and
                // returns it instead of throwing.
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;
        }
        #endregion
    }
}
