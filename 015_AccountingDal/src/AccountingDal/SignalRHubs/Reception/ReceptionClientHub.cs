/*
 * Answers reception-report requests from a SignalR hub. The OnGetReportAsync handler forwards its
 * arguments to GetReportAsync. That method checks the connection, loads the report by GUID through
 * ReceptionBusiness under ContextGuid, maps it to WebReceptionReport and pushes it back via
 * GetResponseAsync. Errors are logged and stored in the returned result, which the hub handler
 * itself discards.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ClientHub;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Reception;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingDal.SignalRHubs.Reception
{
    public class ReceptionClientHub : RetriableHubConnection, IReceptionSignalRClient
    {
        public string ContextGuid { get; set; }
        public ReceptionClientHub(string contextGuid,  string endPointUrl, ILogger logger): base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The discarded subscription keeps this handler bound for the connection's
                // lifetime. Its own try/catch keeps any exception from the call inside the
                // handler.
                _ = Connection.On<Guid, CancellationToken, string>("OnGetReportAsync", async (guid, token, tranName) =>
                {
                   try
                   {
                       await GetReportAsync (guid, token, tranName);
                   }
                   catch (Exception ex)
                   {
                       Log.Error (ex, "");
                   }
                });
            }
            catch (Exception ex)
            {
                Log.Error (ex, "");
            }
            return Task.CompletedTask;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<WebReceptionReport>> GetReportAsync (Guid guid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebReceptionReport> ret = new ReturnedSaveFuncInfoWithValue<WebReceptionReport> ();
            try
            {
                // If CheckConnection fails, its error is copied into ret and no report is loaded
                // or sent.
                ret.AddReturnedValue(CheckConnection());
                if (ret.HasError)
                    return ret;
                var actual = await ReceptionBusiness.GetReportAsync(ContextGuid, guid, token, tranName);
                var mapped = await ReceptionMapper.Instance.MapAsync(ContextGuid, actual, new WebReceptionReport(), tranName, token);
                // The mapped report is sent, not ret. ret only reaches callers who invoke
                // GetReportAsync directly.
                await Connection.SendAsync ("GetResponseAsync", mapped, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error (ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
