/*
 * Answers two server requests over SignalR: "OnGetItem" fetches one compact customer by guid and
 * "OnGetAllAsync" fetches them all. Both read through CusCompactBusiness for EnSystem.Acc under
 * ContextGuid. CustomerMapper turns the results into WebCusCompact objects, which are sent back as
 * "GetResponse" and "GetAllResponseAsync". Each fetch first calls CheckConnection and stops
 * without querying or sending if that reports an error. Exceptions are logged, and inside the
 * fetch methods they are also recorded in the returned result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ClientHub;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.Customer;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingDal.SignalRHubs;

public class CustomerCompactClientHub : RetriableHubConnection, ICustomerCompactSignalRClient, IHasContext
{

    public string ContextGuid { get; set; }

    public CustomerCompactClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
    {
        ContextGuid = contextGuid;
    }

    public override Task InitializeConnectionAsync()
    {
        try
        {
            // Generic arguments must match the order of the server's "OnGetItem" invocation: guid,
            // the guid list, token, then tranName.
            Connection.On<Guid, List<Guid>, CancellationToken, string>("OnGetItem", async (guid, lstMoeinGuids, token, tranName) =>
            {
                try
                {
                    await GetAsync(guid, lstMoeinGuids, token, tranName);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            });
            // The list type is nullable, so the server may send null for lstMoeinGuids, and the
            // value reaches GetAllAsync unchanged.
            Connection.On<List<Guid>?, bool?, CancellationToken, string>(
                "OnGetAllAsync",
                async (lstMoeinGuids, status, token, tranName) =>
                {
                    try
                    {
                        await GetAllAsync(lstMoeinGuids, status,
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
    /// Both guid and lstMoeinGuids are forwarded to CusCompactBusiness.GetAsync, which produces the
    /// single item that is mapped and sent back.
    /// </summary>
    public async Task<ReturnedSaveFuncInfoWithValue<WebCusCompact>> GetAsync(Guid guid,
        List<Guid>? lstMoeinGuids,
        CancellationToken token,
        string tranName)
    {
        var ret = new ReturnedSaveFuncInfoWithValue<WebCusCompact>();
        try
        {
            // The CheckConnection result is added with HasError state, so any problem it reports
            // sets ret.HasError and the method returns before touching the data or the connection.
            ret.AddReturnedValue(CheckConnection(), ReturnedState.HasError);
            if (ret.HasError)
            {
                return ret;
            }
            // Both fetch methods in this hub hard-code EnSystem.Acc, whatever the caller is.
            var retBlnc =await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Acc, guid, lstMoeinGuids, tranName, token);
            // The mapper fills a fresh WebCusCompact, so no values carry over from an earlier
            // request.
            var item = await CustomerMapper.Instance.MapAsync(ContextGuid, retBlnc, new WebCusCompact(),tranName,
                token);
         
            await Connection.SendAsync("GetResponse", item, cancellationToken: default);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    public async Task<ReturnedSaveFuncInfoWithValue<List<WebCusCompact>>>
        GetAllAsync(List<Guid>? lstMoeinGuids,
            bool? status,
            CancellationToken token,
            string tranName)
    {
        var ret = new ReturnedSaveFuncInfoWithValue<List<WebCusCompact>>();
        try
        {
            ret.AddReturnedValue(CheckConnection(), ReturnedState.HasError);
            if (ret.HasError)
            {
                return ret;
            }

            var blnc = await CusCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Acc, token, tranName);

            var items = await CustomerMapper.Instance.MapListAsync(ContextGuid, blnc, new List<WebCusCompact>() { },tranName,
                token);
            // The reply name here is "GetAllResponseAsync", unlike the single-item "GetResponse",
            // so the server has to listen under both names.
            await Connection.SendAsync("GetAllResponseAsync", items, cancellationToken: default);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
            
        return ret;
    }
}
