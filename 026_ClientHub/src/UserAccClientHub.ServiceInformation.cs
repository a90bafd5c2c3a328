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
    /// Represents a client for interacting with SignalR-based operations related to the UserAcc entity.
    /// </summary>
    public class UserAccClientHub : RetriableHubConnection, IUserAccSignalRClient
    {
        /// <summary>
        /// Completed by the OnGetUser handler; stays pending until the server sends that reply.
        /// </summary>
        private TaskCompletionSource<WebUserAcc> _getTask;

        /// <summary>
        /// Gets or sets the context guid associated with the UserAccClientHub.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Gets the service information related to SignalR operations.
        /// </summary>
        public override ServiceInfo ServiceInformation
        {
            get { return new ServiceInfo("حسابداری"); }
        }

        /// <summary>
        /// The context guid is only stored here; the endpoint and logger go to the base connection.
        /// </summary>
        public UserAccClientHub(string contextGuid, string endPointUrl, ILogger logger) :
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
                // The handler name must match the server's method name exactly, or replies never
                // reach this source.
                Connection.On<WebUserAcc>(@"OnGetUser", e =>
                {
                    try
                    {
                        // A reply with no pending source is dropped; later replies after the first
                        // are ignored by TrySetResult.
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
                // Failures while registering are logged and the method still returns a completed
                // task.
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }
    }
}
