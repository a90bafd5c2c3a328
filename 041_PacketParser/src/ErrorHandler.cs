/*
 * Keeps one static set of reporting settings that AddHandler writes under a lock and Report reads
 * for each unhandled exception. The first AddHandler call attaches the two process-wide event
 * handlers; later calls only swap the settings, so the handlers are never attached twice. Report
 * runs only through those handlers. It drops repeats by exception type and message, builds one
 * message line with source, version, serial and user, and passes it to each sink whose switch and
 * level allow it.
 */
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;

namespace PacketParser
{
    /// <summary>
    /// The error handler of the process that ErrorHandlerBuilder sets up. AddHandler keeps the settings
    /// and from then on reports every unhandled exception of the process (AppDomain and unobserved tasks)
    /// to the logger and the error files, to the console, and through WebErrorLog to the web service and
    /// SignalR, each only at or above its own minimum level. The same exception text is reported at most
    /// once in minSecondsBetweenExceptions seconds. Calling AddHandler again replaces the settings.
    /// </summary>
    public static class ErrorHandler
    {
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// Maps "full type name:message" to the last time that key was reported; entries are never
        /// removed, so one entry stays for each distinct exception text.
        /// </summary>
        private static readonly ConcurrentDictionary<string, DateTime> LastReported = new ConcurrentDictionary<string, DateTime>();
        /// <summary>
        /// Set once, under SyncRoot, so the event handlers are attached on the first AddHandler
        /// call only.
        /// </summary>
        private static bool _hooked;

        private static ILogger _logger;
        private static string _version;
        private static ENSource _source;
        private static long _lkSerial;
        private static string _departmentUsername;
        /// <summary>
        /// Empty until AddHandler fills it, so no error file is written before then.
        /// </summary>
        private static string[] _fileFolders = new string[0];
        private static int _minSecondsBetweenExceptions;
        private static LogLevel _minLogLevel = LogLevel.Error;
        private static bool _logToConsole;
        private static LogLevel _consoleMinLogLevel = LogLevel.Debug;
        /// <summary>
        /// Report replaces the placeholders {{{message}}}, {{short_time}} and {{log_level}} in this
        /// text.
        /// </summary>
        private static string _consoleLogFormat = "{{short_time}} - {{log_level}} - {{{message}}}";
        private static bool _logToSignalR;
        private static LogLevel _signalRMinLogLevel = LogLevel.Error;
        private static LogLevel _webServiceMinLogLevel = LogLevel.Error;

        /// <summary>
        /// Whether errors are also sent to the web service.
        /// </summary>
        public static bool WebServiceLog { get; set; }

        public static void AddHandler(ILogger logger, bool createFile_InProject, bool createFile_InInstallerPath, bool createFile_InAppData,
            string version, ENSource source, string installerPath, long lkSerial, string errorDetailPublicPath, string errorDetailPrivatePath,
            int minutes, int minSecondsBetweenExceptions, LogLevel minLogLevel, bool logToConsole, LogLevel consoleMinLogLevel,
            string consoleLogFormat, bool logToSignalR, LogLevel signalRMinLogLevel, bool logToWebService, LogLevel webServiceMinLogLevel,
            string departmentUsername)
        {
            lock (SyncRoot)
            {
                _logger = logger;
                _version = version;
                _source = source;
                _lkSerial = lkSerial;
                _departmentUsername = departmentUsername;
                var folders = new System.Collections.Generic.List<string>();
                // Each enabled place adds one folder; a null sub-path makes Path.Combine return
                // the base folder itself.
                if (createFile_InProject)
                    folders.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, errorDetailPublicPath ?? ""));
                // The installer folder is skipped when no installer path is given, even if its
                // switch is on.
                if (createFile_InInstallerPath && !string.IsNullOrEmpty(installerPath))
                    folders.Add(Path.Combine(installerPath, errorDetailPublicPath ?? ""));
                if (createFile_InAppData)
                    folders.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), errorDetailPrivatePath ?? ""));
                _fileFolders = folders.ToArray();
                _minSecondsBetweenExceptions = minSecondsBetweenExceptions;
                _minLogLevel = minLogLevel;
                _logToConsole = logToConsole;
                _consoleMinLogLevel = consoleMinLogLevel;
                // An empty or null format keeps the one already in use, which is the default on
                // the first call.
                _consoleLogFormat = string.IsNullOrEmpty(consoleLogFormat) ? _consoleLogFormat : consoleLogFormat;
                _logToSignalR = logToSignalR;
                _signalRMinLogLevel = signalRMinLogLevel;
                WebServiceLog = logToWebService;
                _webServiceMinLogLevel = webServiceMinLogLevel;
                // The settings are already replaced above; returning here keeps a second call from
                // attaching the handlers again.
                if (_hooked)
                    return;
                _hooked = true;
            }
            // Attached outside the lock. A terminating exception is reported as Critical, any
            // other as Error; a thrown object that is not an Exception becomes null and Report
            // skips it.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                Report(e.ExceptionObject as Exception, e.IsTerminating ? LogLevel.Critical : LogLevel.Error);
            TaskScheduler.UnobservedTaskException += (s, e) => Report(e.Exception, LogLevel.Error);
        }

        private static void Report(Exception ex, LogLevel level)
        {
            try
            {
                if (ex == null)
                    return;
                var now = DateTime.Now;
                // Example: with a 60 second minimum, the same exception type and message 30
                // seconds after the last report is dropped; at 61 seconds it is reported and the
                // time is stored again.
                var key = ex.GetType().FullName + ":" + ex.Message;
                if (LastReported.TryGetValue(key, out var last) && (now - last).TotalSeconds < _minSecondsBetweenExceptions)
                    return;
                // Stored before any sink runs, so a sink that throws still counts as a report for
                // the repeat check.
                LastReported[key] = now;
                var message = $"{_source} v{_version} lk:{_lkSerial} user:{_departmentUsername} {ex}";
                if (level >= _minLogLevel)
                {
                    _logger?.SaveLog(message);
                    foreach (var folder in _fileFolders)
                    {
                        Directory.CreateDirectory(folder);
                        // One file per day in each folder, named by the date as yyyy-MM-dd.log;
                        // each line starts with the time and level.
                        File.AppendAllText(Path.Combine(folder, now.ToString("yyyy-MM-dd") + ".log"), $"{now:HH:mm:ss} {level} {message}{Environment.NewLine}");
                    }
                }
                if (_logToConsole && level >= _consoleMinLogLevel)
                    Console.WriteLine(_consoleLogFormat.Replace("{{{message}}}", message).Replace("{{short_time}}", now.ToShortTimeString()).Replace("{{log_level}}", level.ToString()));
                // WebErrorLog is called once even when both the web service and SignalR allow this
                // level.
                if ((WebServiceLog && level >= _webServiceMinLogLevel) || (_logToSignalR && level >= _signalRMinLogLevel))
                    WebErrorLog.Instance.StartLog(ex, $"{_source} v{_version}", level);
            }
            catch
            {
                // The handler of last resort must not throw itself.
            }
        }
    }
}
