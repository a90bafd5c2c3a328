/*
 * Receives SMS notifications pushed by a SignalR hub and passes them to local subscribers through
 * the DataRecieved event, once InitializeConnectionAsync has registered the handler on the
 * connection owned by the base class.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ClientHub
{
    public class SmsNotificationClientHub : RetriableHubConnection, ISmsNotificationSignalRClient
    {
        public event Func<BaseSmsNotification, Task> DataRecieved;
        public string ContextGuid { get; set; }
        public override ServiceInfo ServiceInformation => new ServiceInfo("پیامک");

        public SmsNotificationClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl,
                                                                                                        logger)
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Each OnNotification message is deserialized to BaseSmsNotification and handed to
                // the subscribers. If none are attached, the `?.` drops it.
                Connection.On<BaseSmsNotification>("OnNotification", e =>
                {
                    DataRecieved?.Invoke(e);
                });
            }
            catch (Exception ex)
            {
                // Registration errors are logged and not rethrown, so the caller gets a completed
                // task either way.
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }


    }
}
