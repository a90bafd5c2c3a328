/*
 * Saves ticket detail rows and reads them back over a SignalR hub, either by master guid or by
 * filter. InitializeConnectionAsync binds three reply messages to three TaskCompletionSource
 * fields. Each request method assigns a fresh source, calls its hub method and waits up to 10
 * seconds for the bound handler to complete that source. Every send comes after the semaphore,
 * disposal, cancellation and connection checks, and errors come back in the result object instead
 * of being thrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Serilog;
using Microsoft.AspNetCore.SignalR.Client;

namespace ClientHub
{
    public class TicketDetailClientHub : RetriableHubConnection, ITicketDetailSignalRClient
    {
        public string ContextGuid { get; set; }
        public  TicketDetailClientHub(string contextGuid,string endPointUrl, ILogger logger)
            : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // OnSaveResponse delivers a whole ReturnedSaveFuncInfo, and SaveAsync returns it
                // as its own result.
                Connection.On<ReturnedSaveFuncInfo>("OnSaveResponse", e =>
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

                Connection.On<List<WebTicketDet>>("OnGetAllItems", e =>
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
                // The filtered query calls GetAllByFilterAsync on the hub but is answered by
                // OnGetAllByFilterResponseAsync, which completes _getAll and not _getAllTask.
                Connection.On<List<WebTicketReport>>("OnGetAllByFilterResponseAsync", e =>
                {
                    try
                    {
                        _getAll?.TrySetResult(e);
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


        TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;
        /// <summary>
        /// Unlike the read methods, this one lets the hub's ReturnedSaveFuncInfo replace res
        /// outright, so the save's outcome is exactly what the hub reported.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebTicketDet item, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            // True only after WaitAsync succeeds, so a cancelled wait skips the release in
            // finally.
            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();


                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                _saveTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();
                await Connection.SendAsync("SaveAsync", item, token, tranName);
                // A timeout only stops the wait and sends nothing to the hub, so a save reported
                // here as cancelled may still have been stored.
                var delayTask = Task.Delay(10000);
                if (await Task.WhenAny(delayTask, _saveTask.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();
                // If the hub sends null, res becomes null and the method returns null.
                res = await _saveTask.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionSemaphore.Release();
            }

            return res;
        }

        TaskCompletionSource<List<WebTicketDet>> _getAllTask;
        /// <summary>
        /// The two GetAllAsync overloads differ by argument: a Guid lists the detail rows under one
        /// master, while a TicketDetFilter asks for report rows. Each overload has its own source
        /// field, so their replies stay apart.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketDet>>> GetAllAsync(Guid masterGuid, CancellationToken token,
           string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebTicketDet>>();
            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();


                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;
                _getAllTask = new TaskCompletionSource<List<WebTicketDet>>();
                await Connection.SendAsync("GetAllAsync", masterGuid, token, tranName);
                var delayTask = Task.Delay(10000);
                if (await Task.WhenAny(delayTask, _getAllTask.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();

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
                    _connectionSemaphore.Release();
            }

            return res;
        }


        TaskCompletionSource<List<WebTicketReport>> _getAll;
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>> GetAllAsync(TicketDetFilter filter, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>();
            // Same guard as semaphoreHasBeenTaken in the other methods, so finally releases only a
            // slot this call acquired.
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
                _getAll = new TaskCompletionSource<List<WebTicketReport>>();
                await Connection.SendAsync("GetAllByFilterAsync", filter, token, tranName);
                var delayTask = Task.Delay(10000);
                // On timeout the cancelled error is returned and value is left at its default.
                if (await Task.WhenAny(delayTask, _getAll.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();
                res.value = await _getAll.Task;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Exceptions here are logged and given to the result, the same as in the other
                // methods.
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (semaphorHasBeenToken)
                    _connectionSemaphore.Release();
            }

            return res;
        }
    }

}
