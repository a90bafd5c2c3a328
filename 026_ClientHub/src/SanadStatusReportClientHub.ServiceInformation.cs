/*
 * Receives document status report lists from a SignalR hub and completes a waiting task with each
 * one. InitializeConnectionAsync binds the server method "OnGetAllItems" to _getTask. The binding
 * applies only to this connection, so the same name used on other hub clients does not cross over.
 */
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities.Interfaces;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClientHub
{
    public partial class SanadStatusReportClientHub : RetriableHubConnection, ISanadStatusReportSignalRClient
    {
        /// <summary>
        /// Completed with the report list from "OnGetAllItems". A reply that arrives while the
        /// field is null is lost.
        /// </summary>
        TaskCompletionSource<List<WebSanadStatusReport>> _getTask;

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
        /// Stores contextGuid and hands endPointUrl and logger to the base constructor.
        /// </summary>
        public SanadStatusReportClientHub(string contextGuid, string endPointUrl, ILogger logger)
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
                Connection.On<List<WebSanadStatusReport>>("OnGetAllItems", (e) =>
                {
                    try
                    {
                        // TrySetResult returns false rather than throwing when the source has
                        // already completed.
                        _getTask?.TrySetResult(e);

                    }
                    catch (Exception es)
                    {
                        // The error is logged and the handler returns normally.
                        WebErrorLog.Instance.StartLog(es);
                    }
                });
            }
            catch (Exception es)
            {
                WebErrorLog.Instance.StartLog(es);
            }
            // Registration is synchronous, and its failures are only logged.
            return Task.CompletedTask;
        }

        #endregion


    }
}
