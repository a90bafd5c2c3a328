/*
 * Sends ticket requests to a SignalR hub and turns each reply back into a return value for the
 * caller. InitializeConnectionAsync registers one handler per reply name, and each handler
 * completes the TaskCompletionSource field that matches its request. A request method takes the
 * inherited _connectionSemaphore and checks the connection. It then puts a fresh completion source
 * in its field, sends the hub call, and races that source against a ten-second timer. Handlers
 * must be registered before any request, or no reply ever completes the source and every call ends
 * at the timeout.
 */
using Ninject;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Filters;
using Microsoft.AspNetCore.SignalR.Client;

namespace ClientHub
{
    public class TicketClientHub : RetriableHubConnection, ITicketSignalRClient
    {
        /// <summary>
        /// Each of these four fields holds the completion source of the request now waiting for its
        /// reply. A request method replaces it before sending, so a handler always completes
        /// whichever source is current when the reply arrives.
        /// </summary>
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;
        private TaskCompletionSource<ReturnedSaveFuncInfo> _changeStatusTask;
        private TaskCompletionSource<List<WebTicketReport>> _getAllTask;
        private TaskCompletionSource<WebTicket> _getTask;


        /// <summary>
        /// Set by the constructor and writable later; none of the request methods here send it to
        /// the hub.
        /// </summary>
        public string ContextGuid { get; set; }

        public TicketClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Maps the reply names to fields: OnSaveResponse to _saveTask, OnGetAllItems to
        /// _getAllTask, OnGetItem to _getTask and OnChangeStatusResponse to _changeStatusTask.
        /// Registration is synchronous, so the method returns an already completed task.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<ReturnedSaveFuncInfo>("OnSaveResponse", (e) =>
                {
                    try
                    {
                        // With ?. a reply that arrives before any save request is dropped.
                        // TrySetResult returns false instead of throwing when the source is
                        // already completed, so a second reply for one request is ignored.
                        _saveTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                Connection.On<List<WebTicketReport>>("OnGetAllItems", (e) =>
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

                Connection.On<WebTicket>("OnGetItem", (e) =>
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

                Connection.On<ReturnedSaveFuncInfo>("OnChangeStatusResponse", (e) =>
                  {
                      try
                      {
                          _changeStatusTask?.TrySetResult(e);
                      }
                      catch (Exception ex)
                      {
                          Log.Error(ex, "");
                      }
                  });

            }
            catch (Exception ex)
            {
                // A failure while registering is only logged; the caller still gets a completed
                // task and cannot tell that handlers are missing.
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns the hub's own result object on a reply. It returns a cancellation error when the
        /// call is disposed, cancelled or times out, and the connection error when
        /// CheckConnectionAsync fails.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebTicket item, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();

            // The flag makes sure finally releases only a semaphore this call acquired. If the
            // token is already cancelled, WaitAsync throws, the catch records the exception and
            // nothing is released.
            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                // Checked after acquiring, because the wait for the semaphore may have lasted past
                // disposal or cancellation.
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                // Connection errors are merged into res and returned before any source is created,
                // so no handler waits on this call.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                {
                    return res;
                }


                // Created before SendAsync, so a reply that comes back quickly still finds a
                // source to complete, and no completed source from an earlier save is reused.
                _saveTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();

                await Connection.SendAsync("SaveAsync", item, token, tranName);
                // The timer starts only after SendAsync returns, so the ten seconds cover waiting
                // for the reply. The timer does not watch the token.
                var delayTask = Task.Delay(10000);

                // A timeout is reported with the same cancellation error as a cancelled token. A
                // reply arriving later can still complete this source unless a newer request has
                // replaced it.
                if (await Task.WhenAny(delayTask, _saveTask.Task) == delayTask)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                // The whole result comes from the server, so the error state on res is replaced,
                // not merged.
                res = await _saveTask.Task;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Send failures and handler-side exceptions end up as errors in res instead of
                // propagating to the caller.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // After disposal the semaphore is left alone.
                if (semaphoreHasBeenTaken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }


            return res;
        }

        /// <summary>
        /// Same request pattern as SaveAsync, sending the filter. It goes straight from acquiring
        /// the semaphore to the connection check, and finally releases whenever the semaphore was
        /// taken.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>> GetAllAsync(TicketFilter filter, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>();
            var semaphoreHasBeenTaken = false;
            try
            {

                await _connectionSemaphore.WaitAsync(token);



                semaphoreHasBeenTaken = true;

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                {
                    return res;
                }

                _getAllTask = new TaskCompletionSource<List<WebTicketReport>>();

                await Connection.SendAsync("GetAllAsync", filter, token, tranName);
                var delayTask = Task.Delay(10000);

                if (await Task.WhenAny(delayTask, _getAllTask.Task) == delayTask)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));
                }

                // Only value is set; the error state stays as the connection check left it, which
                // had no error on this path.
                res.value = await _getAllTask.Task;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    _connectionSemaphore.Release();
                }
            }


            return res;
        }

        /// <summary>
        /// Fetches one ticket by guid; the OnGetItem handler completes _getTask with the ticket.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebTicket>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebTicket>();
            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                {
                    return res;
                }

                _getTask = new TaskCompletionSource<WebTicket>();

                await Connection.SendAsync("GetAsync", guid, token, tranName);
                var delayTask = Task.Delay(10000);

                if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));
                }

                // A null ticket from the hub is passed through as value without an error.
                res.value = await _getTask.Task;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }


            return res;
        }


        /// <summary>
        /// Sends the guid and new statusId. Like SaveAsync, it returns the hub's result object in
        /// place of res.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(Guid guid, short statusId, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();

            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                {
                    return res;
                }


                _changeStatusTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();

                await Connection.SendAsync("ChangeStatusAsync", guid, statusId, token, tranName);
                var delayTask = Task.Delay(10000);

                if (await Task.WhenAny(delayTask, _changeStatusTask.Task) == delayTask)
                {
                    return res.AddErrorTokenIsCancelled();
                }

                // The reply comes through OnChangeStatusResponse, which is a different reply name
                // from OnSaveResponse, so a save and a status change never complete each other's
                // source.
                res = await _changeStatusTask.Task;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }


            return res;
        }






    }
}
