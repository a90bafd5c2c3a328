/*
 * Serves visitor-area queries pushed over SignalR. Two handlers forward to GetAllAsync, which
 * lists areas under an optional parent filtered by status, and to GetAsync, which loads one area
 * by GUID. Both check the connection, query VisitorAreaBusiness under ContextGuid, map to
 * WebVisitorArea with VisitorAreaMapper and send the result to a fixed response method. In their
 * catch blocks exceptions are only logged, so the returned result holds just what CheckConnection
 * added.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ClientHub;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.VisitorArea;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingDal.SignalRHubs.VisitorArea
{
    public class VisitorAreaClientHub : RetriableHubConnection, IVisitorAreaSignalRClient
    {
        public string ContextGuid { get; set; }
        public VisitorAreaClientHub(string contextGuid,  string endPointUrl, ILogger logger): base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // parentGuid is nullable, so the hub may send no parent. The value is forwarded
                // unchanged to the business call.
                _ = Connection.On<Guid?, bool, CancellationToken, string>("OnGetAllAsync", async (parentGuid, status, token, tranName) =>
                {
                    try
                    {
                        await GetAllAsync(parentGuid, status, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Log.Error (ex, "");
                    }
                });
                _ = Connection.On<Guid, CancellationToken, string>("OnGetAsync", async (guid, token, tranName) =>
                {
                    try
                    {
                        await GetAsync (guid, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Log.Error (ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error (ex, "");
            }
            return Task.CompletedTask;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebVisitorArea>>> GetAllAsync (Guid? parentGuid, bool status, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebVisitorArea>> ();
            try
            {
                // A failed CheckConnection ends the call before any query, and nothing is sent.
                ret.AddReturnedValue(CheckConnection());
                if (ret.HasError)
                    return ret;
                // The argument order differs from the handler: status comes before parentGuid in
                // the business call.
                var actual = await VisitorAreaBusiness.GetAllAsync (ContextGuid, status, parentGuid, token, tranName);
                var mapped = await VisitorAreaMapper.Instance.MapListAsync(ContextGuid, actual, new List<WebVisitorArea>(), tranName, token);
                // The list goes to GetAllResponseAsync. Because default(CancellationToken) is
                // passed, the send ignores the caller's token.
                await Connection.SendAsync ("GetAllResponseAsync", mapped, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error (ex, "");
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<WebVisitorArea>> GetAsync (Guid guid, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebVisitorArea> ();
            try
            {
                ret.AddReturnedValue(CheckConnection());
                if (ret.HasError)
                    return ret;
                var actual = await VisitorAreaBusiness.GetAsync(ContextGuid, guid, token, tranName);
                var mapped = await VisitorAreaMapper.Instance.MapAsync(ContextGuid, actual, new WebVisitorArea(), tranName, token);
                // The single mapped area is sent to GetResponseAsync, and ret still goes back to
                // direct callers without that value.
                await Connection.SendAsync ("GetResponseAsync", mapped, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error (ex, "");
            }
            return ret;
        }
    }
}
