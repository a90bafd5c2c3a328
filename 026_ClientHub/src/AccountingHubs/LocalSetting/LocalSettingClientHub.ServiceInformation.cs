/*
 * Relays one server push into an awaited result: when the hub sends OnGetAsync carrying a string,
 * the handler completes _getTask so the awaiting caller receives that text.
 * InitializeConnectionAsync only registers this handler, and every exception is logged through
 * WebErrorLog instead of reaching the caller.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.LocalSetting;
using PacketParser.Entities;
using Serilog;

namespace ClientHub.AccountingHubs.LocalSetting
{
    public class LocalSettingClientHub : RetriableHubConnection, ILocalSettingSignalRClient
    {
        private TaskCompletionSource<string> _getTask;

        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public LocalSettingClientHub(string contextGuid, string endPointUrl, ILogger logger) :base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }


        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<string>("OnGetAsync", (e) =>
                {
                    try
                    {
                        // A push with no pending source is dropped, and a repeat after completion
                        // is ignored because TrySetResult returns false instead of throwing.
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


            // The task is already complete, even when registration failed, so the caller learns of
            // a failure only from the error log.
            return Task.CompletedTask;
        }
    }
}
