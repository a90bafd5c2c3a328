/*
 * Forwards connection requests to a remote SignalR hub and folds the connection check, the hub's
 * reply and any exception into one result object. InitializeConnectionAsync registers a handler
 * for incoming "OnActivation_Connect" packages, and ConnectAsync checks the connection before
 * invoking the hub.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ClientHub.ObdaDex
{
    public class ClientHub : RetriableHubConnection, IClientSignalR
    {
        public string ContextGuid { get; set; }
        public ClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override  Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<Package>("OnActivation_Connect", e => { });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        public async  Task<ReturnedSaveFuncInfoWithValue<bool>> ConnectAsync(Package package, string ip, short port, bool PreCon)
        {
            var res = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                // Returns before the hub call if the connection check reported an error.
                if (res.HasError) return res;
                var t =await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<bool>>("ConnectAsync", package, ip, port, PreCon);
                res.AddReturnedValue(t);
                // The hub's errors are already merged into res, and the value is copied only when
                // the hub reported none.
                if (t.HasError) return res;
                res.value = t.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is recorded in the result rather than rethrown, so callers must
                // check HasError.
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
