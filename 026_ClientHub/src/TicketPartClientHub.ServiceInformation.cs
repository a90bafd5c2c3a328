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
    /// Represents a client for interacting with SignalR-based operations related to the TicketPart entity.
    /// </summary>
    public class TicketPartClientHub : RetriableHubConnection, ITicketPartSignalRClient
    {
        /// <summary>
        /// The hub methods complete these sources; null until a caller assigns one, and a reply
        /// that arrives while null is dropped.
        /// </summary>
        private TaskCompletionSource<List<WebTicketPart>> _getAllTask;
        private TaskCompletionSource<WebTicketPart> _getTask;

        /// <summary>
        /// Gets or sets the context guid associated with the TicketPartClientHub.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Gets the service information related to SignalR operations.
        /// </summary>
        public override ServiceInfo ServiceInformation
        {
            get { return new ServiceInfo("تیکت"); }
        }

        public TicketPartClientHub(string contextGuid, string endPointUrl, ILogger logger) :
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
            try
            {
                // Handlers only register callbacks here, so the method never awaits and returns a
                // completed task.
                Connection.On<List<WebTicketPart>>("OnGetAllItems", e =>
                {
                    try
                    {
                        // TrySetResult ignores a second reply for the same source instead of
                        // throwing, so only the first reply reaches the waiting caller.
                        _getAllTask?.TrySetResult(e);
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged and swallowed so a bad reply cannot break the
                        // connection's receive loop.
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });

                Connection.On<WebTicketPart>(@"OnGetItem", e =>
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
            }
            catch (Exception ex)
            {
                // Registration failures are logged, not rethrown, so the caller still gets a
                // completed task without these handlers.
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }
    }
}
