/*
 * Receives compact customer data replies from a SignalR hub and completes the matching waiting
 * task. InitializeConnectionAsync registers three handlers, and each sets the result of its own
 * TaskCompletionSource field when the server calls the matching method name. The two list replies
 * arrive under different names and fill different fields, so the unfiltered and filtered requests
 * can be awaited separately. Errors are logged through WebErrorLog and are not rethrown.
 */
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters.Customer;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClientHub
{
    public partial class CustomerCompactClientHub : RetriableHubConnection, ICustomerCompactSignalRClient
    {
        /// <summary>
        /// Completed by "OnGetItem" with one customer.
        /// </summary>
        TaskCompletionSource<WebCusCompact> _getTask;
        /// <summary>
        /// Completed by "OnGetAllAsync".
        /// </summary>
        TaskCompletionSource<List<WebCusCompact>> _getAllTask;
        /// <summary>
        /// Completed by "OnGetAllByFilterAsync". It has the same payload type as _getAllTask but is
        /// a separate field, so filtered and unfiltered results never mix.
        /// </summary>
        TaskCompletionSource<List<WebCusCompact>> _getAllByFilter;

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
        /// Stores contextGuid and passes endPointUrl and logger to the base connection.
        /// </summary>
        public CustomerCompactClientHub(string contextGuid, string endPointUrl, ILogger logger)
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
                Connection.On<WebCusCompact>("OnGetItem", (e) =>
                {
                    try
                    {
                        // If no source is set, the reply is dropped. If the source has already
                        // completed, TrySetResult returns false.
                        _getTask?.TrySetResult(e);

                    }
                    catch (Exception es)
                    {
                        WebErrorLog.Instance.StartLog(es);
                    }
                });
                Connection.On<List<WebCusCompact>>("OnGetAllAsync", (e) =>
                {
                    try
                    {
                        _getAllTask?.TrySetResult(e);

                    }
                    catch (Exception es)
                    {
                        WebErrorLog.Instance.StartLog(es);
                    }
                });
                Connection.On<List<WebCusCompact>>("OnGetAllByFilterAsync", (e) =>
                {
                    try
                    {
                        _getAllByFilter?.TrySetResult(e);

                    }
                    catch (Exception es)
                    {
                        WebErrorLog.Instance.StartLog(es);
                    }
                });
            }
            catch (Exception es)
            {
                WebErrorLog.Instance.StartLog(es);
            }
            // Registration never awaits, so the method returns a completed task even when
            // registration failed and was logged.
            return Task.CompletedTask;
        }

        #endregion


    }
}
