/*
 * Serves single-record lookups for WebKol that a SignalR server requests over the connection
 * inherited from RetriableHubConnection. InitializeConnectionAsync registers one handler for
 * OnGetAsync, which calls GetAsync with the Guid, token and transaction name sent by the server.
 * GetAsync checks the connection, loads the record through KolBusiness, maps it with KolMapper and
 * returns it as GetResponseAsync. Failures are logged and recorded in the returned result, not
 * thrown.
 */
using AccountingPersistence.DbContextFolder.OrganizationInfo;
using ClientHub;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Options;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Kol;
using PacketParser.Entities;
using PacketParser.Entities.OperationResults;
using PacketParser.Enums;
using PacketParser.Services.OrganizationInfo;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs.Kol
{
    public class KolClientHub : RetriableHubConnection, IKolSignalRClient
    {
        public string ContextGuid { get; set; }
        public KolClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Only single-item requests are handled; no list message is registered.
                this.Connection.On<Guid, CancellationToken, string>("OnGetAsync", async (guid, token, tranName) =>
                {
                    try
                    {
                        await this.GetAsync(guid, token, tranName);
                    }
                    catch (Exception e)
                    {
                        // Logs any exception so it stays inside the callback.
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

        public async Task<ReturnedSaveFuncInfoWithValue<WebKol>> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<WebKol>();
            try
            {
                // An error from the connection check returns early, before the lookup and before
                // any reply is sent.
                res.AddReturnedValue(base.CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                var entityCacheObject = await KolBusiness.GetAsync(ContextGuid, guid, token, tranName);
                // The mapped record is written into the new WebKol passed as the target.
                var cusTitle = await KolMapper.Instance.MapAsync(ContextGuid, entityCacheObject, new WebKol(), tranName, token);
                await Connection.SendAsync("GetResponseAsync", cusTitle);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The exception is stored in res, so callers find out about it through res, not by
                // an exception.
                res.AddReturnedValue(e);
            }
            return res;
        }
    }
}
