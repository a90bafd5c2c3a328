/*
 * Sends ticket-part requests to a SignalR hub: a list filtered by an optional status, or a single
 * part by guid. InitializeConnectionAsync registers handlers for OnGetAllItems and OnGetItem, and
 * each completes its matching completion source field. Each request method holds the inherited
 * _connectionSemaphore while it checks the connection, creates a fresh source, sends the hub call
 * and waits up to ten seconds for the reply.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub
{
    public class TicketPartClientHub : RetriableHubConnection, ITicketPartSignalRClient
    {
        /// <summary>
        /// Replaced by the matching request before each send and completed by the handler, so a
        /// reply always lands in the source of the latest request.
        /// </summary>
        private TaskCompletionSource<List<WebTicketPart>> _getAllTask;
        private TaskCompletionSource<WebTicketPart> _getTask;


        /// <summary>
        /// Stored by the constructor only; neither request sends it.
        /// </summary>
        public string ContextGuid { get; set; }

        public TicketPartClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Must run before any request; otherwise replies are never routed to a source and each
        /// call ends with the timeout error. A registration failure is logged, and a completed task
        /// is still returned.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {


                Connection.On<List<WebTicketPart>>("OnGetAllItems", (e) =>
                {
                    try
                    {
                        // TrySetResult ignores a reply for a source that is already completed, and
                        // ?. drops a reply when no request has run yet.
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                Connection.On<WebTicketPart>("OnGetItem", (e) =>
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


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }


        /// <summary>
        /// The status is forwarded as sent, so a null status reaches the hub as null. The list from
        /// the reply becomes value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketPart>>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebTicketPart>>();
            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                // A cancelled or disposed state found after the semaphore wait ends the call
                // before anything is sent.
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                {
                    return res;
                }

                _getAllTask = new TaskCompletionSource<List<WebTicketPart>>();

                await Connection.SendAsync("GetAllAsync", status, token, tranName);
                var delayTask = Task.Delay(10000);

                // The ten-second timer starts after SendAsync returns. If it wins, the call
                // returns a cancellation error even though the token was not cancelled.
                if (await Task.WhenAny(delayTask, _getAllTask.Task) == delayTask)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));
                }

                res.value = await _getAllTask.Task;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The release is skipped when the semaphore was never acquired, for example when
                // WaitAsync threw on a cancelled token, and after disposal.
                if (semaphoreHasBeenTaken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }


            return res;
        }

        /// <summary>
        /// Fetches one part by guid through the OnGetItem reply, with the same semaphore, timeout
        /// and error handling as GetAllAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebTicketPart>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebTicketPart>();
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

                _getTask = new TaskCompletionSource<WebTicketPart>();

                await Connection.SendAsync("GetAsync", guid, token, tranName);
                var delayTask = Task.Delay(10000);

                if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!", nameof(CancellationToken));
                }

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



    }
}
