/*
 * Sets up the process-wide Serilog loggers once the caller knows the source, assembly version,
 * serial and base path. Init stores those four values in static fields and builds two loggers.
 * Both loggers stamp every event with those values and with caller, user name and machine name.
 * Both are registered in LogCache under fixed keys, so lookups by those keys find them only after
 * Init has run.
 */
using PacketParser;
using PacketParser.Entities;
using PacketParser.Performance;
using Serilog;
using Serilog.Events;
using Serilog.Sinks.File;
using System;
using System.IO;

namespace JallaLio.AssistanceClasses
{
    public class ConnectionLogger
    {
        private static ENSource _source = ENSource.Client;
        private static string _assembleVersion = "0";
        private static long _lkSerial = 0;

        private static string _path;

        public static void Init(string assembleVersion, ENSource source, long lkSerial, string path)
        {
            try
            {
                _source = source;
                _assembleVersion = assembleVersion;
                _lkSerial = lkSerial;
                _path = path;

                
                // Events from sources under the Microsoft or System namespaces are kept only at
                // Error and above. Everything else passes from Verbose.
                var logger = new LoggerConfiguration()
                    .MinimumLevel.Override("Microsoft", LogEventLevel.Error)
                    .MinimumLevel.Override("System", LogEventLevel.Error)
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
                LogCache.Instance.Value.Set("ConnectionLogger", logger);
                

                // This logger has the same enrichment as the first one, plus an asynchronous file
                // sink at path/logger/Hesabyar.log. The sink itself drops anything below
                // Information.
                var log = new LoggerConfiguration()
                    .MinimumLevel.Override("Microsoft", LogEventLevel.Error)
                    .MinimumLevel.Override("System", LogEventLevel.Error)
                    .MinimumLevel.Verbose()
                    .Enrich.FromLogContext()
                    .Enrich.With<CallerEnricher>()
                    .Enrich.WithEnvironmentUserName()
                    .Enrich.WithMachineName()
                    .Enrich.WithProperty("Source", _source)
                    .Enrich.WithProperty("Version", _assembleVersion)
                    .Enrich.WithProperty("Lk", _lkSerial)
                    .Enrich.WithProperty("Path", _path)
                    .WriteTo.Async(a => a.File(Path.Combine(path, "logger", "Hesabyar.log")
                         , LogEventLevel.Information
                       , outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}"
                        , fileSizeLimitBytes: (long)1024 * 1024 * 1024
                        , buffered: true
                        , rollingInterval: RollingInterval.Hour
                        , retainedFileCountLimit: 15
                        , rollOnFileSizeLimit: true
                        , flushToDiskInterval: TimeSpan.FromSeconds(10)), 10000)
                    .CreateLogger();
                LogCache.Instance.Value.Set("HesabYarLogger", log);
            }
            catch (Exception e)
            {
                // Any failure while building the loggers is written to the static Serilog Log and
                // swallowed. So Init never throws, and the cache may be left without one or both
                // entries.
                Log.Error(e, "");
            }

        }

    }
}
