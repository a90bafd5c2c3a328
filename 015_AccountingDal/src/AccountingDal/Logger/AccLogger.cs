/*
 * Provides one process-wide Serilog logger for UI events, built lazily on first access and written
 * asynchronously to rolling files. init stores the source and assembly version that become
 * properties on every event, so it must be called before UiLogger is first read. Later calls to
 * init do not change a logger that is already built. The built logger is also stored in LogCache
 * under the key UiLogger.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Performance;
using Serilog;
using Serilog.Sinks.Async;
using System;
using System.Windows.Forms;

namespace AccountingDal.Logger
{
    public class AccLogger
    {
        /// <summary>
        /// These defaults are used if UiLogger is built before init runs.
        /// </summary>
        private static ENSource _source = ENSource.PrimaryLibModule;
        private static string _assembleVersion = "0";
        
        public static void init(string assembleVersion, ENSource source)
        {
            _source = source;
            _assembleVersion = assembleVersion;
        }
        private static Serilog.Core.Logger uiLogger;
        public static Serilog.Core.Logger UiLogger
        {
            get
            {
                if (uiLogger == null)
                {
                    // The logger is Verbose overall, but Microsoft and System sources pass only
                    // from Error, and the file sink keeps Debug and above. The file path is
                    // relative and includes the Accounting serial number. Files roll every hour or
                    // on reaching 1073741824 bytes (1 GiB), 30 files are kept, and up to 10000
                    // events are buffered in memory before writing.
                    uiLogger = new LoggerConfiguration()
                        .MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Error)
                        .MinimumLevel.Override("System", Serilog.Events.LogEventLevel.Error)
                        .MinimumLevel.Verbose()
                        .Enrich.FromLogContext()
                        .Enrich.WithEnvironmentUserName()
                        .Enrich.WithMachineName()
                        .Enrich.With<CallerEnricher>()

                        .Enrich.WithProperty("Source", _source)
                        .Enrich.WithProperty("Version", _assembleVersion)
                        .Enrich.WithProperty("Lk", FormCustom.RegistryManager.GetLkSerial())
                        .Enrich.WithProperty("Path", Application.StartupPath)
                        .WriteTo.Async(a => a.File($"logger/log/Accounting/UiLogger/{JALLEDEX.LK.GetSerialNumber(Package.Accounting)}/log.log",
                                                Serilog.Events.LogEventLevel.Debug,
                                                outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                                                fileSizeLimitBytes: 1073741824,
                                                shared: true,
                                                flushToDiskInterval: TimeSpan.FromSeconds(2),
                                                rollingInterval: RollingInterval.Hour,
                                                rollOnFileSizeLimit: true,
                                                retainedFileCountLimit: 30), bufferSize: 10000)
                        .CreateLogger();

                    LogCache.Instance.Value.Set("UiLogger", uiLogger);
                }
                return uiLogger;
            }
            private set
            {
                uiLogger = value;
            }
        }

        /// <summary>The UI logger, as the report and invoice windows ask for it (the context needs no logger of its own).</summary>
        public static System.Threading.Tasks.Task<Serilog.ILogger> GetLoggerAsync(string contextGuid, System.Threading.CancellationToken token = default) =>
            System.Threading.Tasks.Task.FromResult<Serilog.ILogger>(UiLogger);

    }
}
