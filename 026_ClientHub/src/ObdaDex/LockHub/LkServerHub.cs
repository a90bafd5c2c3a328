/*
 * Client-side proxy that asks a remote SignalR hub whether a lock client is valid for a package.
 * Each call first awaits the inherited connection check and then invokes the hub method by name.
 * Both outcomes are folded into one status object, and exceptions are logged and recorded as
 * errors instead of being thrown.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.LkService;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.ObdaDex.LockHub
{
    public class LkServerHub : RetriableHubConnection, ILkServerTcpSignalR
    {
        public string ContextGuid { get; set; }

        public LkServerHub(string contextGuid, string endPointUrl, ILogger logger)
                : base(endPointUrl, logger) 
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<clsLkError>> CheckValidLkClientAsync(string uniqueId, Package package, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<clsLkError>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // The string must match the server hub's method name exactly, and the call runs
                // only after the connection check reported no error.
                var res1 = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<clsLkError>>("CheckValidLkClientAsync", uniqueId, package, token);
                res.AddReturnedValue(res1);
                if (res.HasError) return res;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            return res;
        }
    }
}
