/*
 * Fetches one WebKol record over a SignalR hub connection as a request and reply. GetAsync sends
 * "GetAsync" to the server and then waits for the server to push the answer back through the
 * "OnGetAsync" handler that InitializeConnectionAsync registers. The two methods meet through the
 * _getTask field: GetAsync creates a new one before each send, and the handler completes it. The
 * base class's _connectionSemaphore is held from before the send until the reply or the timeout,
 * so one request at a time owns that field.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Kol;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs.Kol
{
    public class KolClientHub : RetriableHubConnection, IKolSignalRClient
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Completion source for the request in flight. It stays null until the first GetAsync, and
        /// the handler's null check drops replies that arrive before then.
        /// </summary>
        private TaskCompletionSource<WebKol> _getTask;
        public KolClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<WebKol>("OnGetAsync", e =>
                {
                    try
                    {
                        // TrySetResult ignores a second reply for a source that is already
                        // completed instead of throwing.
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

        public async Task<ReturnedSaveFuncInfoWithValue<WebKol>> GetAsync(Guid guid,CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebKol>();
            // Set only once WaitAsync has returned, so the finally block releases only a slot this
            // call actually took. A cancelled wait throws before this line.
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token).ConfigureAwait(false);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();
                res.AddReturnedValue(await CheckConnectionAsync().ConfigureAwait(false));
                if (res.HasError)
                    return res;

                _getTask = new TaskCompletionSource<WebKol>();
                await Connection.SendAsync("GetAsync", guid, token, tranName);
                // The 10-second limit is not linked to token. If the delay wins, the call reports
                // the cancelled-token error even though no token fired.
                var delay = Task.Delay(10000);
                if (await Task.WhenAny(delay, _getTask.Task) == delay)
                    return res.AddErrorTokenIsCancelled();
                res.value = await _getTask.Task;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                    _connectionSemaphore.Release();
            }

            return res;
        }
    }
}
