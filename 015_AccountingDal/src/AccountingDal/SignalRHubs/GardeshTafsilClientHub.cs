/*
 * Handles the server's "OnGetAllItems" request by querying GardeshTafsilBusiness with a
 * GardeshTafsiliFilter and an EnSystem. The rows are mapped to WebGardeshTafsili and sent back as
 * "GetAllResponse". The payload is serialized to JSON bytes and GZip-compressed before sending, so
 * the receiver must decompress and deserialize it. An error result from the business call becomes
 * an exception, which is logged and stored in the returned result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ClientHub;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Compression;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingDal.SignalRHubs;

public class GardeshTafsilClientHub : RetriableHubConnection, IGardeshTafsilSignalRClient
    , IHasContext
{

    public string ContextGuid { get; set; }

    public GardeshTafsilClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
    {
        ContextGuid = contextGuid;
    }

    public override Task InitializeConnectionAsync()
    {
        try
        {
            // In this handler tranName comes before the CancellationToken, the reverse of the
            // other hubs, so the server must send arguments in exactly this order.
            Connection.On<GardeshTafsiliFilter, EnSystem, string, CancellationToken>("OnGetAllItems", async (filter, system, tranName, token) =>
            {
                try
                {

                    await GetAllAsync(filter, system, tranName, token);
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


    public async Task<ReturnedSaveFuncInfoWithValue<List<WebGardeshTafsili>>>
        GetAllAsync(GardeshTafsiliFilter filter,
            EnSystem system,
            string tranName,
            CancellationToken token)
    {

        var ret = new ReturnedSaveFuncInfoWithValue<List<WebGardeshTafsili>>();

        try
        {
            if (Connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected)
            {
                await Connection.StopAsync(token);
            }
            var items = await GardeshTafsilBusiness.GetAllAsync(ContextGuid,
                filter,
                system,
                tranName, token, 30000);
            // Turns an error result into an exception, so the catch logs it and nothing is sent;
            // items.value is read only once this check passes.
            items.throwExceptionIfError();
            // The data flows from the mapped list through Json.ToBytesJson, then GZip.Compress,
            // and the compressed bytes are what SendAsync transmits.
            await Connection.SendAsync("GetAllResponse",
                await GZip.Compress(Json.ToBytesJson(await GardeshTafsilMapper.Instance.MapListAsync(ContextGuid, items.value, new List<WebGardeshTafsili>(), tranName,
                    token))), cancellationToken: default);

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }

}
