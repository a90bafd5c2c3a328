using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub
{
    /// <summary>
    /// Fetches print data for one document. As in the other hubs, one request runs at a time, and
    /// its reply is matched only through the _getTask field.
    /// </summary>
    public class SanadPrintClientHub: RetriableHubConnection, ISanadPrintSignalRClient
    {
        #region Constructor
        public string ContextGuid { get; set; }

        public SanadPrintClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region TempResult

        private TaskCompletionSource<WebSanadPrint> _getTask;

        #endregion

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The reply event here is OnGetItem, and it must match the name the server sends.
                // TrySetResult ignores a repeated reply.
                Connection.On<WebSanadPrint>("OnGetItem", (e) =>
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
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<WebSanadPrint>> GetAsync(Guid asGuid,
            Document asType, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebSanadPrint>();
            var semaphoreHasBeenTaken = false;
            try
            {
                /// Jodvale entezar baraye ersale request, chon momkene ba Task.Delay gire kon va cancell anjam bede
                /// ke momkene yek SanadPrint ro Select kone dar hale entezare jadvale mored nazar bashi
                /// age CancellationToken neshoon nade fori unlock mishe va mitoone Select ro shoroo kone
                /// age cancell shode bashe wait karesh tamom mishe biroon
                await _connectionSemaphore.WaitAsync(token);
                // Set only after the wait succeeds, so a cancelled wait skips the release in
                // finally.
                semaphoreHasBeenTaken = true;
                
                if (this.IsDisposed  || token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!");
                }

                // Merges the outcome of the connection check into res; any error stops the call
                // before sending.
                res.AddReturnedValue(await base.CheckConnectionAsync());
                if (res.HasError)
                    return res;

                _getTask = new TaskCompletionSource<WebSanadPrint>();
                //send request
                await Connection.SendAsync("GetAsync", asGuid, asType, token, tranName);

                //wait for response
                // Ten seconds. The token is not part of this wait, and a timeout yields the same
                // cancelled-token error as a cancelled request.
                var delayTask = Task.Delay(10 * 1000);
                var winner = await Task.WhenAny(delayTask, _getTask.Task);
                if (winner == delayTask)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!");
                }
                // Already completed at this point, so this only reads the value.
                res.value = await _getTask.Task;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionSemaphore.Release();
            }

            return res;

        }

    }
}
