/*
 * Builds one hub connection per scale hub at one base address and hands them out by hub kind.
 * ConnectAsync first drops any existing connections, then creates a connection for every
 * SignalRHub member at BaseUrl plus HubPath. Command and ScaleInfo get subclasses that register
 * the server's push handlers; every other hub gets the plain ScaleHubConnection. Connected is
 * raised after all connections are in the dictionary, so a handler can Get any hub. Disconnect
 * empties the dictionary, starts disposing the removed connections without awaiting them, and
 * raises Disconnected. ConnectAsync itself awaits nothing and returns a completed task.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.EventArguments;
using ScaleUi_CSharp.Notification;
using ScaleUi_CSharp.Services;
using Serilog.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SignalRConnectionFactory
{
    /// <summary>
    /// The hubs of the scale service (060 ScaleService maps each one to the path in HubPath).
    /// </summary>
    public enum SignalRHub
    {
        /// <summary>
        /// ConnectAsync builds a connection for every member, so each new member needs a case in
        /// HubPath, or ConnectAsync throws ArgumentOutOfRangeException.
        /// </summary>
        Command,
        ScaleInfo,
        Memory,
        Message_ReadSales,
        Message_WriteMem,
        Product,
        ProductGroup,
        ProductVahed,
        Reports,
        Settings,
        WindowsService
    }

    /// <summary>
    /// Owns one retrying hub connection per scale hub, all at the address the UtilityService
    /// holds (BaseHubIp:BaseHubPort). ConnectAsync builds them and raises Connected, so every
    /// BaseScaleService picks up its hub; Disconnect drops them and raises Disconnected.
    /// </summary>
    public class SignalRConnectionFactory : ISignalRConnectionFactory<SignalRHub>
    {
        private readonly UtilityService utilityService;
        private readonly ScaleInfoEventsService scaleInfoEventsService;
        private readonly Serilog.ILogger logger;
        /// <summary>
        /// Holds at most one connection per hub kind; it is empty while disconnected.
        /// </summary>
        private readonly ConcurrentDictionary<SignalRHub, RetriableHubConnection> hubs = new();

        public string ContextGuid { get; }
        public event EventHandler Connected;
        public event EventHandler Disconnected;

        public SignalRConnectionFactory(UtilityService utilityService, ScaleInfoEventsService scaleInfoEventsService, Serilog.ILogger logger, string contextGuid)
        {
            this.utilityService = utilityService;
            this.scaleInfoEventsService = scaleInfoEventsService;
            this.logger = logger;
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Each path is appended to BaseUrl, which ends in a slash, to give a hub's full URL.
        /// </summary>
        public static string HubPath(SignalRHub type) => type switch
        {
            SignalRHub.Command => "scaleHub",
            SignalRHub.ScaleInfo => "scaleInfoHub",
            SignalRHub.Memory => "scaleMemoryHub",
            SignalRHub.Message_ReadSales => "scaleMessage_ReadSaleHub",
            SignalRHub.Message_WriteMem => "scaleMessage_WriteMemHub",
            SignalRHub.Product => "productHub",
            SignalRHub.ProductGroup => "productGroupHub",
            SignalRHub.ProductVahed => "prdvahedhub",
            SignalRHub.Reports => "reportsHub",
            SignalRHub.Settings => "settingsHub",
            SignalRHub.WindowsService => "servicehub",
            _ => throw new ArgumentOutOfRangeException(nameof(type))
        };

        public string BaseUrl
        {
            get
            {
                // A blank address falls back to localhost; otherwise spaces and any trailing
                // slashes are removed before the port is appended.
                var ip = string.IsNullOrWhiteSpace(utilityService?.BaseHubIp) ? "localhost" : utilityService.BaseHubIp.Trim().TrimEnd('/');
                if (!ip.StartsWith("http", StringComparison.OrdinalIgnoreCase)) ip = "http://" + ip;
                // 5000 is used only when the ?? operator yields null (for example, when
                // utilityService is null).
                return $"{ip}:{utilityService?.BaseHubPort ?? 5000}/";
            }
        }

        /// <summary>
        /// Returns null for a hub that is not connected, including every hub before ConnectAsync
        /// and after Disconnect.
        /// </summary>
        public RetriableHubConnection Get(SignalRHub type) => hubs.TryGetValue(type, out var hub) ? hub : null;

        public Task ConnectAsync()
        {
            // Existing connections are dropped first, so a reconnect at a new address replaces all
            // of them.
            Disconnect();
            // Read once, so all hubs in this pass share the same base even if the settings change
            // during the loop.
            var baseUrl = BaseUrl;
            foreach (SignalRHub type in Enum.GetValues(typeof(SignalRHub)))
            {
                var url = baseUrl + HubPath(type);
                // The indexer adds the entry or overwrites an existing one for this hub.
                hubs[type] = type switch
                {
                    SignalRHub.Command => new ScaleCommandHubConnection(url, logger),
                    SignalRHub.ScaleInfo => new ScaleInfoHubConnection(url, logger, scaleInfoEventsService),
                    _ => new ScaleHubConnection(url, logger)
                };
            }
            logger?.Information("Scale hubs at {address}", baseUrl);
            // Raised synchronously, after the dictionary is complete.
            Connected?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        public void Disconnect()
        {
            // Nothing to drop means no Disconnected event, so repeated calls raise it at most once
            // per connect.
            if (hubs.IsEmpty) return;
            // The keys are copied first because entries are removed while looping.
            foreach (var type in hubs.Keys.ToList())
            {
                if (hubs.TryRemove(type, out var hub))
                    _ = hub.DisposeAsync().AsTask();
            }
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose() => Disconnect();
    }

    /// <summary>
    /// A scale hub whose services only invoke it (handlers, where a service has any, are added
    /// by the service itself).
    /// </summary>
    public class ScaleHubConnection : RetriableHubConnection
    {
        public ScaleHubConnection(string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger) { }
        /// <summary>
        /// Registers no handlers; services that need any add them themselves.
        /// </summary>
        public override Task InitializeConnectionAsync() => Task.CompletedTask;
    }

    /// <summary>
    /// The ScaleInfo hub tells each scale's connection state (OnStatusChanged); it is handed on to
    /// the ScaleInfoEventsService.
    /// </summary>
    public class ScaleInfoHubConnection : RetriableHubConnection
    {
        private readonly ScaleInfoEventsService events;
        public ScaleInfoHubConnection(string endPointUrl, Serilog.ILogger logger, ScaleInfoEventsService events) : base(endPointUrl, logger)
        {
            this.events = events;
        }

        public override Task InitializeConnectionAsync()
        {
            // The method name and argument types must match what the server sends. A null events
            // service means the pushes are ignored.
            Connection.On<MicroScaleInfo, bool>("OnStatusChanged", (scale, status) => events?.RaiseChanged(new ScaleConnectionEventArgs(scale, status)));
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The scale (command) hub pushes the scales' invoices, weights, memory-write results and
    /// messages to the clients; they are shown through the NotificationManager.
    /// </summary>
    public class ScaleCommandHubConnection : RetriableHubConnection
    {
        public ScaleCommandHubConnection(string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger) { }

        public override Task InitializeConnectionAsync()
        {
            // When NotificationManager.Instance is null, each handler returns a completed task and
            // the push is dropped without notice.
            Connection.On<FactorModel, MicroScaleInfo, ReturnedSaveFuncInfo>("NewFactor",
                (factor, info, saveResult) => NotificationManager.Instance?.DisplayReadSaleAsync(factor, info, saveResult) ?? Task.CompletedTask);
            Connection.On<WeightEventArgs>("NewWeight",
                e => NotificationManager.Instance?.OnWeightRecived(e) ?? Task.CompletedTask);
            Connection.On<List<BaseScaleMessage_WriteMem>>("WriteMemorySuccess",
                items => NotificationManager.Instance?.DisplayWriteMemorySuccessCommandAsync(items) ?? Task.CompletedTask);
            Connection.On<List<BaseScaleMessage_WriteMem>, Exception>("WriteMemoryError",
                (items, ex) => NotificationManager.Instance?.DisplayWriteMemoryErrorCommandAsync(items, ex) ?? Task.CompletedTask);
            Connection.On<LogEventLevel, string, string>("ShowMessageForUser",
                (level, title, message) => NotificationManager.Instance?.ShowMessageForUserAsync(level, title, message) ?? Task.CompletedTask);
            return Task.CompletedTask;
        }
    }
}
