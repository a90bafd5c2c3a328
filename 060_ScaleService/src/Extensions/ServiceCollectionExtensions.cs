using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.Scale;
using ScaleService.Controllers;
using Serilog;

namespace ScaleService.Extensions;

/// <summary>
/// The service registrations Program's ConfigureServices makes by name.
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// The loggers the scale code asks for by name ("scale", "scaleCommand"), over the program's Serilog logger.
    /// </summary>
    public static LogCache AddNpObservability(this IServiceCollection services, string version)
    {
        LogCache loggers = LogCache.Instance.Value;
        foreach (string name in new[] { "scale", "scaleCommand" })
            loggers.Set(name, Log.Logger.ForContext("Logger", name).ForContext("ServiceVersion", version));
        services.AddSingleton(loggers);
        return loggers;
    }

    public static IServiceCollection AddMessageAggregator(this IServiceCollection services)
        => services.AddSingleton<MessageAggregator>()
                   .AddSingleton<IMessageAggregator>(sp => sp.GetRequiredService<MessageAggregator>());

    public static IServiceCollection AddConnectionManager(this IServiceCollection services, string connectionString)
        => services.AddSingleton(sp => new ScaleConnectionManager(connectionString, sp.GetRequiredService<IMessageAggregator>(),
                       sp.GetRequiredService<LogCache>().Get("scale")))
                   .AddSingleton<IScaleConnectionManager>(sp => sp.GetRequiredService<ScaleConnectionManager>());
}

/// <summary>
/// The form of ErrorHandler.AddHandler the service's start calls: unhandled exceptions go to the logger and, where
/// asked, to error files; the file sizes, tip, stop and message settings have no counterpart in ErrorHandler.
/// </summary>
public static class ErrorHandlerExtensions
{
    extension(ErrorHandler)
    {
        public static void AddHandler(PacketParser.ILogger logger, bool createFile_InProject, bool createFile_InInstallerPath,
            bool createFile_InAppData, string version, PacketParser.Entities.ENSource source, string installerPath, long lkSerial,
            string errorDetailPublicPath, string errorDetailPrivatePath, int publicFileSize, int privateFileSize,
            Microsoft.Extensions.Logging.LogLevel minimumLevel_LogIn_PublicFile, bool detailError_LogIn_PublicFile,
            Microsoft.Extensions.Logging.LogLevel minimumLevel_LogIn_PrivateFile, string tip_text, bool stop,
            Microsoft.Extensions.Logging.LogLevel stopLevel, bool sendMessage, Microsoft.Extensions.Logging.LogLevel sendMessageLevel,
            string reportMSG)
            => ErrorHandler.AddHandler(logger, createFile_InProject, createFile_InInstallerPath, createFile_InAppData, version, source,
                installerPath, lkSerial, errorDetailPublicPath, errorDetailPrivatePath, minutes: 0, minSecondsBetweenExceptions: 60,
                minLogLevel: minimumLevel_LogIn_PrivateFile, logToConsole: false, consoleMinLogLevel: minimumLevel_LogIn_PublicFile,
                consoleLogFormat: null, logToSignalR: false, signalRMinLogLevel: stopLevel, logToWebService: sendMessage,
                webServiceMinLogLevel: sendMessageLevel, departmentUsername: "");
    }
}
