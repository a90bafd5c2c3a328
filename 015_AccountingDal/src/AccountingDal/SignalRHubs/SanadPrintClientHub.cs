/*
 * Returns a printable document record to a SignalR hub. InitializeConnectionAsync binds the
 * OnGetItem message to GetAsync. GetAsync checks the connection, looks the record up by guid and
 * Document type under ContextGuid, maps it to WebSanadPrint and sends it as GetResponse. Failures
 * are logged and stored in the returned object, and the server gets no reply.
 */
using System;
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using PacketParser.Entities;
using PacketParser.Connection.LowLevel;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Business.Accounting;
using PacketParser.Connection.HighLevel.Requests.Accounting;

namespace AccountingDal.SignalRHubs
{
    public class SanadPrintClientHub : RetriableHubConnection, ISanadPrintSignalRClient
    {
        public string ContextGuid { get; set; }

        public SanadPrintClientHub(string contextGuid, string endPointUrl, ILogger logger)
          : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override async Task InitializeConnectionAsync()
        {
            try
            {
                // The handler expects four arguments in this order, guid, Document type, token and
                // transaction name; a server call with a different shape will not bind to it.
                Connection.On(nameof(OnGetItem), async (Guid asGuid, Document asType, CancellationToken token, string tranName) =>
                {
                    try
                    {
                        await GetAsync(asGuid, asType, token, tranName).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                });
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            // The registration above is synchronous; this await only satisfies the async
            // signature.
            await Task.CompletedTask.ConfigureAwait(false);
        }
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<WebSanadPrint>> GetAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<WebSanadPrint>();
            try
            {
                #region Check Connection is Not Null and Open
                // A failed connection check ends the request before the business lookup, with the
                // result marked ConnectionOrGeneralError.
                ret.AddReturnedValue(CheckConnection(), ReturnedState.ConnectionOrGeneralError);
                if (ret.HasError)
                    return ret;
                #endregion

                // The lookup needs both the guid and the Document type, so the same guid can yield
                // a different record under another type.
                var val = await SanadPrintBusiness.GetAsync(ContextGuid, asGuid, asType, token, tranName).ConfigureAwait(false);
                var webSanadPrint = await SanadPrintMapper.Instance.MapAsync(ContextGuid, val,
                    new WebSanadPrint(), tranName, token).ConfigureAwait(false);
                // Reached only when lookup and mapping both succeed; the mapped value is not
                // stored in ret.
                await Connection.SendAsync(nameof(GetResponse), webSanadPrint);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(ex: e);
            }
            return ret;
        }

    }
}
