/*
 * Serves local-setting lookups by key that a SignalR server requests over the connection inherited
 * from RetriableHubConnection. InitializeConnectionAsync registers a handler for OnGetAsync, which
 * passes the key, token and transaction name to GetAsync. GetAsync checks the connection, reads
 * the string value through LocalSettingBusiness for this ContextGuid, stores it in the result and
 * also sends it back as GetResponseAsync. No mapper is involved because the setting is already a
 * plain string.
 */
using AccountingDal.Controllers.Common;
using AccountPersistence.LocalSetting;
using AccountPersistence.LocalSetting.ClassLocalSetting;
using ClientHub;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Options;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Defaults;
using PacketParser.Connection.LowLevel.Accounting.Entities.LocalSetting;
using PacketParser.Entities;
using PacketParser.Entities.OperationResults;
using PacketParser.Enums;
using PacketParser.Services.OrganizationInfo;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs.LocalSetting
{
    public class LocalSettingClientHub : RetriableHubConnection, ILocalSettingSignalRClient
    {
        public string ContextGuid { get; set; }

        public LocalSettingClientHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The first argument is the setting key as a string, not a Guid as in the other
                // hubs.
                this.Connection.On<string, CancellationToken, string>("OnGetAsync", async (key, token, tranName) =>
                {
                    try
                    {
                        await this.GetAsync(key, token, tranName);
                    }
                    catch (Exception e)
                    {
                        // Any exception from GetAsync is logged here so it does not leave the
                        // SignalR callback.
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

        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetAsync(string key,  CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                // If the connection check reports an error, the result is returned without reading
                // the setting.
                res.AddReturnedValue(base.CheckConnection());
                if (res.HasError)
                {
                    return res;
                }
                // The boolean flag is passed through to LocalSettingBusiness unchanged.
                var value =await LocalSettingBusiness.GetAsync(ContextGuid, key, true, token, tranName);
                // The value is stored in res as well as sent, so a direct caller gets it back
                // along with the reply to the server.
                res.value = value;
                await Connection.SendAsync("GetResponseAsync", value);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Errors are recorded in res and not rethrown.
                res.AddReturnedValue(e);
            }
            return res;
        }
    }
}
