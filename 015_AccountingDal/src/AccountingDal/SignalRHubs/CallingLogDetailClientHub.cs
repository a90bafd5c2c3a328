/*
 * A SignalR client connection bound to one context that answers the hub's request for calling-log
 * details. When the hub raises OnGetAllByFilter, GetAllAsync checks the connection, loads the
 * matching records for ContextGuid, and maps them to the web entity type. It then pushes the
 * mapped list back to the hub with SendAsync. Failures are logged, and no reply is sent to the hub
 * when one occurs.
 */
using ClientHub;
using EntityCache.Business.Crm.Calling;
using EntityCache.Mapping.BusinessMappers.Crm.Calling;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Filters.Crm;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs
{

    public class CallingLogDetailClientHub : RetriableHubConnection, ICallingLogDetailSignalRClient
    {
        public string ContextGuid { get; set; }

        public CallingLogDetailClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The handler discards the returned result, so the only answer the hub receives is
                // the SendAsync call made inside GetAllAsync.
                Connection.On<CallingLogDetailFilter, CancellationToken, string>("OnGetAllByFilter", async (filter, token, tranName) =>
                {
                    try
                    {
                        await GetAllAsync(filter, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


            return Task.CompletedTask;
        }


        public async Task<ReturnedSaveFuncInfoWithValue<List<WebCallingLogDetail>>> GetAllAsync(CallingLogDetailFilter filter, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<List<WebCallingLogDetail>> ret = new ReturnedSaveFuncInfoWithValue<List<WebCallingLogDetail>>();
            try
            {

                // When the base connection check reports an error, the method returns before any
                // query runs and the hub gets no reply.
                ret.AddReturnedValue(CheckConnection());
                if (ret.HasError)
                    return ret;

                var addressListInternal = await CallingLogDetailBusiness.GetAllAsync(ContextGuid, filter, token, tranName);
                // The mapper fills a fresh empty list, so each request's reply holds only that
                // request's records.
                var addressListExternal = await CallingLogDetailMapper.Instance.MapListAsync(ContextGuid, addressListInternal, new List<WebCallingLogDetail>(), tranName, token);


                // The method name string must match the name the hub listens for, spelled exactly
                // as written here.
                await Connection.SendAsync("GetAllByFilferResponse", addressListExternal);

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                // The exception is recorded in ret for direct callers. The hub-triggered path
                // ignores ret.
                ret.AddReturnedValue(ex);
            }

            return ret;
        }



    }
}
