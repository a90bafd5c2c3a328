/*
 * Connects to the accounting visitor-area hub and routes its list callback and its single-item
 * callback into two pending TaskCompletionSource fields. InitializeConnectionAsync registers both
 * handlers on the inherited Connection and returns a completed task. Failures are logged through
 * WebErrorLog and not rethrown.
 */
using ClientHub.AccountingHubs;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.VisitorArea;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs.VisitorArea
{
    public class VisitorAreaClientHub : RetriableHubConnection, IVisitorAreaSignalRClient, IGenericSignalRClient
    {
        public VisitorAreaClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get ; set ; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");
        /// <summary>
        /// _getAllTask takes the list from OnGetAllAsync and _getTask takes the single area from
        /// OnGetAsync. The two fields are independent, so both requests can be pending at once.
        /// </summary>
        private TaskCompletionSource<List<WebVisitorArea>> _getAllTask;
        private TaskCompletionSource<WebVisitorArea> _getTask;

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<List<WebVisitorArea>>("OnGetAllAsync", (e) =>
                {
                    try
                    {
                        // A null field drops the reply, and TrySetResult ignores every reply after
                        // the first for the same source.
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex, "");
                    }

                });
                Connection.On<WebVisitorArea>("OnGetAsync", (e) =>
                 {
                     try
                     {
                         _getTask?.TrySetResult(e);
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
