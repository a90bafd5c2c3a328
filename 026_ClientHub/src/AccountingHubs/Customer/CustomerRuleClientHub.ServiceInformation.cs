/*
 * Binds customer-role replies from the hub to task sources. The reply is either a list of
 * WebCustomerRole or a single role. Construction stores the context identifier and passes the
 * endpoint and logger to the retrying base. InitializeConnectionAsync registers both handlers on
 * the inherited Connection, and it must be called before replies can reach the fields. Errors are
 * logged to WebErrorLog and are not propagated.
 */
using System;
using Common.Interfaces.Connection;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;
using Serilog;
using System.Collections.Generic;
using System.Threading.Tasks;
using IConnectionInitializer = _01_Connections.IConnectionInitializer;

namespace ClientHub.AccountingHubs.Customer
{
    public class CustomerRuleClientHub :RetriableHubConnection,PacketParser.Connection.LowLevel.Accounting.Entities.Customer.ICustomerRoleSignalRClient
    {
        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public CustomerRuleClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl,logger)
        {
            ContextGuid = contextGuid;
        }

  
        /// <summary>
        /// Completed by OnGetAllAsync with the whole role list.
        /// </summary>
        TaskCompletionSource<List<WebCustomerRole>> _getAllTask;
        /// <summary>
        /// Completed by OnGetAsync with one role; it is independent of _getAllTask.
        /// </summary>
        TaskCompletionSource<WebCustomerRole> _getTask;
        public override Task InitializeConnectionAsync()
        {
            try
            {
                
               Connection.On<List<WebCustomerRole>>("OnGetAllAsync", e =>
               {
                   try
                   {
                       // If the list source is null the reply is dropped, and if it is already
                       // completed the reply is ignored.
                       _getAllTask?.TrySetResult(e);
                   }
                   catch (Exception ex)
                   {
                       WebErrorLog.Instance.StartLog(ex);
                   }
               });
               Connection.On<WebCustomerRole>("OnGetAsync", e =>
               {
                   try
                   {
                       _getTask?.TrySetResult(e);
                   }
                   catch (Exception ex)
                   {
                       WebErrorLog.Instance.StartLog(ex);
                   }
               });
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }

            // The work is synchronous registration, so a finished task is returned.
            return Task.CompletedTask;
        }
    }
}
