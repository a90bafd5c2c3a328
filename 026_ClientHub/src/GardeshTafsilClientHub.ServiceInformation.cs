/*
 * Receives a single raw byte reply from a SignalR hub and completes a waiting task with it.
 * InitializeConnectionAsync maps the server method "OnGetAllItems" to _getAllTask. The bytes are
 * handed over as received, with no parsing here.
 */
using System;
using System.Threading.Tasks;
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace ClientHub
{
    public partial class GardeshTafsilClientHub : RetriableHubConnection, IGardeshTafsilSignalRClient
    {
        /// <summary>
        /// Completed with the byte array from "OnGetAllItems". The reply is ignored while the field
        /// is null.
        /// </summary>
        TaskCompletionSource<byte[]> _getAllTask;

        #region IGenericHubMembers
        /// <summary>
        /// قفسه حسابداری را برمی گرداند
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// نام سرویس را برمی گرداند
        /// </summary>
        public override ServiceInfo ServiceInformation
        {
            get
            {
                return new ServiceInfo("حسابداری");
            }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// Stores contextGuid and passes the endpoint and logger to RetriableHubConnection.
        /// </summary>
        public GardeshTafsilClientHub(string contextGuid, string endPointUrl, ILogger logger)
            : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region Overrides
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<byte[]>("OnGetAllItems", (e) =>
                {
                    try
                    {
                        // Only the first reply to a given source takes effect.
                        _getAllTask?.TrySetResult(e);

                    }
                    catch (Exception es)
                    {
                        // A handler error is logged and kept from leaving the handler.
                        WebErrorLog.Instance.StartLog(es);
                    }
                });
            }
            catch (Exception es)
            {
                WebErrorLog.Instance.StartLog(es);
            }
            // Returns an already completed task because nothing here is awaited.
            return Task.CompletedTask;
        }

        #endregion


    }
}
