/*
 * Answers requests for the relation records between Moein entries and Tafsil levels that a SignalR
 * server sends over the connection inherited from RetriableHubConnection.
 * InitializeConnectionAsync binds the server's OnGetAllAsync message to GetAllAsync, passing two
 * optional Guid filters, a token and a transaction name. GetAllAsync checks the connection state,
 * queries MoeinTafsilGroupRelationsBusiness for this ContextGuid, maps the rows to
 * WebMoeinTafsilGroupRelation and sends the list back as GetAllResponseAsync. Exceptions are
 * logged and stored in the returned result.
 */
using AccountingPersistence.DbContextFolder.OrganizationInfo;
using ClientHub;
using EntityCache.Business.Accounting;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Options;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.MoeinTafsilGroupRelations;
using PacketParser.Entities;
using PacketParser.Entities.OperationResults;
using PacketParser.Enums;
using PacketParser.Services.OrganizationInfo;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs.MoeinTafsilGroupRelations
{
    public class MoeinTafsilGroupRelationsClientHub : RetriableHubConnection, IMoeinTafsilGroupRelationsSignalRClient
    {
        public string ContextGuid { get; set; }
        public MoeinTafsilGroupRelationsClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Both filters are nullable Guids and reach the business query unchanged, so the
                // server may send null for either one.
                this.Connection.On<Guid?, Guid?, CancellationToken, string>("OnGetAllAsync", async (moeinGuid, tafsilLevelGuid, token, tranName) =>
                {
                    try
                    {
                        await this.GetAllAsync(moeinGuid, tafsilLevelGuid, token, tranName);
                    }
                    catch (Exception e)
                    {
                        // Logs exceptions so none escapes the SignalR callback.
                        Log.Error(e, "");
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return Task.CompletedTask;
        }

        public   async Task<ReturnedSaveFuncInfoWithValue<List<WebMoeinTafsilGroupRelation>>> GetAllAsync(Guid? moeinGuid, Guid? tafsilLevelGuid, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebMoeinTafsilGroupRelation>>();
            try
            {
                // This hub inspects HubConnectionState directly and does not call the base
                // CheckConnection like the other hubs.
                if (this.Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync(token);
                }
                // The two filters are applied inside the business layer; this method does not
                // check them.
                var entityCacheObjects  = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(this.ContextGuid, moeinGuid, tafsilLevelGuid, token, tranName);
                // The mapped relations go into the new empty list given as the target.
                var res = await MoeinTafsilGroupRelationMapper.Instance.MapListAsync(ContextGuid,entityCacheObjects, new List<WebMoeinTafsilGroupRelation>(), tranName, token);
                // The list reaches the server only through this message.
                await Connection.SendAsync("GetAllResponseAsync", res);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The exception is recorded in ret, which callers get back in place of a thrown
                // error.
                ret.AddReturnedValue(e);
            }
            return ret;
        }
    }
}
