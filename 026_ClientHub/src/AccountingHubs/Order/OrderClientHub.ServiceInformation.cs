/*
 * Connects to the accounting order hub and routes two server callbacks, the last order by tafsil
 * guid and the full order list, into pending TaskCompletionSource fields.
 * InitializeConnectionAsync only registers handlers on the inherited Connection. A reply completes
 * its field if one is set, and exceptions are logged through WebErrorLog instead of propagating.
 */
using ClientHub.AccountingHubs;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.Order;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs.Order
{
    public class OrderClientHub : RetriableHubConnection, IOrderSignalRClient, IGenericSignalRClient
    {
        public OrderClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get ; set ; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");
        /// <summary>
        /// _getTask receives the single report from OnGetLastOrderByTafsilGuidAsync; _getAllTask
        /// receives the list from OnGetAllAsync.
        /// </summary>
        private TaskCompletionSource<WebOrderReport> _getTask;
        private TaskCompletionSource<List<WebOrderReport>> _getAllTask;

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<WebOrderReport>("OnGetLastOrderByTafsilGuidAsync", (e) =>
                {
                    try
                    {
                        // With no pending source the reply is discarded. An already completed
                        // source makes TrySetResult return false, so only the first reply counts.
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex, "");
                    }
                });
                Connection.On<List<WebOrderReport>>("OnGetAllAsync", (e) =>
                 {
                     try
                     {
                         _getAllTask?.TrySetResult(e);
                     }
                     catch (Exception ex)
                     {
                        WebErrorLog.Instance.StartLog(ex, "");
                    }
                 }); 
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }

            return Task.CompletedTask;
        }
    }
}
