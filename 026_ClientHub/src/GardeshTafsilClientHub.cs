/*
 * Fetches WebGardeshTafsili rows over a SignalR hub connection; the rows arrive as a
 * GZip-compressed JSON byte array. InitializeConnectionAsync routes OnGetAllItems replies into
 * _getAllTask. GetAllAsync holds the shared connection semaphore, checks the token and the
 * connection, sends the filter and system, and waits up to 10 seconds. It then decompresses the
 * bytes and deserializes them into the result list.
 */
using System.Threading;
using PacketParser;
using PacketParser.BusinessLayer;
using Serilog;
using System.Threading.Tasks;
using System;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.AspNetCore.SignalR.Protocol;
using PacketParser.Compression;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using ILogger = Serilog.ILogger;

namespace ClientHub
{
    public class GardeshTafsilClientHub : RetriableHubConnection, IGardeshTafsilSignalRClient
    {
        public string ContextGuid { get; set ; }

        /// <summary>
        /// Holds the raw compressed reply; decoding happens in GetAllAsync, not in the handler.
        /// </summary>
        TaskCompletionSource<byte[]> _getAllTask;

        public GardeshTafsilClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {

                Connection.On<byte[]>("OnGetAllItems", (e) =>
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
        /// The hub arguments are sent in the order filter, system, tranName, token, with tranName
        /// ahead of token.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<WebGardeshTafsili>>> GetAllAsync(GardeshTafsiliFilter filter, EnSystem system, string tranName, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<WebGardeshTafsili>>();

            bool semaphoreHasBeenTaken = false;
            try
            {

                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                // Only cancellation is tested before sending; IsDisposed is consulted only in
                // finally.
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }

                ret.AddReturnedValue(await CheckConnectionAsync());
                if (ret.HasError)
                {
                    return ret;
                }

                _getAllTask = new TaskCompletionSource<byte[]>();
                await Connection.SendAsync("GetAllAsync", filter, system, tranName, token);
                // Waits 10000 ms for the reply; the delay ignores the token.
                Task delayTask = Task.Delay(10000);
                if (await Task.WhenAny(delayTask, _getAllTask.Task) == delayTask)
                {

                    return ret.AddErrorTokenIsCancelled("token is Cancelled!");
                }

                // Decompresses first, then parses the JSON into the list. A payload that fails
                // either step throws, and the catch turns the exception into an error in ret.
                var ReceivedData = Json.FromJson<System.Collections.Generic.List<WebGardeshTafsili>>(await GZip.Decompress(await _getAllTask.Task));
                ret.value = ReceivedData;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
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
    }
}
