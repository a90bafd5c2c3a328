/*
 * Builds two Serilog loggers from one set of settings and stores them in the shared LogCache under
 * the keys "ConnectionLogger" and "HesabYarLogger". Init copies its arguments into static fields
 * first. Both loggers get the same levels and the same enrichers, including Source, Version, Lk
 * and Path. Only the second logger is given a sink, a buffered rolling file. Any exception during
 * setup is logged through WebErrorLog and swallowed.
 */
using System;
using System.IO;

namespace JallaLio.AssistanceClasses
{
    using PacketParser;
    using PacketParser.Entities;
    using PacketParser.Performance;
    using Serilog;
    using Serilog.Events;

    public class ConnectionLogger
    {
        /// <summary>
        /// These static fields hold the values from the latest Init call and start with defaults
        /// until then; calling Init again overwrites them.
        /// </summary>
        private static ENSource _source = ENSource.ServiceSource;
        private static string _assembleVersion = "0";
        private static long _lkSerial = 0;
        private static string _path;

        /// <summary>
        /// The assignments below run before any logger is built, so if configuration throws, the
        /// fields already hold the new values while one or both cache entries were not set.
        /// </summary>
        public static void Init(string assembleVersion, ENSource source, long lkSerial, string path)
        {
            try
            {
                _source = source;
                _assembleVersion = assembleVersion;
                _lkSerial = lkSerial;
                _path = path;
                // Verbose lets every level through, except events from "Microsoft" or "System"
                // source contexts, which need Warning or above; no WriteTo is configured for this
                // logger.
                var connectionLoggerInfo = new LoggerConfiguration()
                    .MinimumLevel.Override("Microsoft", LogEventLevel.Warning)
                    .MinimumLevel.Override("System", LogEventLevel.Warning)
                    .MinimumLevel.Verbose()
                    .Enrich.FromLogContext()
                    .Enrich.With<CallerEnricher>()
                    .Enrich.WithEnvironmentUserName()
                    .Enrich.WithMachineName()
                    .Enrich.WithProperty("Source", _source)
                    .Enrich.WithProperty("Version", _assembleVersion)
                    .Enrich.WithProperty("Lk", _lkSerial)
                    .Enrich.WithProperty("Path", _path)
                    .CreateLogger();
                // The logger is stored under the key "ConnectionLogger"; other code reads it from
                // LogCache by that key.
                LogCache.Instance.Value.Set("ConnectionLogger", connectionLoggerInfo);


                // Writes Information and above to path/logger/Hesabyar.log through an async
                // wrapper that holds up to 10,000 queued events. The file rolls every hour and
                // again at 1 GiB (1,073,741,824 bytes), keeps 15 files, and flushes its buffer
                // every 10 seconds.
                var hesabyarLogger = new LoggerConfiguration()
                    .MinimumLevel.Override("Microsoft", LogEventLevel.Warning)
                    .MinimumLevel.Override("System", LogEventLevel.Warning)
                    .MinimumLevel.Verbose()
                    .Enrich.FromLogContext()
                    .Enrich.With<CallerEnricher>()
                    .Enrich.WithEnvironmentUserName()
                    .Enrich.WithMachineName()
                    .Enrich.WithProperty("Source", _source)
                    .Enrich.WithProperty("Version", _assembleVersion)
                    .Enrich.WithProperty("Lk", _lkSerial)
                    .Enrich.WithProperty("Path", _path)

                    .WriteTo.Async(a => a.File(
                            Path.Combine(path, "logger", "Hesabyar.log"),
                            LogEventLevel.Information,
                            "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                            fileSizeLimitBytes: 1024 * 1024 * 1024,
                            buffered: true,
                            flushToDiskInterval: TimeSpan.FromSeconds(10),
                            rollingInterval: RollingInterval.Hour,
                            rollOnFileSizeLimit: true,
                            retainedFileCountLimit: 15
                        ),
                        10_000
                    )
                    .CreateLogger();
                LogCache.Instance.Value.Set("HesabYarLogger", hesabyarLogger);
            }
            catch (Exception exception)
            {
                // Setup errors are logged and not rethrown, so callers cannot tell whether the
                // loggers were created.
                WebErrorLog.Instance.StartLog(exception, "");
            }
        }
    }
}
