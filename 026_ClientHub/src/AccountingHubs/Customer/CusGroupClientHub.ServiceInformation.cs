/*
 * Routes customer-group replies from the server to waiting task sources. There are two kinds of
 * reply: a full list of groups and a single group. The constructor keeps the context identifier
 * and hands the endpoint and logger to the retrying base connection. InitializeConnectionAsync
 * must then run so that a handler for each reply message is registered on the shared Connection.
 * Each handler completes only its own field, so the two replies never cross.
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
    public class CusGroupClientHub : RetriableHubConnection, PacketParser.Connection.LowLevel.Accounting.Entities.Customer.ICustomerGroupSignalRClient
    {
        public string ContextGuid { get; set; }

        /// <summary>
        /// A new ServiceInfo carrying the same fixed name is built on every read.
        /// </summary>
        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public CusGroupClientHub(string contextGuid, string endPointUrl , ILogger logger) : base(endPointUrl,logger)
        {
            ContextGuid = contextGuid;
        }


        /// <summary>
        /// Completed by the OnGetAllAsync reply; while this field is null the null-conditional call
        /// drops that reply.
        /// </summary>
        TaskCompletionSource<List<WebCusGroup>> _getAllTask;
        TaskCompletionSource<WebCusGroup> _getTask;
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<List<WebCusGroup>>("OnGetAllAsync", e =>
                {
                    try
                    {
                        // TrySetResult returns false instead of throwing when the source is
                        // already completed, so a duplicate reply is ignored.
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception ex )
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });
                Connection.On<WebCusGroup>("OnGetAsync", e =>
                {
                    try
                    {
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

            // Registration happens synchronously, so a completed task is returned.
            return Task.CompletedTask;
        }
    }
}
