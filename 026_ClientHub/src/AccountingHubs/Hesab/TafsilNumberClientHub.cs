/*
 * Wraps a SignalR client connection as request/response calls for tafsil-number operations: list,
 * look up by number, fetch titles, fetch the report, remove and save-range. Each public method
 * waits on the shared `_connectionSemaphore` from the base class and checks the connection. It
 * then stores a fresh `TaskCompletionSource` in the field for that operation, sends the hub
 * method, and waits up to 10 seconds for the server's reply. Replies arrive through the "On…"
 * handlers registered in `InitializeConnectionAsync`, which complete whichever source is currently
 * stored in the matching field. Handlers must be registered before any call can get a reply; a
 * call with no handler behind it always ends in the timeout error.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Hesab;
using PacketParser.Entities;
using Serilog;

namespace ClientHub.AccountingHubs.Hesab
{
    /// <summary>
    /// Connection lifetime, `Connection`, `IsDisposed`, `CheckConnectionAsync` and the semaphore
    /// all come from `RetriableHubConnection`; this class adds only the per-operation reply
    /// plumbing.
    /// </summary>
    public class TafsilNumberClientHub : RetriableHubConnection, ITafsilNumberSignalRClient
    {
        #region Constructor
        public TafsilNumberClientHub(string contextGuid, string endPointUrl, ILogger logger)
      : base(endPointUrl, logger)
        {
            // The value is stored as given, with no check for null or empty, and no member of this
            // class reads it.
            this.ContextGuid = contextGuid;
        }
        #endregion
        /// <summary>
        /// Holds the pending reply of `GetInfoAsync`, completed by the "OnGetInfoAsync" handler.
        /// Each field here stays null until its method first runs; after that it keeps the last
        /// source, completed or not, until the next call replaces it.
        /// </summary>
        private TaskCompletionSource<List<WebTafsilNumbers>> _task;
        private TaskCompletionSource<List<WebTafsilNumbers>> _getAllTask;
        /// <summary>
        /// Despite its name, this field belongs to `GetInfoByCalcNumberAsync` and is completed by
        /// "OnGetInfoByCalcNumberAsync", not by the "OnGetInfoAsync" handler.
        /// </summary>
        private TaskCompletionSource<List<WebTafsilNumbers>> _getInfoTask;
        private TaskCompletionSource<List<string>> _getTitle;
        /// <summary>
        /// The remove and save-range replies are whole result objects, and they become the method's
        /// return value rather than being copied into a `value`.
        /// </summary>
        private TaskCompletionSource<ReturnedSaveFuncInfo> _removeTask;
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveRangeTask;
        private TaskCompletionSource<List<WebTafsilNumberReport>> _getAllReport;

        /// <summary>
        /// Public and settable, so it can change after construction; the shown code only assigns
        /// it.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Registration is synchronous, so the method returns an already-completed task. An
        /// exception while registering one handler is logged, and the handlers after it are not
        /// registered.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The `?.` drops a reply that arrives before any `GetInfoAsync` call has created a
                // source. `TrySetResult` ignores a second reply for a source that is already
                // completed, instead of throwing.
                Connection.On("OnGetInfoAsync", (List<WebTafsilNumbers> e) =>
                {
                    try
                    {
                        _task?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                // Feeds `GetAllAsync`. The same pattern applies: the reply goes to whatever source
                // the field holds at the moment the message arrives.
                Connection.On("OnGetAllAsync", (List<WebTafsilNumbers> e) =>
                {
                    try
                    {
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                // Feeds `GetTitleListAsync` with a plain list of strings.
                Connection.On("OnGetTitleListAsync", (List<string> e) =>
                {
                    try
                    {
                        _getTitle?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                // Feeds `RemoveAsync`; the payload is the server's own save result.
                Connection.On("OnRemoveAsync", (ReturnedSaveFuncInfo e) =>
                {
                    try
                    {
                        _removeTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                // Feeds `GetAllReportAsync`.
                Connection.On("OnGetAllReportAsync", (List<WebTafsilNumberReport> e) =>
                {
                    try
                    {
                        _getAllReport?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                // Feeds `GetInfoByCalcNumberAsync` through `_getInfoTask`.
                Connection.On("OnGetInfoByCalcNumberAsync", (List<WebTafsilNumbers> e) =>
                {
                    try
                    {
                        _getInfoTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                // Feeds `SaveRangeAsync`; like remove, the payload replaces the caller's result
                // object.
                Connection.On("OnSaveRangeAsync", (ReturnedSaveFuncInfo e) =>
                {
                    try
                    {
                        _saveRangeTask?.TrySetResult(e);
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
            // No server call happens here; completion only means the handlers are attached.
            return Task.CompletedTask;
        }
        /// <summary>
        /// The result's value stays null on every error path: a cancelled token, a disposed hub, a
        /// failed connection check, a timeout or an exception. Callers must check `HasError` before
        /// reading `value`.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<IEnumerable<WebTafsilNumbers>>> GetInfoAsync(long number, bool? status, CancellationToken token, string tranName)
        {
            var result = new ReturnedSaveFuncInfoWithValue<IEnumerable<WebTafsilNumbers>>();
            // The flag is set only after `WaitAsync` returns. If the token cancels the wait,
            // `WaitAsync` throws, the flag stays false, and `finally` does not release a slot this
            // call never took.
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                // This check runs after the semaphore is held, because disposal or cancellation
                // may have happened while the call was queued behind another one.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return result.AddErrorTokenIsCancelled();
                }
                // A failed connection check is merged into the result, and the method returns
                // before any source is created or anything is sent.
                result.AddReturnedValue(await CheckConnectionAsync());
                if (result.HasError)
                {
                    return result;
                }
                // A new source is created before sending, so a reply that arrives quickly after
                // `SendAsync` still finds it in the field.
                _task = new TaskCompletionSource<List<WebTafsilNumbers>>();
                await Connection.SendAsync("GetInfoAsync", number, status, token, tranName);

                // The wait is a fixed 10000 ms and is not tied to `token`. Example: the call is
                // sent at t=0 and the server answers at t=12 s. `WhenAny` returns the delay at
                // t=10 s, the caller gets the cancellation-style error, and `finally` releases the
                // semaphore. The reply at 12 s then completes the abandoned source, and nothing
                // awaits it.
                var taskDelay = Task.Delay(10000);
                var completed = await Task.WhenAny(taskDelay, _task.Task);
                if (completed == taskDelay)
                {
                    // A timeout is reported with the same error as a cancelled token, so callers
                    // cannot tell the two apart from the result alone.
                    return result.AddErrorTokenIsCancelled();
                }
                // The task is already complete here, so the await only unwraps the list; no
                // further wait occurs.
                result.value = await _task.Task;
            }
            catch (Exception ex)
            {
                // Exceptions from `WaitAsync`, `CheckConnectionAsync` or `SendAsync` are logged
                // and folded into the result instead of being thrown to the caller.
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {
                // The slot is released only if this call set the flag and the hub is not disposed
                // (dispose drops the semaphore).
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }
            return result;
        }
        /// <summary>
        /// This follows the same sequence as `GetInfoAsync`, keyed by a tafsil `Guid`, with its
        /// reply held in `_getAllTask`.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTafsilNumbers>>> GetAllAsync(Guid tafsilGuid, CancellationToken token, string tranName)
        {
            var result = new ReturnedSaveFuncInfoWithValue<List<WebTafsilNumbers>>();
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return result.AddErrorTokenIsCancelled();
                }
                result.AddReturnedValue(await CheckConnectionAsync());
                if (result.HasError)
                {
                    return result;
                }
                // The field is overwritten on every call, so only the newest `GetAllAsync` request
                // can be completed by "OnGetAllAsync".
                _getAllTask = new TaskCompletionSource<List<WebTafsilNumbers>>();
                await Connection.SendAsync("GetAllAsync", tafsilGuid, token, tranName);

                var delayTask = Task.Delay(10000);
                var completed = await Task.WhenAny(delayTask, _getAllTask.Task);
                if (completed == delayTask)
                {
                    return result.AddErrorTokenIsCancelled();
                }
                result.value = await _getAllTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }
            return result;
        }
        /// <summary>
        /// This takes no filter arguments; only the token and `tranName` are sent with
        /// "GetTitleListAsync".
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<string>>> GetTitleListAsync(CancellationToken token, string tranName)
        {
            var result = new ReturnedSaveFuncInfoWithValue<List<string>>();
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return result.AddErrorTokenIsCancelled();
                }
                result.AddReturnedValue(await CheckConnectionAsync());
                if (result.HasError)
                {
                    return result;
                }
                _getTitle = new TaskCompletionSource<List<string>>();
                await Connection.SendAsync("GetTitleListAsync", token, tranName);

                var taskDelay = Task.Delay(10000);
                var completed = await Task.WhenAny(taskDelay, _getTitle.Task);
                if (completed == taskDelay)
                {
                    return result.AddErrorTokenIsCancelled();
                }
                result.value = await _getTitle.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }
            return result;
        }
        /// <summary>
        /// Unlike the query methods, this returns the server's `ReturnedSaveFuncInfo` directly once
        /// a reply arrives. `tryCount` is passed to the server as an argument and is not used for
        /// retrying here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, short tryCount, CancellationToken token, string tranName)
        {
            var result = new ReturnedSaveFuncInfo();
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    // The two-argument overload of `AddErrorTokenIsCancelled` is used for the
                    // plain result type, here with empty strings.
                    return result.AddErrorTokenIsCancelled("", "");
                }
                result.AddReturnedValue(await CheckConnectionAsync());
                if (result.HasError)
                {
                    return result;
                }
                _removeTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                await Connection.SendAsync("RemoveAsync", tafsilGuid, tryCount, token, tranName);
                var delay = Task.Delay(10000);
                var completed = await Task.WhenAny(delay, _removeTask.Task);
                if (completed == delay)
                {
                    return result.AddErrorTokenIsCancelled("", "");
                }
                // The whole local result is replaced, so anything merged earlier, such as the
                // connection check, is discarded. The caller sees only what the server reported.
                result = await _removeTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }
            return result;
        }
        /// <summary>
        /// This has the same flow as `GetTitleListAsync`, with the reply held in `_getAllReport`.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTafsilNumberReport>>> GetAllReportAsync(CancellationToken token, string tranName)
        {
            var result = new ReturnedSaveFuncInfoWithValue<List<WebTafsilNumberReport>>();
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return result.AddErrorTokenIsCancelled();
                }
                result.AddReturnedValue(await CheckConnectionAsync());
                if (result.HasError)
                {
                    return result;
                }
                _getAllReport = new TaskCompletionSource<List<WebTafsilNumberReport>>();
                await Connection.SendAsync("GetAllReportAsync", token, tranName);

                var taskDelay = Task.Delay(10000);
                var completed = await Task.WhenAny(taskDelay, _getAllReport.Task);
                if (completed == taskDelay)
                {
                    return result.AddErrorTokenIsCancelled();
                }
                result.value = await _getAllReport.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }
            return result;
        }
        /// <summary>
        /// This looks up by `number` alone, without the status filter that `GetInfoAsync` takes.
        /// Its reply goes to `_getInfoTask`, so it never competes with `GetInfoAsync` for `_task`.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTafsilNumbers>>> GetInfoByCalcNumberAsync(long number, CancellationToken token, string tranName)
        {
            var result = new ReturnedSaveFuncInfoWithValue<List<WebTafsilNumbers>>();
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return result.AddErrorTokenIsCancelled();
                }
                result.AddReturnedValue(await CheckConnectionAsync());
                if (result.HasError)
                {
                    return result;
                }
                // This is a separate field from `_task`, which is why "OnGetInfoAsync" replies
                // cannot complete this request.
                _getInfoTask = new TaskCompletionSource<List<WebTafsilNumbers>>();
                await Connection.SendAsync("GetInfoByCalcNumberAsync", number, token, tranName);

                var taskDelay = Task.Delay(10000);
                var completed = await Task.WhenAny(taskDelay, _getInfoTask.Task);
                if (completed == taskDelay)
                {
                    return result.AddErrorTokenIsCancelled();
                }
                result.value = await _getInfoTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }
            return result;
        }
        /// <summary>
        /// `items` is passed straight into the send without being enumerated or checked here, so an
        /// empty or null sequence goes to the server as given.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebTafsilNumbers> items, short tryCount, CancellationToken token, string tranName)
        {
            var result = new ReturnedSaveFuncInfo();
            var semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return result.AddErrorTokenIsCancelled("", "");
                }
                result.AddReturnedValue(await CheckConnectionAsync());
                if (result.HasError)
                {
                    return result;
                }
                _saveRangeTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                await Connection.SendAsync("SaveRangeAsync", items, tryCount, token, tranName);
                var delay = Task.Delay(10000);
                var completed = await Task.WhenAny(delay, _saveRangeTask.Task);
                if (completed == delay)
                {
                    return result.AddErrorTokenIsCancelled("", "");
                }
                // As in `RemoveAsync`, the server's result object becomes the return value,
                // replacing the local one.
                result = await _saveRangeTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }
            return result;
        }
    }
}
