/*
 * SignalR client for file records tied to an entity: GetAllAsync fetches the files of one entity
 * and part, and SaveAsync sends one WebFileInfo. Both follow the same path: a fresh
 * TaskCompletionSource goes into a field, the server method is invoked, and the method waits for a
 * push that InitializeConnectionAsync routes into that field. The list reply arrives on
 * OnGetAllItems and the save reply on OnSaveResponse, each bounded by GetOutTime() and the
 * caller's token.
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
using PacketParser.BusinessLayer;
using PacketParser.Entities.Extentions;

namespace ClientHub
{
    public class FileInfoClientHub : RetriableHubConnection, IFileInfoSignalRClient
    {
        private TaskCompletionSource<List<WebFileInfo>> _getTask;
        /// <summary>
        /// Holds the pending save reply, whose ReturnedSaveFuncInfo is read back in SaveAsync.
        /// </summary>
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;

        //Propertys
        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public FileInfoClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // ?. drops a push when no call has created a source yet, and TrySetResult makes a
                // second push for the same call a no-op.
                Connection.On<List<WebFileInfo>>("OnGetAllItems", (e) =>
                {
                    try
                    {
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception exception)
                    {
                        WebErrorLog.Instance.StartLog(exception);
                    }
                });

                Connection.On<ReturnedSaveFuncInfo>("OnSaveResponse", (e) =>
                {
                    try
                    {
                        _saveTask?.TrySetResult(e);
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

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebFileInfo>>> GetAllAsync(Guid entityGuid, FileManagement_Parts part, bool justFromCache, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                // justFromCache is passed straight to the server; this client does no caching of
                // its own.
                InvokeParameters = new List<object>
                {
                    entityGuid,
                    part,
                    justFromCache
                };

                _getTask = new TaskCompletionSource<List<WebFileInfo>>();

                // The token cancels the source too, so cancelling ends the wait before the
                // timeout.
                token.Register(() => _getTask.TrySetCanceled(token));

                await Connection.InvokeCoreAsync("GetAllAsync", InvokeParameters.ToArray(), cancellationToken: token);

                // The invoke only confirms that the server method ran. The data comes later in a
                // separate push, so this waits for it, bounded by GetOutTime and the token.
                var result = await _getTask.Task.WaitAsync<List<WebFileInfo>>(GetOutTime(), token);

                ReturnedSaveFuncInfoWithValue<List<WebFileInfo>> res = new ReturnedSaveFuncInfoWithValue<List<WebFileInfo>>();

                // A non-null list, even an empty one, sets Result to true; a null reply leaves the
                // result without a Value.
                if (result != null)
                {
                    res.Value = result;
                    res.Result = true;
                }

                return res;
            }, funcName: nameof(GetAllAsync), token: token, tranName: tranName);

            return res;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(WebFileInfo item, CancellationToken token, string tranName = null)
        {
            var res = await ExecuteMethodAsync(ContextGuid, async () =>
            {
                // The item is sent as the single positional argument of the server's SaveAsync.
                InvokeParameters = new List<object>
                {
                    item
                };

                _saveTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();

                token.Register(() => _saveTask.TrySetCanceled(token));

                await Connection.InvokeCoreAsync("SaveAsync", InvokeParameters.ToArray(), cancellationToken: token);

                var result = await _saveTask.Task.WaitAsync<ReturnedSaveFuncInfo>(GetOutTime(), token);

                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

                // Both the server's exceptions and its Result flag are copied into a new object; a
                // null reply leaves that object as constructed.
                if (result != null)
                {
                    res.AddException(result.Exceptions);
                    res.Result = result.Result;
                }

                return res;
            }, funcName: nameof(SaveAsync), token: token, tranName: tranName);

            return res;
        }
    }
}
