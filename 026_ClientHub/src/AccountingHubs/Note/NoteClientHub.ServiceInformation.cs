/*
 * Connects to the accounting note hub and turns four server callbacks into results for pending
 * requests. InitializeConnectionAsync registers one handler per callback name on the inherited
 * Connection. Each handler completes the matching TaskCompletionSource field, so a reply is
 * delivered only if that field holds a source when the callback arrives. Errors are logged through
 * WebErrorLog rather than rethrown.
 */
using ClientHub.AccountingHubs;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.Note;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs.Note
{
    public class NoteClientHub : RetriableHubConnection, INoteSignalRClient, IGenericSignalRClient
    {
        public NoteClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get ; set ; }

        /// <summary>
        /// Builds a new ServiceInfo with a fixed label on every read.
        /// </summary>
        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");
        /// <summary>
        /// Each of these four sources carries one pending reply: the list, single-note, count and
        /// save callbacks below each complete their own field.
        /// </summary>
        private TaskCompletionSource<List<WebNote>> _getAllByFilterTask;
        private TaskCompletionSource<WebNote> _getTask;
        private TaskCompletionSource<int> _countNumber;
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // TrySetResult returns false instead of throwing when the source has already
                // completed, so a duplicate or late callback is ignored. A null field drops the
                // message.
                Connection.On<List<WebNote>>("OnGetAllByFilterAsync", (e) =>
                {
                    try
                    {
                        _getAllByFilterTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex, "");
                    }


                });
                Connection.On<WebNote>("OnGetAsync", (e) =>
                 {
                     try
                     {
                         _getTask?.TrySetResult(e);
                     }
                     catch (Exception ex)
                     {
                        WebErrorLog.Instance.StartLog(ex, "");
                    }


                 });
                // The count arrives as a plain int; the handler passes it to _countNumber
                // unchanged, without checking it.
                Connection.On<int>("OnCountNumbersInGroupAsync", (e) =>
                 {
                     try
                     {
                         _countNumber?.TrySetResult(e);
                     }
                     catch (Exception ex)
                     {
                        WebErrorLog.Instance.StartLog(ex, "");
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
                        WebErrorLog.Instance.StartLog(ex, "");
                    }
                 }); 
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }

            // The handlers are registered synchronously, so the returned task is already complete.
            return Task.CompletedTask;
        }
    }
}
