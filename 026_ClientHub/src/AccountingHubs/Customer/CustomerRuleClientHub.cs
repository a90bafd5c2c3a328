/*
 * Gets customer roles from a SignalR hub by the same request/reply pattern. GetAllAsync and
 * GetAsync each send a hub call and wait for a matching "On..." client handler, registered in
 * InitializeConnectionAsync, to complete the completion source held in a field. Each call takes
 * the shared connection semaphore, then checks disposal, cancellation and the connection. It then
 * stores a fresh source, sends, and waits up to ten seconds. Errors and timeouts come back in the
 * result object.
 */
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Connection.LowLevel.Accounting.Entities.Customer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;
using Serilog;

namespace ClientHub.AccountingHubs.Customer
{
    public class CustomerRuleClientHub : RetriableHubConnection, ICustomerRoleSignalRClient
    {
        /// <summary>
        /// Pending list reply for GetAllAsync, completed by the OnGetAllAsync handler.
        /// </summary>
        TaskCompletionSource<List<WebCustomerRole>> _getAllTask;
        /// <summary>
        /// Pending single-role reply for GetAsync, completed by the OnGetAsync handler.
        /// </summary>
        TaskCompletionSource<WebCustomerRole> _getTask;
        public string ContextGuid { get; set; }

        /// <summary>
        /// Stores the context GUID; the endpoint and logger go to the base connection.
        /// </summary>
        public CustomerRuleClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<List<WebCustomerRole>>("OnGetAllAsync", e =>
                {
                    try
                    {
                        // The ?. drops a list that arrives before any GetAllAsync call has created
                        // a source, and TrySetResult ignores duplicate replies.
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception err)
                    {
                        Log.Error(err , "");
                    }
                });
                Connection.On<WebCustomerRole>("OnGetAsync", e =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception err)
                    {
                        Log.Error(err , "");
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(e , "");
            }

            return Task.CompletedTask;
        }


        /// <summary>
        /// By default the status is true and tranName is null. A null status is passed to the hub
        /// unchanged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebCustomerRole>>> GetAllAsync(bool? status = true, CancellationToken token = default, string tranName = null)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<WebCustomerRole>>();
            // Set only after the semaphore is acquired, so a cancelled wait never leads to a
            // release in finally.
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                // Checked again after the wait, since disposal or cancellation can happen while
                // the call is queued.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return
                        res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // Stored before SendAsync so an immediate reply is not lost.
                _getAllTask = new TaskCompletionSource<List<WebCustomerRole>>();
                await Connection.SendAsync("GetAllAsync", status, token, tranName);

                // A fixed 10000 ms wait that does not depend on the token. A missing reply is
                // reported as a cancellation.
                var timeOut = Task.Delay(10000); //wait for callback 
                if (await Task.WhenAny(timeOut, _getAllTask.Task) == timeOut)
                {
                    return
                        res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }

                res.value = await  _getAllTask.Task;

            }
            catch (Exception ex)
            {
                Log.Error(ex , "");
                res.AddReturnedValue(ex , "");
            }
            finally
            {
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }

            return res;
        }

        /// <summary>
        /// Same flow as GetAllAsync, for a single role looked up by GUID through the "GetAsync" hub
        /// call.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<PacketParser.Entities.WordPress.WebCustomerRole>> GetAsync(Guid guid, CancellationToken token,
            string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebCustomerRole>();
            bool semaphorHasBeenToken = false;
            try
            {
                await _connectionSemaphore.WaitAsync(token);
                semaphorHasBeenToken = true;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return
                        res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }

                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError)
                    return res;

                // Created before sending, so the OnGetAsync handler can complete it.
                _getTask = new TaskCompletionSource<WebCustomerRole>();
                await Connection.SendAsync("GetAsync", guid, token, tranName);

                var timeOut = Task.Delay(10000); //wait for callback 
                if (await Task.WhenAny(timeOut, _getTask.Task) == timeOut)
                {
                    return
                        res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
                }

                res.value = await  _getTask.Task;

            }
            catch (Exception ex)
            {
                Log.Error(ex , "");
                res.AddReturnedValue(ex , "");
            }
            finally
            {
                // The slot is released only when this call took it and the connection is not
                // disposed.
                if (semaphorHasBeenToken && !IsDisposed)
                {
                    _connectionSemaphore.Release();
                }
            }

            return res;
        }

    }
}
