/*
 * Receives SignalR hub replies for one service and hands each reply to a waiting caller through a
 * pending TaskCompletionSource. InitializeConnectionAsync registers one handler per server message
 * name, and each handler completes its matching field, so these fields are shared between the
 * handlers and whatever code assigns them before a request is sent. A reply that arrives while its
 * field is null is dropped. Because TrySetResult is used, a second reply for an already completed
 * source is ignored rather than throwing.
 */
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Base;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Extensions;
using PacketParser.Filters;
using PacketParser.Global;
using PacketParser.Packeting;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;
using Serilog;
using System.Collections.Generic;

namespace ClientHub
{
    /// <summary>
    /// Represents a client for interacting with SignalR-based operations related to the Tafsil entity.
    /// </summary>
    public class TafsilClientHub : RetriableHubConnection, ITafsilSignalRClient
    {
        /// <summary>
        /// The handlers read these fields when a reply arrives, not when the request was made.
        /// Replacing a source while a reply is outstanding makes that reply complete the new source
        /// and leaves the old one waiting.
        /// </summary>
        private TaskCompletionSource<WebTafsil> _getTask;
        private TaskCompletionSource<WebTafsil> _getByType;
        private TaskCompletionSource<WebTafsil> _getByCode;
        private TaskCompletionSource<List<WebTafsil>> _getAllTask;
        private TaskCompletionSource<ReturnedSaveFuncInfoWithValue<long>> _nextCodeTask;
        private TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;

        /// <summary>
        /// Gets or sets the context guid associated with the TafsilClientHub.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Gets the service information related to SignalR operations.
        /// </summary>
        public override ServiceInfo ServiceInformation
        {
            // A new ServiceInfo is built on every read, so callers should not rely on getting the
            // same instance twice.
            get { return new ServiceInfo("حسابداری"); }
        }

        public TafsilClientHub(string contextGuid, string endPointUrl, ILogger logger) :
            base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Initializes the SignalR connection and sets up handlers for incoming messages.
        /// </summary>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public override Task InitializeConnectionAsync()
        {
            // Registration failures, including a null Connection, are logged and swallowed. The
            // returned task still completes successfully, so the caller cannot tell that handlers
            // are missing.
            try
            {
                Connection.On<WebTafsil>(@"OnGetTafsil", e =>
                {
                    try
                    {
                        // An exception while completing the source is logged here instead of
                        // propagating out of the handler.
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                Connection.On<List<WebTafsil>>("OnGetAllItems", e =>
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

                Connection.On<ReturnedSaveFuncInfoWithValue<long>>("OnNextCodeInGroupAsync", e =>
                {
                    try
                    {
                        _nextCodeTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                // This reply completes _getByType, while OnGetByCodeAsync below completes
                // _getByCode. Both messages carry a WebTafsil, so only the message name tells them
                // apart.
                Connection.On<WebTafsil>(@"OnGetByTypeAndCodeAsync", e =>
                {
                    try
                    {
                        _getByType?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                Connection.On<WebTafsil>(@"OnGetByCodeAsync", e =>
                {
                    try
                    {
                        _getByCode?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                Connection.On<ReturnedSaveFuncInfo>(@"OnSaveAsync", e =>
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
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            // Handler registration happens synchronously above, so there is nothing to await.
            return Task.CompletedTask;
        }
    }
}
