using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Extensions;
using PacketParser.Filters;
using PacketParser.Global;
using PacketParser.Packeting;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;
using Serilog;

namespace ClientHub
{
    /// <summary>
    /// Represents a client for interacting with SignalR-based operations related to the UserInformation entity.
    /// </summary>
    public class UserInformationClientHub : RetriableHubConnection, IUserInfoSignalRClient
    {
        /// <summary>
        /// Completed by the OnGetItem handler; null until a request assigns it.
        /// </summary>
        private TaskCompletionSource<WebUserInformation> _getTask;

        /// <summary>
        /// Gets or sets the context guid associated with the UserInformationClientHub.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Gets the service information related to SignalR operations.
        /// </summary>
        public override ServiceInfo ServiceInformation
        {
            // Shares its service information value with UserAccClientHub and TafsilClientHub.
            get { return new ServiceInfo("حسابداری"); }
        }

        public UserInformationClientHub(string contextGuid, string endPointUrl, ILogger logger) :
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
                // Uses the same method name as the ticket-part single-item reply, but on its own
                // connection, so the two do not collide.
                Connection.On<WebUserInformation>(@"OnGetItem", e =>
                {
                    try
                    {
                        // Only the first reply completes the source; with no pending source the
                        // reply is dropped.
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
                // Errors here are logged, not rethrown, so a failed registration is visible only
                // in the log.
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }
    }
}
