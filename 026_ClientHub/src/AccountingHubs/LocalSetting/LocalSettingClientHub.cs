/*
 * Reads one string setting by key through a SignalR hub connection. GetAsync sends "GetAsync" and
 * then waits on _getTask, which the "OnGetAsync" handler registered by InitializeConnectionAsync
 * completes with the server's string. Each call takes the base class's _connectionSemaphore before
 * it creates _getTask and keeps it until the reply or the timeout, so one call at a time uses that
 * field.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.LocalSetting;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs.LocalSetting
{
    public class LocalSettingClientHub : RetriableHubConnection, ILocalSettingSignalRClient
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Holds the pending string reply. A null value means no request has been made yet, so the
        /// handler ignores any reply.
        /// </summary>
        private TaskCompletionSource<String> _getTask;
        public LocalSettingClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<string>("OnGetAsync", e =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAsync(string key,CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            // Records that WaitAsync succeeded, so finally does not release a slot that was never
            // taken.
            bool semophorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token).ConfigureAwait(false);
                semophorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                // The connection check's outcome is merged into res. If it reports an error,
                // nothing is sent and that error is returned.
                res.AddReturnedValue(await CheckConnectionAsync().ConfigureAwait(false));
                if (res.HasError)
                    return res;
                _getTask = new TaskCompletionSource<string>();
                await Connection.SendAsync("GetAsync", key, token, tranName);
                // 10 * 1000 ms is a 10-second wait. A timeout is reported with the same
                // cancelled-token error as real cancellation.
                var delayTask = Task.Delay(10 * 1000);
                if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
                    return res.AddErrorTokenIsCancelled();

                res.value = await _getTask.Task;
            }
            catch (Exception e)
            {
                // Any exception, including cancellation thrown by WaitAsync, is logged and folded
                // into res, so callers get a result instead of an exception.
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                if (semophorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }
            return res;
        }
    }
}
