/*
 * Receives call log detail replies from a SignalR hub and hands each one to a waiting task.
 * InitializeConnectionAsync registers one handler per server method name, and each handler
 * completes the TaskCompletionSource field tied to that name. A caller that stores a fresh source
 * in the field before the reply arrives can await the result. Connection setup and retries come
 * from RetriableHubConnection.
 */
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters.Crm;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClientHub
{
    public partial class CallingLogDetailClientHub : RetriableHubConnection, ICallingLogDetailSignalRClient
    {
        /// <summary>
        /// Completed with the list pushed under "OnGetAllByFilter". While the field is null, that
        /// reply is dropped.
        /// </summary>
        TaskCompletionSource<List<WebCallingLogDetail>> _getAllTask;
        /// <summary>
        /// Completed by "OnGetAsync" with a single item.
        /// </summary>
        TaskCompletionSource<WebCallingLogDetail> _getTask;
        /// <summary>
        /// Completed by "OnSaveAsync" with the server's save outcome.
        /// </summary>
        TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;

        #region IGenericHubMembers
        /// <summary>
        /// قفسه مرکز تماس را برمی گرداند
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// نام سرویس را برمی گرداند
        /// </summary>
        public override ServiceInfo ServiceInformation
        {
            get
            {
                return new ServiceInfo("مرکز تماس");
            }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// contextGuid is stored as given, and endPointUrl and logger go to the base connection.
        /// </summary>
        public CallingLogDetailClientHub(string contextGuid, string endPointUrl, ILogger logger)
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
                Connection.On<List<WebCallingLogDetail>>("OnGetAllByFilter", (e) =>
                {
                    try
                    {
                        // TrySetResult takes effect only for the first reply to a given source.
                        // Later replies to the same source return false instead of throwing.
                        _getAllTask?.TrySetResult(e);

                    }
                    catch (Exception es)
                    {
                        // Errors are logged here so the exception never leaves the handler.
                        WebErrorLog.Instance.StartLog(es);
                    }
                });
                Connection.On<WebCallingLogDetail>("OnGetAsync", (e) =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);

                    }
                    catch (Exception es)
                    {
                        WebErrorLog.Instance.StartLog(es);
                    }
                });
                Connection.On<ReturnedSaveFuncInfo>("OnSaveAsync", (e) =>
                {
                    try
                    {
                        _saveTask?.TrySetResult(e);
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
            // Registration is synchronous, so a completed task is returned. A registration failure
            // is only logged and is not reported to the caller.
            return Task.CompletedTask;
        }

        #endregion


    }
}
