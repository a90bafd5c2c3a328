/*
 * Forwards lock checks to a SignalR hub over a retriable connection. It first checks the
 * connection, then invokes the hub's CheckLockAsync method, and merges both outcomes and any
 * exception into one result object. Initialization sets nothing up here.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.ObdaDex.LockHub
{
    public class DemoClientHub : RetriableHubConnection, IDemoSignalR
    {
        public string ContextGuid { get;      set;   }

        public DemoClientHub(string contextGuid, string endPointUrl, ILogger? logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }


        public async Task<ReturnedSaveFuncInfoWithValue<string>> CheckLockAsync(string version, Package package, bool ignoreHttpExceptions, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                ReturnedSaveFuncInfo funcInfo = await CheckConnectionAsync();
                res.AddReturnedValue(funcInfo);
                // If the connection check reported an error, the hub is never called and that
                // error is returned.
                if (res.HasError)
                {
                    return res;
                }

                ReturnedSaveFuncInfoWithValue<string> returned = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>("CheckLockAsync", version, package, ignoreHttpExceptions, token);
                res.AddReturnedValue(returned);
                // Messages from the hub are merged first, then its value is copied into the local
                // result.
                res.value = returned.value;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and recorded in the result instead of rethrown, so callers
                // always receive a result object.
                Log.Error(ex, "");
                res.AddReturnedValue(ex, "");
            }

            return res;
        }

      
    }
}
