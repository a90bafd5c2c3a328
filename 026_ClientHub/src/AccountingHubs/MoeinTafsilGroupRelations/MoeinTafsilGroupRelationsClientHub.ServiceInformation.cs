/*
 * Turns the server's OnGetAllAsync push into the result of _getAllTask, so a caller awaiting that
 * source receives the list of WebMoeinTafsilGroupRelation. InitializeConnectionAsync only
 * registers this single handler, logs any failure through WebErrorLog and always returns a
 * completed task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.MoeinTafsilGroupRelations;
using PacketParser.Entities;
using Serilog;

namespace ClientHub.AccountingHubs.MoeinTafsilGroupRelations
{
    public class MoeinTafsilGroupRelationsClientHub : RetriableHubConnection, IMoeinTafsilGroupRelationsSignalRClient
    {
        private TaskCompletionSource<List<WebMoeinTafsilGroupRelation>> _getAllTask;

        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public MoeinTafsilGroupRelationsClientHub(string contextGuid, string endPointUrl, ILogger logger) :base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The generic argument must match the payload the server sends, so the list can be
                // deserialized before the handler runs. A push that arrives with no pending source
                // is discarded by the null-conditional call.
                Connection.On<List<WebMoeinTafsilGroupRelation>>("OnGetAllAsync", (e) =>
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
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }


            // This is returned even after a logged registration failure, so awaiting it never
            // reveals whether the handler was attached.
            return Task.CompletedTask;
        }
    }
}
