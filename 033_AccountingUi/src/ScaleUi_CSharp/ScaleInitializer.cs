/*
 * Holds the process-wide service provider for the scale client. Initialize builds it once and
 * later calls return at once, so the first contextGuid and owner are the ones kept. ConnectAsync
 * needs Initialize to have run, and throws otherwise. It writes the address into UtilityService,
 * which the connection factory reads when it builds the hub URLs, and then has the factory
 * connect. Disconnect does nothing when the provider was never built.
 */
using ClientHub;
using FormCustom;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.SignalR;
using ScaleUi_CSharp.Notification;
using ScaleUi_CSharp.Services;
using Serilog;
using SignalRConnectionFactory;
using System;
using System.Threading.Tasks;

namespace ScaleUi_CSharp
{
    /// <summary>
    /// Builds the scale client's services once per process (DiExtensions) and connects them to the
    /// scale service's hubs at the address given to ConnectAsync.
    /// </summary>
    public static class ScaleInitializer
    {
        /// <summary>
        /// Stays null until Initialize has built the services; other forms check it to see whether
        /// the scale features are active.
        /// </summary>
        public static ServiceProvider ServiceProvider { get; private set; }

        public static async Task Initialize(string contextGuid, BaseForm owner)
        {
            // Repeated calls are ignored, so the services and their subscriptions exist only once.
            if (ServiceProvider != null) return;
            var services = new ServiceCollection()
                .AddRegisteryService()
                .AddInitService()
                .AddScaleInfoEventsService()
                .AddConnectionFactory(contextGuid)
                .AddCommandService()
                .AddScaleMessage_ReadSaleService()
                .AddScaleMessage_WriteMemService()
                .AddProductService()
                .AddProductVahedService()
                .AddProductGroupService()
                .AddScaleInfoService()
                .AddReportsService()
                .AddScaleMemoryService()
                .AddWindowsService_Service()
                .AddSettingsService();
            services.AddSingleton<ServiceStatus>();
            ServiceProvider = services.BuildServiceProvider();
            // The services listen to the factory from their construction on.
            ServiceProvider.GetService<ServiceStatus>();
            // A failure here is only logged as a warning; ServiceProvider is already set, so the
            // scale services still count as initialized.
            var res = await NotificationManager.InitializerAsync(contextGuid, owner);
            if (res.HasError) Log.Warning("Scale notifications: {error}", res.GetErrorMessage());
        }

        public static async Task ConnectAsync(SignalRConnectionConfig config)
        {
            if (ServiceProvider == null) throw new InvalidOperationException("ScaleInitializer.Initialize was not called.");
            var utility = ServiceProvider.GetService<UtilityService>();
            // The factory's BaseUrl reads these two values, so they must be set before the factory
            // connects.
            utility.BaseHubIp = config.BaseHubIp;
            utility.BaseHubPort = config.BaseHubPort;
            await ServiceProvider.GetService<ISignalRConnectionFactory<SignalRHub>>().ConnectAsync();
        }

        public static Task Disconnect()
        {
            // Disconnect is synchronous; the returned task is already complete.
            ServiceProvider?.GetService<ISignalRConnectionFactory<SignalRHub>>()?.Disconnect();
            return Task.CompletedTask;
        }
    }
}
