/*
 * Requests order reports over a SignalR hub connection, pairing each sent call with a reply pushed
 * back by the server. Two TaskCompletionSource fields, one per request kind, are replaced on each
 * call and completed by the handlers set up in InitializeConnectionAsync. Both request methods
 * hold the shared _connectionSemaphore while they check the connection, send the call and wait up
 * to 10 seconds for the reply. Timeouts and cancellation return an error result, while exceptions
 * are logged and rethrown to the caller.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.Order;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace ClientHub.AccountingHubs.Order
{
    public class OrderClientHub : RetriableHubConnection, IOrderSignalRClient
    {
        /// <inheritdoc />
        public OrderClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            this.ContextGuid = contextGuid;
        }

        public string ContextGuid { get; set; }

        /// <inheritdoc />
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The reply named OnGetLastOrderByTafsilGuidAsync completes _getTask, so the reply
                // name and the field name differ; the null check covers a reply that arrives
                // before the first request.
                Connection.On<WebOrderReport>("OnGetLastOrderByTafsilGuidAsync", e =>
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
                Connection.On<List<WebOrderReport>>("OnGetAllAsync", e =>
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
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            return Task.CompletedTask;
        }


        /// <summary>
        /// _getTask serves GetLastOrderByTafsilGuidAsync and _getAllTask serves GetAllAsync, so the
        /// two request kinds never share a source.
        /// </summary>
        private TaskCompletionSource<WebOrderReport> _getTask;
        private TaskCompletionSource<List<WebOrderReport>> _getAllTask;

        /// <summary>
        /// Sends tafsilGuid and orderType and returns the last matching order report, or an error
        /// result on cancellation, connection failure or a 10-second timeout.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebOrderReport>> GetLastOrderByTafsilGuidAsync(Guid tafsilGuid,
            Document orderType, System.Threading.CancellationToken token, string tranName
        )
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebOrderReport>();

            var semaphoreHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenToken = true;
                // Only the token is checked after the wait, before the connection check and the
                // send.
                if (token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await this.CheckConnectionAsync());
                if (res.HasError)
                    return res;


                _getTask = new TaskCompletionSource<WebOrderReport>();

                await Connection.SendAsync("GetLastOrderByTafsilGuidAsync", tafsilGuid, orderType, token, tranName);

                // The delay does not observe token, so once the call is sent it waits for the
                // reply or 10000 ms, whichever finishes first.
                var delay = Task.Delay(10000);
                var result1 = await Task.WhenAny(delay, _getTask.Task);
                if (result1 == delay)
                    return res.AddErrorTokenIsCancelled();

                res.value = await _getTask.Task;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // The exception is rethrown after logging; the finally block still releases the
                // semaphore first if it was acquired.
                throw;
            }
            finally
            {
                if (semaphoreHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }

            return res;
        }

        /// <summary>
        /// Same flow as GetLastOrderByTafsilGuidAsync, sending an OrderFilter and returning the
        /// list from the OnGetAllAsync reply.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebOrderReport>>> GetAllAsync(OrderFilter filter,
            System.Threading.CancellationToken token, string tranName
        )
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebOrderReport>>();

            var semaphoreHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenToken = true;
                if (token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await this.CheckConnectionAsync());
                if (res.HasError)
                    return res;


                _getAllTask = new TaskCompletionSource<List<WebOrderReport>>();

                await Connection.SendAsync("GetAllAsync", filter, token, tranName);

                var delay = Task.Delay(10000);
                var result1 = await Task.WhenAny(delay, _getAllTask.Task);
                if (result1 == delay)
                    return res.AddErrorTokenIsCancelled();

                res.value = await _getAllTask.Task;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
            finally
            {
                if (semaphoreHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }

            return res;
        }
    }
}
