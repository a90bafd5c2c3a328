/*
 * Maps six server pushes onto pending sources, each completed with the payload of its hub method:
 * lists, a single WebNoteGroup, a child count and a save outcome. InitializeConnectionAsync
 * attaches every handler in one try block, so a failure partway through logs once and skips the
 * registrations after it. Inside each handler a missing source drops the message, and a completed
 * one ignores repeats.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.NoteGroup;
using PacketParser.Entities;
using Serilog;

namespace ClientHub.AccountingHubs.NoteGroup
{
    public class NoteGroupClientHub : RetriableHubConnection, INoteGroupSignalRClient
    {
        private TaskCompletionSource<List<WebNoteGroup>> _getAllTask;

        private TaskCompletionSource<List<WebNoteGroup>> _getAllByGuidTask;

        private TaskCompletionSource<WebNoteGroup> _checkTask;

        private TaskCompletionSource<WebNoteGroup> _getTask;

        /// <summary>
        /// This source is completed with the int sent by OnCountGroupChildsAsync, and the awaiting
        /// caller gets that number as the child count.
        /// </summary>
        private TaskCompletionSource<int> _countGroup;

        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;

        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public NoteGroupClientHub(string contextGuid, string endPointUrl, ILogger logger) :base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<List<WebNoteGroup>>("OnGetAllAsync", (e) =>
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

                // OnCheckNameAsync replies with a WebNoteGroup, not a flag, so the caller awaiting
                // _checkTask receives whatever group the server returns for the checked name.
                Connection.On<WebNoteGroup>("OnCheckNameAsync", (e) =>
                {
                    try
                    {
                        _checkTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                // This handler is registered under the same name as the first OnGetAllAsync
                // handler. One incoming OnGetAllAsync message therefore runs both handlers and
                // completes whichever of _getAllTask and _getAllByGuidTask is currently set, with
                // the same list.
                Connection.On<List<WebNoteGroup>>("OnGetAllAsync", (e) =>
                {
                    try
                    {
                        _getAllByGuidTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                // _getTask and _checkTask share the WebNoteGroup type but differ by method name,
                // so a get reply cannot complete a pending name check.
                Connection.On<WebNoteGroup>("OnGetAsync", (e) =>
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

                Connection.On<int>("OnCountGroupChildsAsync", (e) =>
                {
                    try
                    {
                        _countGroup?.TrySetResult(e);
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
                // Catches only failures raised while attaching handlers. The handlers still
                // registered before the failing one stay active.
                WebErrorLog.Instance.StartLog(e);
            }


            return Task.CompletedTask;
        }
    }
}
