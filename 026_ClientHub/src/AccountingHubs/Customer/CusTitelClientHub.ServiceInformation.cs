/*
 * Connects to the customer-title hub and turns its two reply messages into completed task sources.
 * One reply is a list of WebCusTitle items and the other is a single item. The context identifier
 * is stored locally, while the endpoint and logger go to the retrying base class. Replies are only
 * received after InitializeConnectionAsync has attached the handlers to the inherited Connection.
 * Any error during registration or completion is written to WebErrorLog rather than thrown.
 */
using System;
using Common.Interfaces.Connection;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System.Collections.Generic;
using System.Threading.Tasks;
using IConnectionInitializer = _01_Connections.IConnectionInitializer;

namespace ClientHub.AccountingHubs.Customer
{
    public class CusTitelClientHub: RetriableHubConnection, PacketParser.Connection.LowLevel.Accounting.Entities.Customer.ICustomerTitelSignalRClient
    {
        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public CusTitelClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

 
        /// <summary>
        /// Receives the OnGetAllAsync list; when the field is null the reply is not kept anywhere.
        /// </summary>
        TaskCompletionSource<List<WebCusTitle>> _getAllTask;
        TaskCompletionSource<WebCusTitle> _getTask;
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<List<WebCusTitle>>("OnGetAllAsync", e =>
                {
                    try
                    {
                        // If this source already holds a result, TrySetResult leaves it unchanged
                        // and a later reply is lost.
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception ex )
                    {
                        // Logging here keeps a failure inside one reply from escaping the handler.
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });
                
                Connection.On<WebCusTitle>("OnGetAsync", e =>
                {
                    try
                    {
                        // This is the single-item reply, completed independently of the list reply
                        // above.
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex )
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }

            // Nothing is awaited, so callers get an already finished task.
            return Task.CompletedTask;
        }
    }
}
