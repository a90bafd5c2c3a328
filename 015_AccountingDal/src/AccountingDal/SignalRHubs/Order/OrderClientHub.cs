/*
 * Serves order queries pushed from a SignalR hub. InitializeConnectionAsync binds two
 * server-invoked methods to handlers that forward to GetLastOrderByTafsilGuidAsync and
 * GetAllAsync. Each of those first checks the connection. It then loads orders through
 * OrderBusiness under the hub's ContextGuid, maps them to WebOrderReport with OrderMapper, and
 * pushes the mapped result back with SendAsync to a fixed response method. Exceptions are logged
 * and folded into the returned result object rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ClientHub;
using EntityCache.Business;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Entities.Order;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using Serilog;

namespace AccountingDal.SignalRHubs.Order
{
    public class OrderClientHub : RetriableHubConnection, IOrderSignalRClient
    {
        /// <summary>
        /// Context key handed to every business and mapper call. Because it has a public setter,
        /// changing it redirects later requests without re-registering the handlers.
        /// </summary>
        public string ContextGuid { get; set; }
        public OrderClientHub(string contextGuid,  string endPointUrl, ILogger logger): base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// This only attaches handlers to the existing Connection and returns an already completed
        /// task. It does not start or await the connection itself.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The subscription returned by On is discarded, so the handler stays bound for the
                // life of Connection. The Task result of the called method is ignored here, so the
                // server only learns the outcome through what SendAsync pushes.
                _ = Connection.On<Guid, Document, CancellationToken, string>("OnGetLastOrderByTafsilGuidAsync", async (tafsilGuid, orderType, token, tranName) =>
                {
                    try
                    {
                        await GetLastOrderByTafsilGuidAsync(tafsilGuid, orderType, token, tranName);
                    }
                    catch (Exception ex)
                    {
                        Log.Error (ex, "");
                    }
                });
                _ = Connection.On<OrderFilter, CancellationToken, string>("OnGetAllAsync", async (filter, token, tranName) =>
                {
                    try
                    {
                        await GetAllAsync(filter, token, tranName);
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
        public async Task<ReturnedSaveFuncInfoWithValue<WebOrderReport>> GetLastOrderByTafsilGuidAsync (Guid tafsilGuid, Document orderType, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<WebOrderReport> res = new ReturnedSaveFuncInfoWithValue<WebOrderReport> ();
            try
            {
                // Precondition gate: if CheckConnection reports an error, that error is copied
                // into res and the method returns before any lookup, so nothing is sent back to
                // the hub.
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                    return res;
                var actual = await OrderBusiness.GetLastOrderByTafsilGuidAsync(ContextGuid, tafsilGuid, orderType, token, tranName);
                var mapped = await OrderMapper.Instance.MapAsync(ContextGuid, actual, new WebOrderReport(),tranName, token);
                // Because default(CancellationToken) is passed, the caller's token cannot cancel
                // the push. The token only governs the business and mapping calls.
                await Connection.SendAsync ("GetLastOrderByTafsilGuidResponseAsync", mapped, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error (ex, "");
                // The exception goes into res, so direct callers through IOrderSignalRClient see
                // it. For hub-triggered calls res is discarded, and the log is the only trace.
                res.AddReturnedValue (ex);
            }
            return res;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<WebOrderReport>>> GetAllAsync (OrderFilter filter, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfoWithValue<List<WebOrderReport>> res = new ReturnedSaveFuncInfoWithValue<List<WebOrderReport>> ();
            try
            {
                res.AddReturnedValue(CheckConnection());
                if (res.HasError)
                    return res;

                // The system is fixed to EnSystem.Primary; only the filter comes from the hub
                // message.
                var actual = await OrderBusiness.GetAllAsync(ContextGuid, EnSystem.Primary, filter, token, tranName);
                // Maps the whole result into a fresh List<WebOrderReport>, and that list is what
                // GetAllResponseAsync receives.
                var mapped = await OrderMapper.Instance.MapListAsync(ContextGuid, actual, new List<WebOrderReport>(), tranName, token);
                await Connection.SendAsync ("GetAllResponseAsync", mapped, default(CancellationToken));
            }
            catch (Exception ex)
            {
                Log.Error (ex, "");
                res.AddReturnedValue (ex);
            }
            return res;
        }
    }
}
