/*
 * Requests compact customer records over a SignalR hub connection and turns each reply, which the
 * server delivers as a separate callback, into an awaited result. InitializeConnectionAsync
 * registers three reply handlers, and each one completes its own TaskCompletionSource field. Each
 * request method follows the same steps: take the shared connection semaphore, reject a disposed
 * hub or cancelled token, run the connection check, replace its field with a fresh source, send
 * the hub call, and race the reply against a fixed delay. The semaphore is held from before the
 * source is created until after the reply or timeout.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using Serilog;
using PacketParser.Entities;
using Microsoft.AspNetCore.SignalR.Protocol;
using PacketParser.Filters.Customer;


using PacketParser.Connection.LowLevel;

namespace ClientHub


{
    /// <summary>
    /// Callers receive every outcome inside the returned result object, never as an exception:
    /// cancellation, a failed connection check, a timeout and any thrown exception each become an
    /// error entry.
    /// </summary>
    public class CustomerCompactClientHub : RetriableHubConnection,ICustomerCompactSignalRClient
    {
        /// <summary>
        /// Pending reply for GetAsync, completed by the OnGetItem handler. It stays null until the
        /// first GetAsync, so a reply that arrives before then is dropped by the null-conditional
        /// call.
        /// </summary>
        TaskCompletionSource<WebCusCompact> _getTask;
        /// <summary>
        /// Pending reply for the list overload of GetAllAsync, completed by OnGetAllAsync.
        /// </summary>
        TaskCompletionSource<List<WebCusCompact>> _getAllTask;
        /// <summary>
        /// Pending reply for the filter overload. It is a separate field from _getAllTask, so each
        /// overload's reply reaches only its own waiter even though both carry the same list type.
        /// </summary>
        TaskCompletionSource<List<WebCusCompact>> _getAllByFilter;
        public string ContextGuid { get; set; }
        public CustomerCompactClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Registers the reply handlers on Connection and finishes synchronously. The handlers must
        /// exist before any request is sent, or a reply would have no handler to complete its
        /// source.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {


            try
            {
           

                Connection.On<WebCusCompact>("OnGetItem", (e) =>
                {
                    try
                    {
                        // TrySetResult ignores a second reply for a source that is already
                        // complete instead of throwing. A reply is matched to whichever source is
                        // current when it arrives.
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });

                Connection.On<List<WebCusCompact>>("OnGetAllAsync", (e) =>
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
                Connection.On<List<WebCusCompact>>("OnGetAllByFilterAsync", (e) =>
                {
                    try
                    {
                        _getAllByFilter?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                });
              

            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
            }

            return Task.CompletedTask;
        }

        

        public async Task<ReturnedSaveFuncInfoWithValue<WebCusCompact>> GetAsync(Guid guid, List<Guid> lstMoeinGuids,
            CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebCusCompact>();
            // Set only after WaitAsync succeeds, so finally never releases a semaphore this call
            // did not acquire, for example when WaitAsync throws on a cancelled token.
            bool semaphoreHasBeenTaken = false;
            try
            {
                
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                // Checked after acquiring because the wait may be long; a hub disposed or token
                // cancelled in the meantime ends the call with the cancelled error.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }

                // Folds the connection check's outcome into ret; any error it carries stops the
                // call before anything is sent.
                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                {
                    return ret;
                }

               

                // Created before SendAsync so that a fast reply already finds the new source to
                // complete.
                _getTask = new TaskCompletionSource<WebCusCompact>();

                await Connection.SendAsync("GetAsync", guid,lstMoeinGuids,  token, tranName);

                // Gives the server 10000 ms, that is 10 seconds. The delay does not take the
                // token, so cancelling after this point does not shorten the wait.
                Task delayTask = Task.Delay(10000);

                // If the delay finishes first, WhenAny returns delayTask and the call reports the
                // same cancelled error used for a cancelled token. The source is left pending, and
                // a later reply completes it with no one awaiting.
                if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }

                // The task is already complete here, so this await only unwraps the value.
                ret.value = await _getTask.Task;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue((exception));
            }
            finally
            {
                // Released only when this call acquired it and the hub is not disposed.
                if (semaphoreHasBeenTaken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }

            return ret;
        }


        /// <summary>
        /// Same flow as GetAsync, sending the guid list and an optional status and waiting for
        /// OnGetAllAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebCusCompact>>> GetAllAsync(List<Guid> lstMoeinGuids, bool? status, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebCusCompact>>();
            bool semaphoreHasBeenTaken = false;
            try
            {

                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }

                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                {
                    return ret;
                }

                _getAllTask = new TaskCompletionSource<List<WebCusCompact>>();

                await Connection.SendAsync("GetAllAsync", lstMoeinGuids,status, token, tranName);
                
                Task delayTask = Task.Delay(10000);

                if (await Task.WhenAny(delayTask, _getAllTask.Task) == delayTask)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }

                ret.value = await _getAllTask.Task;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue((exception));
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

        /// <summary>
        /// Filter overload: same flow, but the reply arrives through OnGetAllByFilterAsync and the
        /// wait is 20000 ms, twice that of the other requests.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebCusCompact>>> GetAllAsync(CustomerCompactFilter filter, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebCusCompact>>();
            bool semaphoreHasBeenTaken = false;
            try
            {

                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }

                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                {
                    return ret;
                }

                _getAllByFilter = new TaskCompletionSource<List<WebCusCompact>>();

                await Connection.SendAsync("GetAllByFilterAsync", filter, token, tranName);

                Task delayTask = Task.Delay(20000);

                if (await Task.WhenAny(delayTask, _getAllByFilter.Task) == delayTask)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }

                ret.value = await _getAllByFilter.Task;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue((exception));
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
    }
}
