/*
 * On the server's "OnGetAllItems" request, reads status report rows from
 * SanadStatusReportBusiness, filtered by an optional Document value and an optional status. The
 * rows are mapped to WebSanadStatusReport and sent back as "GetAllResponse". GetAllAsync checks
 * the connection first and returns without querying or sending if CheckConnection reports an
 * error. Exceptions are logged and recorded in the returned result instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ClientHub;
using EntityCache.Business.Report;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingDal.SignalRHubs;

public class SanadStatusReportClientHub : RetriableHubConnection, ISanadStatusReportSignalRClient
    , IHasContext
{

    public string ContextGuid { get; set; }

    public SanadStatusReportClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
    {
        ContextGuid = contextGuid;
    }

    public override Task InitializeConnectionAsync()
    {
        try
        {
            // Both Document? and bool? are nullable, so the server may send null for either
            // filter; both values are forwarded to the business call unchanged.
            Connection.On<Document?, bool?, CancellationToken, string>("OnGetAllItems", async (asType, status, token, tranName) =>
            {
                try
                {
                    await GetAllAsync(asType, status,
                        token, tranName);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            });
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }

        return Task.CompletedTask;
    }
    public async Task<ReturnedSaveFuncInfoWithValue<List<WebSanadStatusReport>>>
        GetAllAsync(Document? asType,
            bool? status,
            CancellationToken token,
            string tranName)
    {
        var ret = new ReturnedSaveFuncInfoWithValue<List<WebSanadStatusReport>>();
        try
        {
            // Adding the CheckConnection result with HasError state means any reported problem
            // ends the call here, with no query and no reply.
            ret.AddReturnedValue(CheckConnection(), ReturnedState.HasError);
            if (ret.HasError)
            {
                return ret;
            }
            var items = await SanadStatusReportBusiness.GetAllAsync(ContextGuid, asType, status, token, tranName);
            // The mapper fills a new empty list, so the reply holds only this call's rows.
            var result = await SanadStatusReportMapper.Instance.MapListAsync(ContextGuid, items, new List<WebSanadStatusReport>() { }, tranName,
                token);
            // The reply is sent only after mapping has finished; any exception before this point
            // means the server gets no "GetAllResponse".
            await Connection.SendAsync("GetAllResponse", result
                , cancellationToken: default);
            
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }
}
