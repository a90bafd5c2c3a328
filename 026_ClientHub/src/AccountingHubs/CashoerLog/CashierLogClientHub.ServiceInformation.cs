/*
 * Turns two server push messages from the accounting hub into completions of matching pending
 * tasks: a cashier log read from the database, and a save result. InitializeConnectionAsync binds
 * each message name to its own TaskCompletionSource field, so the two kinds of reply never share
 * state. A handler does nothing while its field is null. Errors inside a handler go to WebErrorLog
 * instead of being raised on the SignalR receive path.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.CashierLog;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs.CashoerLog
{
    public class CashierLogClientHub : RetriableHubConnection, ICashierLogSignalRClient
    {
        /// <summary>
        /// Awaited by a database fetch and completed with the WebCashierLog from
        /// OnGetFromDatabaseAsync.
        /// </summary>
        private TaskCompletionSource<WebCashierLog> _getFromDatabase;
        /// <summary>
        /// Awaited by a save and completed with the ReturnedSaveFuncInfo from OnSaveAsync.
        /// </summary>
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;


        public string ContextGuid { get; set; }
        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");


        public CashierLogClientHub(string contextGuid, string endPointUrl, ILogger logger)
            : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On("OnGetFromDatabaseAsync",
                    (WebCashierLog e) =>
                    {
                        try
                        {
                            _getFromDatabase?.TrySetResult(e);
                        }
                        catch (Exception exp)
                        {
                            WebErrorLog.Instance.StartLog(exp);
                        }
                    }
                );

                // Both registrations share one try block, so an exception while binding the first
                // message also skips binding this one.
                Connection.On("OnSaveAsync",
                    (ReturnedSaveFuncInfo e) =>
                    {
                        try
                        {
                            _saveTask?.TrySetResult(e);
                        }
                        catch (Exception exp)
                        {
                            WebErrorLog.Instance.StartLog(exp);
                        }
                    }
                );
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }

            return Task.CompletedTask;
        }
    }
}
