/*
 * Client-side proxy for a remote SignalR hub that reads and writes software serial values. Every
 * method follows the same sequence: await the inherited connection check, stop with its error if
 * one is reported, invoke the named hub method, then merge the server's result into a fresh status
 * object. Exceptions, including a failed invocation, are logged and stored in the result rather
 * than thrown, so callers inspect HasError instead of catching.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Entities;
using PacketParser.LkService;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.ObdaDex.LockHub
{
    public partial class SoftwareSerialManagerHub : RetriableHubConnection, ISoftwareSerialManagerSignalR
    {
        public string ContextGuid { get; set; }

        public SoftwareSerialManagerHub(string contextGuid, string endPointUrl, ILogger logger)
                : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            // Nothing is prepared on startup, so the override completes at once.
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_AccountingAsync(string version, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                // Merging the connection check first means an unreachable hub yields an error
                // result without attempting the invocation.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // This hub method name has no underscore, unlike this method's own name, and it
                // must match the server exactly.
                var res1 = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>("GetSoftwareSerialAccountingAsync", version, token);
                res.AddReturnedValue(res1);
                if (res.HasError) return res;
                // The value is copied only after the server result merged without error, so an
                // error result does not receive the server's value here.
                res.value = res1.value;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_HozorAsync(string version, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // Unlike the accounting variant, this hub method name keeps the underscore.
                var res1 = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<string>>("GetSoftwareSerial_HozorAsync", version, token);
                res.AddReturnedValue(res1);
                if (res.HasError) return res;
                res.value = res1.value;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfo> SetSoftwareSerial_HozorAsync(string value, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                // The server returns a plain status with no value, so merging res1 is the whole
                // result.
                var res1 = await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SetSoftwareSerialHozorAsync", value, token);
                res.AddReturnedValue(res1);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> SetAccountingSoftwareSerial(string softwareSerial, string activationCode, List<PackageContainer> packages, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;
                var res1 = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>>("SetAccountingSoftwareSerial", softwareSerial,
                    activationCode, packages, token);
                // Here the value is copied before the status is merged, so it reaches the caller
                // even when res1 reports an error. A null res1 would throw here and be caught
                // below.
                res.value = res1.value;
                res.AddReturnedValue(res1);
            }
            catch (Exception exp)
            {
                // Logs through the static Serilog Log, not the logger handed to the constructor.
                Log.Error(exp, "");
                res.AddReturnedValue(exp);
            }
            return res;
        }

    }
}
