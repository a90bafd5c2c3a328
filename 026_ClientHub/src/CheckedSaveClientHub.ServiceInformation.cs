/*
 * SignalR client for checked-save records with a single call: GetAllAsync stores a fresh
 * TaskCompletionSource in _getAllTask, invokes the server's GetAllAsync, and waits for the
 * OnGetAllItems push that InitializeConnectionAsync wires to that field. The wait is bounded by
 * GetOutTime() and the caller's token, and the whole call runs inside ExecuteMethodAsync with
 * ContextGuid.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Business;
using PacketParser.Business.Extentions;
using PacketParser.Business.Interfaces.Public;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Business.Hubs;
using PacketParser.Entities.Extentions;
using PacketParser.BusinessLayer;

namespace ClientHub
{
    public class CheckedSaveClientHub : RetriableHubConnection, ICheckedSaveSignalRClient
    {
        private TaskCompletionSource<List<WebCheckedSave>> _getAllTask;

        //Propertys
        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public CheckedSaveClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl,
            logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // ?. drops a push that arrives before any call has set the field, and TrySetResult
                // ignores a repeat push once the source is done.
                Connection.On<List<WebCheckedSave>>("OnGetAllItems", (e) =>
                {
                    try
                    {
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        WebErrorLog.Instance.StartLog(exception);
                    }
                });
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }

            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebCheckedSave>>> GetAllAsync(checkedTablReportType reportType, Guid hesabGuid, bool? status, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                // Sent by position, so reportType, hesabGuid and status must stay in the server
                // method's order; a null status is sent as is.
                InvokeParameters = new List<object>
                {
                    reportType,
                    hesabGuid,
                    status
                };

                _getAllTask = new TaskCompletionSource<List<WebCheckedSave>>();

                // Ties the token to the source so that cancelling ends the wait right away.
                token.Register(() => _getAllTask.TrySetCanceled(token));

                await Connection.InvokeCoreAsync("GetAllAsync", InvokeParameters.ToArray(), cancellationToken: token);

                var result = await _getAllTask.Task.WaitAsync<List<WebCheckedSave>>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<List<WebCheckedSave>> res = new ReturnedSaveFuncInfoWithValue<List<WebCheckedSave>>();

                // Only a non-null list sets Result; an empty list still counts as success.
                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetAllAsync), token: token, tranName: tranName);

            return res;
        }
    }
}
