/*
 * Listens on a SignalR connection for the server's "OnGetAllItems" request. It loads checked-save
 * records through CheckedSaveBusiness for this hub's ContextGuid, maps them to WebCheckedSave
 * items and pushes them back as "GetAllResponse". InitializeConnectionAsync registers the handler
 * on the Connection that RetriableHubConnection supplies, so it must run before any request can
 * reach GetAllAsync. Errors at each stage are logged and caught, so nothing is thrown back into
 * the SignalR client.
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
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingDal.SignalRHubs;

public class CheckedSaveClientHub : RetriableHubConnection, ICheckedSaveSignalRClient, IHasContext
{

    /// <summary>
    /// Passed to every business and mapper call, so all data read here is scoped to this one
    /// context; the constructor sets it, but it stays writable afterwards.
    /// </summary>
    public string ContextGuid { get; set; }

    public CheckedSaveClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
    {
        ContextGuid = contextGuid;
    }

    public override Task InitializeConnectionAsync()
    {
        try
        {
            // The generic arguments must match, in order, the arguments the server sends with
            // "OnGetAllItems"; if they differ, the client cannot bind the invocation to this
            // handler.
            Connection.On<checkedTablReportType, Guid, bool?, CancellationToken, string>("OnGetAllItems", async (reportType, hesabGuid, status, token, tranName) =>
            {
                try
                {
                    await GetAllAsync(reportType, hesabGuid, status,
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
    /// <summary>
    /// The records go to the server through SendAsync, not through the return value; ret only ever
    /// receives a caught exception, so callers use it to detect failure.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<List<WebCheckedSave>>>
        GetAllAsync(checkedTablReportType reportType,
            Guid hesabGuid,
            bool? status,
            CancellationToken token,
            string tranName)
    {
        var ret = new ReturnedSaveFuncInfoWithValue<List<WebCheckedSave>>();
        try
        {
            if (Connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected)
            {
                await Connection.StopAsync(cancellationToken: default);
            }
            var blnc = await CheckedSaveBusiness.GetAllAsync(ContextGuid, reportType, hesabGuid,
               status,
                token, tranName);
            
            // Maps into a fresh empty list, so the reply holds only the records from this call.
            var items = await CheckedSaveMapper.Instance.MapListAsync(ContextGuid, blnc, new List<WebCheckedSave>() { }, tranName,
                token);
            await Connection.SendAsync("GetAllResponse", items, cancellationToken: default);
            
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }
}
