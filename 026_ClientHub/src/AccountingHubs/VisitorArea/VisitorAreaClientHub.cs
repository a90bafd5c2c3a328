/*
 * Sends visitor-area requests over a hub connection inherited from RetriableHubConnection and
 * waits for the server to answer through a callback. InitializeConnectionAsync registers handlers
 * for the OnGetAllAsync and OnGetAsync callbacks. GetAllAsync and GetAsync each create a new
 * TaskCompletionSource, send the request, and wait up to ten seconds for the matching handler to
 * complete it. Each request method holds _connectionSemaphore from before the send until it
 * returns, and reports failures in its result object instead of throwing.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Connection.LowLevel.Accounting.Entities.VisitorArea;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs.VisitorArea
{
    #region Declations
    public class VisitorAreaClientHub : RetriableHubConnection, IVisitorAreaSignalRClient
    {
        #region Fields

        /// <summary>
        /// Holds the pending result of the latest GetAllAsync call. It must be a field because the
        /// OnGetAllAsync handler is registered once and completes whichever source is stored here
        /// when the answer arrives. _getTask plays the same part for GetAsync.
        /// </summary>
        TaskCompletionSource<List<WebVisitorArea>> _getAllTask;
        TaskCompletionSource<WebVisitorArea> _getTask;

        #endregion

        #region Properties

        public string ContextGuid { get; set; }

        #endregion

        #region Constructors

        public VisitorAreaClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        #endregion

        #region Methodes

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<List<WebVisitorArea>>("OnGetAllAsync", (webVisitorAreas) =>
                {
                    try
                    {
                        // TrySetResult ignores a second answer for a source that is already
                        // complete instead of throwing. The null-conditional covers a callback
                        // that arrives before any request has been made.
                        _getAllTask?.TrySetResult(webVisitorAreas);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                });
                Connection.On<WebVisitorArea>("OnGetAsync", (webVisitorArea) =>
                {
                    try
                    {
                        _getTask?.TrySetResult(webVisitorArea);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebVisitorArea>>> GetAllAsync(Guid? parentGuid, bool status, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<List<WebVisitorArea>> res = new ReturnedSaveFuncInfoWithValue<List<WebVisitorArea>>() { };
            bool semaphoreHasBeenTaken = false;
            try
            {
                // A token that is already cancelled, or becomes cancelled during the wait, makes
                // WaitAsync throw. The catch records the exception in res, and because the
                // semaphore was not taken, the finally releases nothing.
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                // The source is created before SendAsync, so an answer that arrives right after
                // the send already has a source to complete.
                _getAllTask = new TaskCompletionSource<List<WebVisitorArea>>() { };

                await Connection.SendAsync("GetAllAsync", parentGuid, status, token, tranName);

                // The ten-second limit is fixed and is not tied to the token. Example: if
                // OnGetAllAsync has not arrived 10000 ms after the send, the delay wins WhenAny,
                // and the call returns the same cancelled error as a cancelled token, with value
                // left unset.
                Task delayTask = Task.Delay(10000);

                if (await Task.WhenAny(delayTask, _getAllTask.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();

                res.value = await _getAllTask.Task;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                // The semaphore is released only when this call took it and the hub has not been
                // disposed in the meantime.
                if (semaphoreHasBeenTaken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;
        }
        /// <summary>
        /// Follows the same steps as GetAllAsync for a single area: it sends GetAsync, waits up to
        /// ten seconds for OnGetAsync to complete _getTask, and returns the area in value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebVisitorArea>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebVisitorArea> res = new ReturnedSaveFuncInfoWithValue<WebVisitorArea>() { };
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                _getTask = new TaskCompletionSource<WebVisitorArea>() { };

                await Connection.SendAsync("GetAsync", guid, token, tranName);

                Task delayTask = Task.Delay(10000);

                if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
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
                if (semaphoreHasBeenTaken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;
        }
        #endregion
    }
    #endregion
}
