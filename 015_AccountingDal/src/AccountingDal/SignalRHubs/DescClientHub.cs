/*
 * Answers a SignalR hub's request for description records. InitializeConnectionAsync binds the
 * OnGetAllItems message to GetAllAsync. GetAllAsync loads DescBusiness entries for ContextGuid and
 * the given status, maps them to WebDesc and sends the list back as GetAllResponse. Exceptions are
 * logged and recorded only in the returned object.
 */
using System;
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using PacketParser.Entities;
using PacketParser.Connection.LowLevel;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Business.Accounting;
using PacketParser.Connection.HighLevel.Requests.Accounting;
using System.Collections.Generic;

namespace AccountingDal.SignalRHubs
{
    public class DescClientHub : RetriableHubConnection, IDescSignalRClient
    {
        public string ContextGuid { get; set; }

        public DescClientHub(string contextGuid, string endPointUrl, ILogger logger)
          : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override async Task InitializeConnectionAsync()
        {
            try
            {
                // The server must send status, token and transaction name in this order; the inner
                // catch logs a failed request instead of letting it escape the callback.
                Connection.On(nameof(OnGetAllItems), async (bool? status, CancellationToken token, string tranName) =>
                {
                    try
                    {
                        await GetAllAsync(status, token, tranName).ConfigureAwait(false);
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
            // Registration completes synchronously; the await only keeps the method async.
            await Task.CompletedTask.ConfigureAwait(false);
        }

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<WebDesc>>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<WebDesc>>();
            try
            {
                // Unlike the other hubs here, this method has no CheckConnection guard; it only
                // reacts to the Disconnected state and then carries on to load and send.
                if (Connection.State == Microsoft.AspNetCore.SignalR.Client.HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                }

                // Status is forwarded unchanged to the business query together with ContextGuid
                // and the transaction name.
                var businesses = await DescBusiness.GetAllAsync(ContextGuid, status, token, tranName).ConfigureAwait(false);
                var webDescs = await DescMapper.Instance.MapListAsync(ContextGuid, businesses, new List<WebDesc>(), tranName, token).ConfigureAwait(false);
                // An exception while loading or mapping skips this send, so the server gets no
                // GetAllResponse for that request.
                await Connection.SendAsync(nameof(GetAllResponse), webDescs);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(ex: e);
            }
            return res;
        }
    }
}
