/*
 * Relays customer operations to a SignalR hub as request/reply pairs. Each public method sends a
 * named hub call and then waits up to ten seconds for the server to invoke a matching "On..."
 * client method. InitializeConnectionAsync registers those client handlers. Each handler completes
 * the TaskCompletionSource that the matching request stored in a field just before sending. Every
 * request method holds the shared _connectionSemaphore from before its completion source is
 * created until after the reply or timeout. Cancellation, timeouts, connection errors and
 * exceptions are all returned inside the result object instead of being thrown.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Ninject;
using PacketParser.Connection.LowLevel.Accounting.Entities.Customer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace ClientHub.AccountingHubs.Customer
{
    public class CustomerClientHub : RetriableHubConnection, ICustomerSignalRClient
    {
        /// <summary>
        /// Pending reply for SaveAsync. SaveAsync replaces it on every call and the OnSaveAsync
        /// handler completes it.
        /// </summary>
        TaskCompletionSource<ReturnedSaveFuncInfo>  _saveTask;
        /// <summary>
        /// Pending reply for GetAsync, completed by the OnGetAsync handler.
        /// </summary>
        TaskCompletionSource<PacketParser.Entities.WebCus>  _getTask;
        /// <summary>
        /// Pending reply for GetByNameAsync, completed by the OnGetByNameAsync handler.
        /// </summary>
        TaskCompletionSource<PacketParser.Entities.WebCus>  _getByName;
        /// <summary>
        /// Pending reply for GetFromDatabaseAsync, completed by the OnGetFromDatabaseAsync handler.
        /// </summary>
        TaskCompletionSource<PacketParser.Entities.WebCus>  _getFromDatabase;
        /// <summary>
        /// Pending boolean reply for CheckUserNameAsync, completed by the OnCheckUserNameAsync
        /// handler.
        /// </summary>
        TaskCompletionSource<bool>  _checkUserNameTask;
        /// <summary>
        /// Set from the constructor argument; none of the request methods below send it to the hub.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// The endpoint URL and logger go to the base connection; only the context GUID is kept
        /// here.
        /// </summary>
        public CustomerClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Must run before any request can get a reply, because replies reach the waiting methods
        /// only through these handlers.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<ReturnedSaveFuncInfo>("OnSaveAsync", e =>
                {
                    try
                    {
                        // The ?. drops a reply that arrives before any SaveAsync call has created
                        // a source. TrySetResult ignores a second reply to a source that is
                        // already completed.
                        _saveTask?.TrySetResult(e);
                    }
                    catch (Exception err)
                    {
                        // Logging here keeps a handler failure from escaping into the connection's
                        // callback.
                        Log.Error(err , "");
                    }
                });

                Connection.On<PacketParser.Entities.WebCus>("OnGetAsync", e =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception err)
                    {
                        Log.Error(err , "");
                    }
                });

                Connection.On<PacketParser.Entities.WebCus>("OnGetByNameAsync", e =>
                {
                    try
                    {
                        _getByName?.TrySetResult(e);
                    }
                    catch (Exception err)
                    {
                        Log.Error(err , "");
                    }
                });

                Connection.On<PacketParser.Entities.WebCus>("OnGetFromDatabaseAsync", e =>
                {
                    try
                    {
                        _getFromDatabase?.TrySetResult(e);
                    }
                    catch (Exception err)
                    {
                        Log.Error(err , "");
                    }
                });

                Connection.On<bool>("OnCheckUserNameAsync", e =>
                {
                    try
                    {
                        _checkUserNameTask?.TrySetResult(e);
                    }
                    catch (Exception err)
                    {
                        Log.Error(err , "");
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(e , "");
            }

            // Registration is synchronous, so an already completed task is returned.
            return Task.CompletedTask;
        }

        /// <summary>
        /// The customer, the token and tranName are all sent to the hub as arguments of the
        /// "SaveAsync" call.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(PacketParser.Entities.WebCus Customer, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            // Records whether this call actually took the semaphore. If WaitAsync throws on
            // cancellation, the flag stays false and finally does not release a slot this call
            // never held.
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                // Checked again after the wait, because disposal or cancellation can happen while
                // the call is queued on the semaphore.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return
                        res.AddErrorTokenIsCancelled("", "");
                }

                // Merges the connection check into the result. On error the method returns before
                // anything is sent.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // A fresh source is stored before SendAsync, so a reply that arrives right after
                // the send finds it in place.
                _saveTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                await Connection.SendAsync("SaveAsync", Customer, token, tranName);

                // A fixed 10000 ms delay that does not depend on the token. On timeout the same
                // cancelled error as for the token is returned, and the source stays uncompleted
                // in the field.
                var timeOut = Task.Delay(10000); //wait for callback 
                if (await Task.WhenAny(timeOut, _saveTask.Task) == timeOut)
                {
                    return
                        res.AddErrorTokenIsCancelled("", "");
                }

                // Replaces the whole result with the server's, so messages merged earlier from
                // CheckConnectionAsync are not kept.
                res = await _saveTask.Task;
            }
            catch (Exception ex)
            {
                // Also catches the OperationCanceledException that WaitAsync(token) throws; it is
                // logged and merged into the result.
                Log.Error(ex , "");
                res.AddReturnedValue(ex , "");
            }
            finally
            {
                // The slot is released only if this call took it and the connection is not
                // disposed.
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<PacketParser.Entities.WebCus>> GetAsync(Guid cusGuid, CancellationToken token,
            string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<PacketParser.Entities.WebCus>();
            bool semaphorHasBeenToken = false;
            try
            {
                // Unlike the other methods, this wait takes no token, so cancellation is noticed
                // only after the semaphore is acquired.
                await _connectionSemaphore.WaitAsync();
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return
                        res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                _getTask = new TaskCompletionSource<PacketParser.Entities.WebCus>();
                await Connection.SendAsync("GetAsync", cusGuid, token, tranName);

                var timeOut = Task.Delay(10000); //wait for callback 
                if (await Task.WhenAny(timeOut, _getTask.Task) == timeOut)
                {
                    return
                        res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }

                // Only the value is set here, so any messages from the connection check stay in
                // the result.
                res.value = await  _getTask.Task;

            }
            catch (Exception ex)
            {
                Log.Error(ex , "");
                res.AddReturnedValue(ex , "");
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
        /// The first name, last name and GUID are sent in that order, followed by the token and
        /// tranName.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<PacketParser.Entities.WebCus>> GetByNameAsync(string firstName, string lastName, Guid guid, CancellationToken token,
            string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<PacketParser.Entities.WebCus>();
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return
                        res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // Created before sending, for the same reason as in SaveAsync.
                _getByName = new TaskCompletionSource<PacketParser.Entities.WebCus>();
                await Connection.SendAsync("GetByNameAsync", firstName, lastName, guid, token, tranName);

                // Same fixed ten-second wait; a timeout is reported as a cancellation.
                var timeOut = Task.Delay(10000); //wait for callback 
                if (await Task.WhenAny(timeOut, _getByName.Task) == timeOut)
                {
                    return
                        res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }

                res.value = await  _getByName.Task;

            }
            catch (Exception ex)
            {
                Log.Error(ex , "");
                res.AddReturnedValue(ex , "");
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
        /// Same flow as GetAsync, but it sends "GetFromDatabaseAsync" and waits on its own
        /// completion source.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<PacketParser.Entities.WebCus>> GetFromDatabaseAsync(Guid guid, CancellationToken token,
            string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<PacketParser.Entities.WebCus>();
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return
                        res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // Created before sending, so the OnGetFromDatabaseAsync handler has a source to
                // complete.
                _getFromDatabase = new TaskCompletionSource<PacketParser.Entities.WebCus>();
                await Connection.SendAsync("GetFromDatabaseAsync", guid, token, tranName);

                var timeOut = Task.Delay(10000); //wait for callback 
                if (await Task.WhenAny(timeOut, _getFromDatabase.Task) == timeOut)
                {
                    return
                        res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }

                res.value = await  _getFromDatabase.Task;

            }
            catch (Exception ex)
            {
                Log.Error(ex , "");
                res.AddReturnedValue(ex , "");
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
        /// Sends the GUID and user name, then returns the hub's boolean reply in the result's
        /// value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> CheckUserNameAsync(Guid guid, string userName, CancellationToken token,
            string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<bool>();
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return
                        res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                _checkUserNameTask = new TaskCompletionSource<bool>();
                await Connection.SendAsync("CheckUserNameAsync", guid, userName, token, tranName);

                var timeOut = Task.Delay(10000); //wait for callback 
                if (await Task.WhenAny(timeOut, _checkUserNameTask.Task) == timeOut)
                {
                    return
                        res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }

                // The boolean from the OnCheckUserNameAsync handler is stored without changing
                // earlier messages.
                res.value = await  _checkUserNameTask.Task;

            }
            catch (Exception ex)
            {
                Log.Error(ex , "");
                res.AddReturnedValue(ex , "");
            }
            finally
            {
                // Released here whichever path the method took after the wait succeeded, including
                // early returns and caught exceptions.
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }

            return res;
        }
    }
}
