using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;

namespace ClientHub
{
    /// <summary>
    /// Replies come back as separate hub events with no request id. Each call therefore parks its
    /// TaskCompletionSource in a field, and the shared semaphore keeps one request in flight at a
    /// time.
    /// </summary>
    public class TafsilGroupClientHub : RetriableHubConnection, ITafsilGroupSignalRClient
    {
        #region Constructors
        public string ContextGuid { get; set; }

        public TafsilGroupClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion
        
        #region TempResults
        /// <summary>
        /// Each field holds the result slot of the request now waiting; the next call replaces it.
        /// </summary>
        private TaskCompletionSource<List<WebTafsilGroup>> _getAllTask;
        private TaskCompletionSource<WebTafsilGroup> _getTask;
        #endregion
        
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Handlers only complete the current slot. The null check covers a reply that
                // arrives before any request. TrySetResult ignores a second reply to a finished
                // slot instead of throwing.
                Connection.On<List<WebTafsilGroup>>("OnGetAllItems", (e) =>
                {
                    try
                    {
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }
                });

                Connection.On<WebTafsilGroup>("OnGetAsync", (e) =>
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
            // Registration is synchronous, so there is nothing to await.
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebTafsilGroup>>> GetAllAsync(
            bool? status, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebTafsilGroup>>();
            // WaitAsync can throw on cancellation before the slot is taken. The flag keeps finally
            // from releasing a slot this call never held.
            var semaphoreHasBeenTaken = false;
            try
            {
                /// Jodvale entezar baraye ersale request, chon momkene ba Task.Delay gire kon va cancell anjam bede
                /// ke momkene yek TafsilGroup ro Select kone dar hale entezare jadvale mored nazar bashi
                /// age CancellationToken neshoon nade fori unlock mishe va mitoone Select ro shoroo kone
                /// age cancell shode bashe wait karesh tamom mishe biroon
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                
                // Checked again after acquiring, since the hub may have been disposed or the token
                // cancelled during the wait.
                if (this.IsDisposed  || token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!");
                }
                
                res.AddReturnedValue(await base.CheckConnectionAsync());
                if (res.HasError)
                    return res;

                _getAllTask = new TaskCompletionSource<List<WebTafsilGroup>>();

                //send request
                await Connection.SendAsync("GetAllAsync", status, token, tranName);

                //wait for response
                // 10 * 1000 ms is ten seconds. The token does not shorten this wait, and a timeout
                // returns the same cancelled error as a cancelled token.
                var delayTask = Task.Delay(10 * 1000);
                var winner = await Task.WhenAny(delayTask, _getAllTask.Task);
                if (winner == delayTask)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!");
                }
                // The task has already completed here, so this only reads its value.
                res.value = await _getAllTask.Task;
            }
            catch (Exception e)
            {
                // Failures are logged and returned in the result rather than thrown.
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

        /// <summary>
        /// Same flow as GetAllAsync, answered by the OnGetAsync event.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebTafsilGroup>> GetAsync(Guid guid,
            CancellationToken token,string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebTafsilGroup>();
            var semaphoreHasBeenTaken = false;
            try
            {
                /// Jodvale entezar baraye ersale request, chon momkene ba Task.Delay gire kon va cancell anjam bede
                /// ke momkene yek TafsilGroup ro Select kone dar hale entezare jadvale mored nazar bashi
                /// age CancellationToken neshoon nade fori unlock mishe va mitoone Select ro shoroo kone
                /// age cancell shode bashe wait karesh tamom mishe biroon
                await _connectionSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;
                
                if (this.IsDisposed  || token.IsCancellationRequested)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!");
                }
                
                res.AddReturnedValue(await base.CheckConnectionAsync());
                if (res.HasError)
                    return res;

                _getTask = new TaskCompletionSource<WebTafsilGroup>();

                //send request
                await Connection.SendAsync("GetAsync", guid, token, tranName);

                //wait for response
                var delayTask = Task.Delay(10 * 1000);
                var winner = await Task.WhenAny(delayTask, _getTask.Task);
                if (winner == delayTask)
                {
                    return res.AddErrorTokenIsCancelled("token is Cancelled!");
                }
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
