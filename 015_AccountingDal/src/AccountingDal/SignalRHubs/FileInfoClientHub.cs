/*
 * Handles file records over SignalR. "OnGetAllItems" reads the records for an entity through
 * FileInfoBusiness.GetAsync, maps them with FileInfoMapper to WebFileInfo, and replies with
 * "GetAllResponse". "OnSaveItems" maps an incoming WebFileInfo onto a new FileInfoBusiness bound
 * to ContextGuid, saves it, and replies with the outcome as "SaveResponse". Exceptions in the
 * handlers and in both methods are logged rather than propagated.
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

public class FileInfoClientHub : RetriableHubConnection, IFileInfoSignalRClient, IHasContext
{

    public string ContextGuid { get; set; }

    public FileInfoClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
    {
        ContextGuid = contextGuid;
    }

    public override Task InitializeConnectionAsync()
    {
        try
        {
            // Argument order must match the server's invocation: entity guid, part, the cache
            // flag, token, then tranName.
            Connection.On<Guid, FileManagement_Parts, bool, CancellationToken, string>("OnGetAllItems", async (entityGuid, part, justFromCache, token, tranName) =>
            {
                try
                {
                    await GetAllAsync(entityGuid, part, justFromCache,
                        token, tranName);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            });
            // The incoming WebFileInfo is deserialized by SignalR from the server's message before
            // it is passed to SaveAsync.
            Connection.On<WebFileInfo, CancellationToken, string>("OnSaveItems", async (item, token, tranName) =>
            {
                try
                {
                    await SaveAsync(item, token, tranName);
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

    public async Task<ReturnedSaveFuncInfoWithValue<List<WebFileInfo>>>
        GetAllAsync(Guid entityGuid,
            FileManagement_Parts part,
            bool justFromCache,
            CancellationToken token,
            string tranName)
    {
        var ret = new ReturnedSaveFuncInfoWithValue<List<WebFileInfo>>();
        try
        {
            if (Connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected)
            {
                await Connection.StopAsync(cancellationToken: default);
            }
            // entityGuid, part and justFromCache are forwarded as received; the business call
            // takes token before tranName and the cache flag last, which differs from this
            // method's parameter order.
            var items = await FileInfoBusiness.GetAsync(ContextGuid, entityGuid, part,
                token, tranName, justFromCache);

            // The mapping is awaited inside the SendAsync call, so a mapping exception skips the
            // reply and lands in the catch.
            await Connection.SendAsync("GetAllResponse", await FileInfoMapper.Instance.MapListAsync(ContextGuid, items, new List<WebFileInfo>(), tranName,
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

    public async Task<ReturnedSaveFuncInfo> SaveAsync(WebFileInfo item,
        CancellationToken token,
            string tranName)
    {
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            if (Connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected)
            {
                await Connection.StopAsync(cancellationToken: default);
            }
            // A new FileInfoBusiness is built with ContextGuid so the saved entity belongs to the
            // same context as the hub.
            var bu = await FileInfoMapper.Instance.MapAsync(ContextGuid, item,new FileInfoBusiness(ContextGuid), tranName,
                token);
            // The save result is added with HasError state, so a failed save shows up in
            // ret.HasError; the literal arguments are passed through as they stand.
            ret.AddReturnedValue(await bu.SaveAsync(EnSystem.Acc, 1, true, Priority.Normal, true, 10, tranName, false, token), ReturnedState.HasError);
            // The whole ret is sent, so a save that reports an error still produces a
            // "SaveResponse"; only an exception skips the reply.
            await Connection.SendAsync("SaveResponse", ret, cancellationToken: default);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }
}
