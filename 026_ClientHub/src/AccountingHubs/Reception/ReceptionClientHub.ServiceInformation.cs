/*
 * Connects to the accounting reception hub and hands its single OnGetResponseAsync callback to a
 * pending TaskCompletionSource. InitializeConnectionAsync registers the handler on the inherited
 * Connection. Any exception, whether during registration or in the handler, is logged through
 * WebErrorLog instead of rethrown.
 */
using ClientHub.AccountingHubs;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.Reception;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs.Reception
{
    public class ReceptionClientHub : RetriableHubConnection, IReceptionSignalRClient, IGenericSignalRClient
    {
        public ReceptionClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get ; set ; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        private TaskCompletionSource<WebReceptionReport> _getTask;

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<WebReceptionReport>("OnGetResponseAsync", (e) =>
                {
                    try
                    {
                        // With no pending source the report is dropped, and any reply after the
                        // source completes is ignored by TrySetResult.
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex, "");
                    }
                }); 
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }

            return Task.CompletedTask;
        }
    }
}
