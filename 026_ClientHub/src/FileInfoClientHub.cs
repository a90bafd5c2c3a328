/*
 * Lists and saves file records for an entity over a SignalR hub connection, pairing each hub call
 * with its reply callback through a TaskCompletionSource field. InitializeConnectionAsync
 * registers OnGetAllItems and OnSaveResponse, which complete _getTask and _saveTask. GetAllAsync
 * and SaveAsync each take the shared connection semaphore, create their source, send, and wait up
 * to 10 seconds. These methods test Connection.State directly instead of calling
 * CheckConnectionAsync, and they wait on the semaphore without the token.
 */
using PacketParser.Connection.LowLevel;
using PacketParser.BusinessLayer;
using Serilog;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading;
using PacketParser.Entities;
using System.Collections.Generic;
using Microsoft.AspNetCore.SignalR.Protocol;

namespace ClientHub
{
    public class FileInfoClientHub : RetriableHubConnection, IFileInfoSignalRClient
    {
        public string ContextGuid { get; set; }

        /// <summary>
        /// Pending list reply, replaced by each GetAllAsync call before it sends.
        /// </summary>
        TaskCompletionSource<List<WebFileInfo>> _getTask;
        /// <summary>
        /// Pending save reply; the server's ReturnedSaveFuncInfo becomes SaveAsync's whole result.
        /// </summary>
        TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;

        public FileInfoClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }


        public override Task InitializeConnectionAsync()
        {
            try
            {

                Connection.On<List<WebFileInfo>>("OnGetAllItems", (e) =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception,"");
                    }
                });

                Connection.On<ReturnedSaveFuncInfo>("OnSaveResponse", (e) =>
                {
                    try
                    {
                        // TrySetResult ignores a reply for a source that is already complete, so a
                        // duplicate reply does not throw.
                        _saveTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception,"");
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
        /// Gets the file records for entityGuid and part; justFromCache is passed to the hub
        /// unchanged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebFileInfo>>> GetAllAsync(Guid entityGuid, FileManagement_Parts part, bool justFromCache, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebFileInfo>>();
            bool semaphoreHasBeenTaken = false;
            try
            {
                // No token is passed here, so a caller cannot cancel while waiting for the
                // semaphore.
                await _connectionSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;

                // Only the Disconnected state is rejected. In any other state the call goes on to
                // SendAsync, and any exception it throws is logged and added to ret in the catch.
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    // StopAsync is awaited before the error is returned, while the semaphore is
                    // still held.
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                _getTask = new TaskCompletionSource<List<WebFileInfo>>();

                await Connection.SendAsync("GetAllAsync", entityGuid, part, justFromCache, token, tranName);

                Task delayTask = Task.Delay(10000);

                // After 10000 ms without a reply, the cancelled error is returned.
                if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }

                ret.value = await _getTask.Task;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                // Released whenever it was acquired; this class checks no IsDisposed flag here.
                if (semaphoreHasBeenTaken)
                {
                    _connectionSemaphore.Release();
                }
            }

            return ret;
        }

        /// <summary>
        /// Sends one record to be saved and returns the server's reply as the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebFileInfo item, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;

                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                _saveTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();

                await Connection.SendAsync("SaveAsync", item, token, tranName);
                Task delayTask = Task.Delay(10000);
                if (await Task.WhenAny(delayTask, _saveTask.Task) == delayTask)
                {
                    // On timeout, the cancelled error is added with empty message arguments.
                    return ret.AddErrorTokenIsCancelled("", "");
                }



                // Replaces ret entirely with the reply, so only what the server sent is returned
                // on success.
                ret = await _saveTask.Task;

            }
            catch (Exception exception)
            {
                Log.Error(exception,"");
                ret.AddReturnedValue(exception);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    _connectionSemaphore.Release();
                }
            }

            return ret;
        }

    }
}
