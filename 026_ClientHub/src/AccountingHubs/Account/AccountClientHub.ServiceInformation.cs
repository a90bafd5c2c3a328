/*
 * Receives the account-sum value that a SignalR hub pushes to this client and hands it to the
 * caller waiting on the pending task. The class passes the endpoint and logger to
 * RetriableHubConnection and binds its one server-to-client message in InitializeConnectionAsync.
 * A waiting caller must already have set the pending source when the reply arrives, because the
 * handler only completes a source that exists at that moment.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.Account;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs.Account
{
    public class AccountClientHub : RetriableHubConnection, IAccountSignalRClient
    {
        /// <summary>
        /// Pending account-sum result, completed with the decimal from
        /// OnGetAccountSumResponseAsync; while it is null the reply is dropped.
        /// </summary>
        private TaskCompletionSource<decimal> _getAccountTask;


        public string ContextGuid { get; set; }
        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");


        public AccountClientHub(string contextGuid, string endPointUrl, ILogger logger)
            : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }


        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On("OnGetAccountSumResponseAsync",
                    (decimal e) =>
                    {
                        try
                        {
                            // TrySetResult does not throw on an already completed source, so only
                            // the first reply reaches the waiting caller.
                            _getAccountTask?.TrySetResult(e);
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

            // Registration is synchronous, so an already completed task is returned even when
            // registration failed and was only logged.
            return Task.CompletedTask;
        }
    }
}
