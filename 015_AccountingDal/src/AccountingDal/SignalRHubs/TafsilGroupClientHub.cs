/*
 * Serves two server requests for tafsil groups: "OnGetAllItems" loads groups filtered by an
 * optional status, and "OnGetAsync" loads one group by guid. Both read through TafsilGroupBusiness
 * under ContextGuid. TafsilGroupMapper turns each result into WebTafsilGroup, and the reply goes
 * out as "GetAllResponse" for the list and "GetResponseAsync" for the single item. Both the
 * handler lambdas and the methods catch and log, so no exception escapes into the SignalR client.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ClientHub;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingDal.SignalRHubs;

public class TafsilGroupClientHub : RetriableHubConnection, ITafsilGroupSignalRClient, IHasContext
{

    public string ContextGuid { get; set; }

    public TafsilGroupClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
    {
        ContextGuid = contextGuid;
    }

    public override Task InitializeConnectionAsync()
    {
        try
        {
            // The generic arguments must follow the server's invocation order for this request:
            // status, token, then tranName.
            Connection.On<bool?, CancellationToken, string>("OnGetAllItems", async (status, token, tranName) =>
            {
                try
                {
                    await GetAllAsync(status, token, tranName);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            });
            // The server must call this handler by the exact name "OnGetAsync", and the matching
            // reply is sent under "GetResponseAsync".
            Connection.On<Guid, CancellationToken, string>(
                "OnGetAsync",
                async (guid, token, tranName) =>
                {
                    try
                    {
                        await GetAsync(guid,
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
    /// ret is filled only when an exception is caught; the groups themselves reach the server
    /// through SendAsync.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<List<WebTafsilGroup>>>
        GetAllAsync(bool? status,
            CancellationToken token,
            string tranName)
    {
        var ret = new ReturnedSaveFuncInfoWithValue<List<WebTafsilGroup>>();
        try
        {
            if (Connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected)
            {
                await Connection.StopAsync(token);
            }
            var items = await TafsilGroupBusiness.GetAllAsync(ContextGuid,
                status,
                token, tranName);

            // Mapping is awaited inside the SendAsync call, so a mapping failure skips the reply
            // and is caught below.
            await Connection.SendAsync("GetAllResponse", await TafsilGroupMapper.Instance.MapListAsync(ContextGuid, items, new List<WebTafsilGroup>(), tranName,
                    token),
                cancellationToken: default);

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }

    public async Task<ReturnedSaveFuncInfoWithValue<WebTafsilGroup>>
        GetAsync(Guid guid,
            CancellationToken token,
            string tranName)
    {
        var ret = new ReturnedSaveFuncInfoWithValue<WebTafsilGroup>();
        try
        {
            if (Connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected)
            {
                await Connection.StopAsync(token);
            }
            // The lookup and the mapping run back to back; mapping into a new WebTafsilGroup means
            // no state carries over between requests.
            var item = await TafsilGroupBusiness.GetAsync(ContextGuid,
                guid,
                token, tranName); var webItem = await TafsilGroupMapper.Instance.MapAsync(ContextGuid,
                    item, new WebTafsilGroup(), tranName,
                    token);
            // The reply name differs from the list reply "GetAllResponse", so the server has to
            // listen under both names.
            await Connection.SendAsync("GetResponseAsync", webItem, cancellationToken: default);

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }
}
