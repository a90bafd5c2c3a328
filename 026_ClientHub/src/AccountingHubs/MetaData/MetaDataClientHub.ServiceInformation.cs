/*
 * Turns three server pushes into awaited results. Each hub method name completes its own pending
 * source: OnGetAllAsync completes _getTask with the list of WebMetaData, OnRemoveRangeAsync
 * completes _removeTask, and OnSaveAsync completes _saveTask. Because each reply is routed by
 * method name and not by payload type, a save reply never completes a pending remove, even though
 * both carry ReturnedSaveFuncInfo.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.MetaData;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace ClientHub.AccountingHubs.MetaData
{
    public class MetaDataClientHub : RetriableHubConnection, IMetaDataSignalRClient
    {
        /// <summary>
        /// Each source holds the outcome of at most one outstanding request of its kind. Once it is
        /// completed, later pushes for the same method are ignored until a new source replaces it.
        /// </summary>
        private TaskCompletionSource<List<WebMetaData>> _getTask;

        private TaskCompletionSource<ReturnedSaveFuncInfo> _removeTask;

        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;

        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public MetaDataClientHub(string contextGuid, string endPointUrl, ILogger logger) :base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // If no get request is pending, _getTask is null and the incoming list is
                // discarded.
                Connection.On<List<WebMetaData>>("OnGetAllAsync", (e) =>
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

                // This source is kept apart from _saveTask, so a remove reply and a save reply in
                // flight at the same moment cannot complete each other.
                Connection.On<ReturnedSaveFuncInfo>("OnRemoveRangeAsync", (e) =>
                {
                    try
                    {
                        _removeTask?.TrySetResult(e);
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
                // This catch covers only the registration calls. Exceptions thrown later inside a
                // handler are caught by that handler's own try block.
                WebErrorLog.Instance.StartLog(e);
            }


            return Task.CompletedTask;
        }
    }
}
