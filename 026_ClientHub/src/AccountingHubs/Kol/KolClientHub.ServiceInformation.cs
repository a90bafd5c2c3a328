/*
 * Relays one server push into an awaited result: when the hub sends OnGetAsync with a WebKol, the
 * handler completes _getTask so whoever awaits that source receives the value.
 * InitializeConnectionAsync only registers the handler, and any failure, whether during
 * registration or inside the handler, goes to WebErrorLog instead of being thrown.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.Kol;
using PacketParser.Entities;
using Serilog;

namespace ClientHub.AccountingHubs.Kol
{
    public class KolClientHub : RetriableHubConnection, IKolSignalRClient
    {
        private TaskCompletionSource<WebKol> _getTask;

        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public KolClientHub(string contextGuid, string endPointUrl, ILogger logger) :base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<WebKol>("OnGetAsync", (e) =>
                {
                    try
                    {
                        // The null-conditional call drops a message that arrives while no source
                        // is pending. TrySetResult ignores a second message once the source has
                        // completed, so a duplicate push cannot throw.
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }


            return Task.CompletedTask;
        }
    }
}
