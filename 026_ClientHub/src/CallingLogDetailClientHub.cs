/*
 * Request/reply client over a SignalR hub for calling-log detail records. Each request method
 * takes the base class's _connectionSemaphore, checks the connection, puts a fresh
 * TaskCompletionSource in its field, and sends a hub message. It then waits for whichever comes
 * first: the matching server callback or a fixed delay. InitializeConnectionAsync registers the
 * three callbacks that complete those sources, so it has to run before a request can get a reply.
 * Failures, timeouts and cancellation come back as error entries on ReturnedSaveFuncInfo values
 * rather than as thrown exceptions.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Filters.Crm;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub
{
    public class CallingLogDetailClientHub : RetriableHubConnection, ICallingLogDetailSignalRClient
    {
        /// <summary>
        /// Pending-reply slots, one per request kind. A request method puts a new source in its
        /// slot before sending, and the matching handler completes whatever source the slot holds
        /// when the reply arrives.
        /// </summary>
        private TaskCompletionSource<List<WebCallingLogDetail>> _getAllTask;
        private TaskCompletionSource<WebCallingLogDetail> _getTask;
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;


        public string ContextGuid { get; set; }


        public CallingLogDetailClientHub(string contextGuid,
                                         string endPointUrl,
                                         ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The null check covers a reply that arrives before any request has made a source.
                // TrySetResult does nothing when the source is already completed, so a duplicate
                // reply is dropped.
                Connection.On("OnGetAllByFilter", (List<WebCallingLogDetail> e) =>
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

                Connection.On("OnGetAsync", (WebCallingLogDetail e) =>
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

                Connection.On("OnSaveAsync", (ReturnedSaveFuncInfo e) =>
                {
                    try
                    {
                        _saveTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                // A failure while registering a handler is only logged, and the method still
                // reports completion, so that reply kind will then never complete its source.
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebCallingLogDetail>>> GetAllAsync(CallingLogDetailFilter filter, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<List<WebCallingLogDetail>> ret = new ReturnedSaveFuncInfoWithValue<List<WebCallingLogDetail>>();
            bool semaphoreHasBeenTaken = false;
            try
            {
                // If the token is cancelled while waiting, WaitAsync throws into the catch below,
                // and semaphoreHasBeenTaken stays false so finally releases nothing.
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                // Even once the semaphore is held, a disposed client or a cancelled token ends the
                // call with the cancellation error before anything is sent.
                if (IsDisposed || token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // Any error from the connection check is merged into ret and stops the call before
                // the send.
                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                    return ret;

                // The source is made before the send so that a fast reply finds this request's
                // source and not the previous, already completed one, which would leave this call
                // waiting out the full delay.
                _getAllTask = new TaskCompletionSource<List<WebCallingLogDetail>>();
                await Connection.SendAsync("GetAllByFilterAsync", filter, token, tranName);
                // Waits up to 20 seconds for the list, while the other two methods wait 10
                // seconds. The delay is not tied to token.
                var delayTask = Task.Delay(20000);

                var completeTask = await Task.WhenAny(delayTask, _getAllTask.Task);

                // A timeout returns the same cancellation error as a cancelled token, and
                // ret.value is left unset.
                if (completeTask == delayTask)
                    return ret.AddErrorTokenIsCancelled();

                // The task has already completed at this point, so the await only unwraps the
                // list.
                ret.value = await _getAllTask.Task;
            }
            catch (Exception ex)
            {
                // Exceptions from WaitAsync, CheckConnectionAsync or SendAsync are logged and
                // recorded in ret instead of escaping to the caller.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The semaphore is released only if this call took it and the client has not been
                // disposed meanwhile.
                if (semaphoreHasBeenTaken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebCallingLogDetail>> GetAsync(string uuid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebCallingLogDetail> ret = new ReturnedSaveFuncInfoWithValue<WebCallingLogDetail>();
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                    return ret;

                _getTask = new TaskCompletionSource<WebCallingLogDetail>();
                await Connection.SendAsync("GetAsync", uuid, token, tranName);

                // A single record gets a 10-second window. For example, a reply at 12 seconds is
                // too late, the call returns the cancellation error, and the late reply goes to
                // the stale source.
                var delayTask = Task.Delay(10000);

                var completeTask = await Task.WhenAny(delayTask, _getTask.Task);

                if (completeTask == delayTask)
                    return ret.AddErrorTokenIsCancelled();

                ret.value = await _getTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebCallingLogDetail callDet,
                                                          short tryCount,
                                                          CancellationToken token,
                                                          string tranName)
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

                // Same order as the other requests: the slot is replaced before the send, under
                // the semaphore.
                _saveTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                await Connection.SendAsync("SaveAsync", callDet, token, tranName);
                var delay = Task.Delay(10000);

                var completeTask = await Task.WhenAny(delay, _saveTask.Task);

                if (completeTask == delay)
                    return res.AddErrorTokenIsCancelled();

                // On success the server's ReturnedSaveFuncInfo is returned as it is, so res only
                // carries the error paths.
                return await _saveTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Same release rule as GetAllAsync: only when taken and only while not disposed.
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }


            return res;
        }


    }
}
