/*
 * Routes two server pushes into awaited results. OnGetAsync completes _getTask with a WebMoein,
 * and OnSaveAsync completes _saveTask with a ReturnedSaveFuncInfo. InitializeConnectionAsync only
 * registers both handlers and returns at once. Failures, whether during registration or while
 * completing a source, are logged through WebErrorLog and never thrown.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.Moein;
using PacketParser.Entities;
using Serilog;

namespace ClientHub.AccountingHubs.Moein
{
    public class MoeinClientHub : RetriableHubConnection, IMoeinSignalRClient
    {
        private TaskCompletionSource<WebMoein> _getTask;

        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;

        public string ContextGuid { get; set; }

        /// <summary>
        /// The expression body builds a new ServiceInfo on every read. It carries the same fixed
        /// label as the other accounting hubs shown.
        /// </summary>
        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        /// <summary>
        /// The endpoint URL and logger go to the base connection, while ContextGuid is only stored
        /// here and stays settable afterwards.
        /// </summary>
        public MoeinClientHub(string contextGuid, string endPointUrl, ILogger logger) :base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<WebMoein>("OnGetAsync", (e) =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                Connection.On<ReturnedSaveFuncInfo>("OnSaveAsync", (e) =>
                {
                    try
                    {
                        // A null _saveTask means no save is awaiting a reply, so the push is
                        // dropped. A second push for an already completed source is ignored by
                        // TrySetResult.
                        _saveTask?.TrySetResult(e);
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
