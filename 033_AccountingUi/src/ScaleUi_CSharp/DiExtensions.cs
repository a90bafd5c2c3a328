/*
 * Extension methods that register the scale UI's services in a dependency injection container.
 * Each registers a singleton and returns the same collection, so calls can be chained. Their order
 * does not matter, since nothing is resolved until the provider builds the first instance.
 * AddConnectionFactory's factory then pulls UtilityService and ScaleInfoEventsService from the
 * provider, so AddInitService and AddScaleInfoEventsService must also be called for those to be
 * non-null.
 */
using Microsoft.Extensions.DependencyInjection;
using ScaleUi_CSharp.Services;
using SignalRConnectionFactory;

namespace ScaleUi_CSharp
{
    internal static class DiExtensions
    {

        /// <summary>
        /// The factory delegate runs once, on the first request for the SignalR connection factory.
        /// It uses contextGuid and Serilog's global logger as they are at that moment.
        /// </summary>
        public static IServiceCollection AddConnectionFactory(this IServiceCollection collection, string contextGuid)
        {
            collection.AddSingleton<ClientHub.ISignalRConnectionFactory<SignalRHub>>(services =>
            {
                // Uses GetService rather than GetRequiredService, so a missing registration passes
                // null to the constructor instead of failing here.
                var utilityService = services.GetService<UtilityService>();
                var scaleInfoEventsService = services.GetService<ScaleInfoEventsService>();

                return new SignalRConnectionFactory.SignalRConnectionFactory(utilityService, scaleInfoEventsService, Serilog.Log.Logger, contextGuid);
            });
            return collection;
        }
        /// <summary>
        /// Services are registered by type only. The container builds them through constructor
        /// injection, so their own dependencies must be registered as well.
        /// </summary>
        public static IServiceCollection AddCommandService(this IServiceCollection services)
        {
            services.AddSingleton<CommandService>();
            return services;
        }

        public static IServiceCollection AddScaleMessage_ReadSaleService(this IServiceCollection services)
        {
            services.AddSingleton<Message_ReadSaleService>();
            return services;
        }

        public static IServiceCollection AddScaleMessage_WriteMemService(this IServiceCollection services)
        {
            services.AddSingleton<Message_WriteMemService>();
            return services;
        }

        public static IServiceCollection AddProductService(this IServiceCollection services)
        {
            services.AddSingleton<ProductService>();
            return services;
        }

        public static IServiceCollection AddProductVahedService(this IServiceCollection services)
        {
            services.AddSingleton<ProductVahedService>();
            return services;
        }

        public static IServiceCollection AddProductGroupService(this IServiceCollection services)
        {
            services.AddSingleton<ProductGroupService>();
            return services;
        }


        public static IServiceCollection AddScaleInfoService(this IServiceCollection services)
        {
            services.AddSingleton<ScaleInfoService>();
            return services;
        }

        public static IServiceCollection AddScaleInfoEventsService(this IServiceCollection services)
        {
            services.AddSingleton<ScaleInfoEventsService>();
            return services;
        }

        public static IServiceCollection AddReportsService(this IServiceCollection services)
        {
            services.AddSingleton<ReportsService>();
            return services;
        }

        public static IServiceCollection AddScaleMemoryService(this IServiceCollection services)
        {
            services.AddSingleton<ScaleMemoryService>();
            return services;
        }

        /// <summary>
        /// Registers UtilityService, the same service the connection factory resolves.
        /// </summary>
        public static IServiceCollection AddInitService(this IServiceCollection services)
        {
            services.AddSingleton<UtilityService>();
            return services;
        }


        public static IServiceCollection AddRegisteryService(this IServiceCollection services)
        {
            services.AddSingleton<RegistryService>();
            return services;
        }


        public static IServiceCollection AddWindowsService_Service(this IServiceCollection services)
        {
            services.AddSingleton<WindowsService_Service>();
            return services;
        }


        public static IServiceCollection AddSettingsService(this IServiceCollection services)
        {
            services.AddSingleton<SettingsService>();
            return services;
        }

    }
}
