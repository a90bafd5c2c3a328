/*
 * Receives the replies of the detail-number hub, which is the broadest of these hubs, and
 * completes a task source for each of seven message names. The constructor stores the context
 * identifier and forwards the endpoint and logger to the retrying base connection.
 * InitializeConnectionAsync attaches all handlers to the inherited Connection. From then on, each
 * incoming message sets the result of exactly one field. Field names do not always match message
 * names, so the mapping is recorded on the fields below. Every handler and the registration block
 * log exceptions to WebErrorLog instead of throwing.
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

namespace ClientHub.AccountingHubs.Hesab
{
    public class TafsilNumberClientHub : RetriableHubConnection, PacketParser.Connection.LowLevel.Accounting.Entities.Hesab.ITafsilNumberSignalRClient
    {
        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public TafsilNumberClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }


        /// <summary>
        /// Completed by the OnGetInfoAsync reply, not by any message whose name mirrors this field.
        /// </summary>
        TaskCompletionSource<List<WebTafsilNumbers>> _task;
        /// <summary>
        /// Completed by OnGetAllAsync, with the same list type as _task but from a different
        /// message.
        /// </summary>
        TaskCompletionSource<List<WebTafsilNumbers>> _getAllTask;
        /// <summary>
        /// Completed by OnGetInfoByCalcNumberAsync, not by OnGetInfoAsync. For example, a list sent
        /// under OnGetInfoAsync goes to _task and leaves this field pending.
        /// </summary>
        TaskCompletionSource<List<WebTafsilNumbers>> _getInfoTask;
        /// <summary>
        /// Receives the plain string list sent by OnGetTitleListAsync.
        /// </summary>
        TaskCompletionSource<List<string>> _getTitle;
        /// <summary>
        /// The remove and range-save results share ReturnedSaveFuncInfo and are told apart only by
        /// their message names.
        /// </summary>
        TaskCompletionSource<ReturnedSaveFuncInfo> _removeTask;
        TaskCompletionSource<ReturnedSaveFuncInfo> _saveRangeTask;
        /// <summary>
        /// Completed with report rows by OnGetAllReportAsync.
        /// </summary>
        TaskCompletionSource<List<WebTafsilNumberReport>> _getAllReport;

        public override Task InitializeConnectionAsync()
        {
            try
            {
               Connection.On<List<WebTafsilNumbers>>("OnGetInfoAsync", e =>
                {
                    try
                    {
                        // A null _task drops the reply, and a completed one ignores it, because
                        // TrySetResult does not throw in that case.
                        _task?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });
               Connection.On<List<WebTafsilNumbers>>("OnGetAllAsync", e =>
               {
                   try
                   {
                       _getAllTask?.TrySetResult(e);
                   }
                   catch (Exception ex)
                   {
                       WebErrorLog.Instance.StartLog(ex);
                   }
               });
               Connection.On<List<string>>("OnGetTitleListAsync", e =>
               {
                   try
                   {
                       // An empty list is passed through unchanged as a valid result.
                       _getTitle?.TrySetResult(e);
                   }
                   catch (Exception ex)
                   {
                       WebErrorLog.Instance.StartLog(ex);
                   }
               });
                Connection.On<ReturnedSaveFuncInfo>("OnRemoveAsync", e =>
                {
                    try
                    {
                        // Carries the outcome of a removal back to whoever holds _removeTask.
                        _removeTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });
                Connection.On<List<WebTafsilNumberReport>>("OnGetAllReportAsync", e =>
                {
                   try
                   {
                       _getAllReport?.TrySetResult(e);
                   }
                   catch (Exception ex)
                   {
                       WebErrorLog.Instance.StartLog(ex);
                   }
                });
                Connection.On<List<WebTafsilNumbers>>("OnGetInfoByCalcNumberAsync", e =>
                {
                   try
                   {
                       // This handler fills _getInfoTask and shares no state with the
                       // OnGetInfoAsync handler, even though both receive List<WebTafsilNumbers>.
                       _getInfoTask?.TrySetResult(e);
                   }
                   catch (Exception ex)
                   {
                       WebErrorLog.Instance.StartLog(ex);
                   }
                });
                Connection.On<ReturnedSaveFuncInfo>("OnSaveRangeAsync", e =>
                {
                    try
                    {
                        // Completes the range-save result; a second OnSaveRangeAsync reply is
                        // ignored once this source is done.
                        _saveRangeTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

            }
            catch (Exception e)
            {
                // A failure here leaves the handlers registered before it still active, and the
                // method still returns a completed task.
                WebErrorLog.Instance.StartLog(e);
            }

            return Task.CompletedTask;
        }
    }
}
