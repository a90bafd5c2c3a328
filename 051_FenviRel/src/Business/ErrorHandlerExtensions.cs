using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using PacketParser;
using PacketParser.Entities;

namespace FenviRel
{
    /// <summary>
    /// The short form of ErrorHandler.AddHandler the service's start calls: unhandled exceptions
    /// go to the logger (and, with useFile, to error files beside the program). E-mail and Graylog
    /// reporting have no counterpart in ErrorHandler; asking for them changes nothing.
    /// </summary>
    public static class ErrorHandlerExtensions
    {
        extension(ErrorHandler)
        {
            public static void AddHandler(PacketParser.ILogger logger, bool useEmail, bool useFile, bool useGraylog, string version, ENSource source,
                string installerPath, long lkSerial, CancellationToken cancellationToken = default)
            {
                ErrorHandler.AddHandler(logger, createFile_InProject: useFile, createFile_InInstallerPath: false, createFile_InAppData: false,
                    version, source, installerPath, lkSerial, errorDetailPublicPath: "errorlog", errorDetailPrivatePath: "errorlog",
                    minutes: 0, minSecondsBetweenExceptions: 60, minLogLevel: LogLevel.Error, logToConsole: false,
                    consoleMinLogLevel: LogLevel.Error, consoleLogFormat: null, logToSignalR: false, signalRMinLogLevel: LogLevel.Error,
                    logToWebService: false, webServiceMinLogLevel: LogLevel.Error, departmentUsername: "");
            }
        }
    }
}
