// Stand-in for Serilog's Windows EventLog sink (WriteTo.EventLog). There is no Windows event log
// here: the events go where the other sinks write, to the console (its error stream, each line
// prefixed with the event source), at the same level filter.
using System;
using Serilog.Configuration;
using Serilog.Events;

namespace Serilog
{
    public static class EventLogLoggerConfigurationExtensions
    {
        private const string DefaultOutputTemplate = "{Message}{NewLine}{Exception}";

        public static LoggerConfiguration EventLog(this LoggerSinkConfiguration loggerConfiguration, string source,
            string logName = null, string machineName = ".", bool manageEventSource = false,
            string outputTemplate = DefaultOutputTemplate, IFormatProvider formatProvider = null,
            LogEventLevel restrictedToMinimumLevel = LogEventLevel.Verbose,
            Serilog.Sinks.EventLog.IEventIdProvider eventIdProvider = null)
        {
            if (loggerConfiguration == null) throw new ArgumentNullException(nameof(loggerConfiguration));
            if (source == null) throw new ArgumentNullException(nameof(source));
            var template = "[EventLog " + (logName ?? "Application") + "/" + source + "] " + (outputTemplate ?? DefaultOutputTemplate);
            return loggerConfiguration.Console(restrictedToMinimumLevel: restrictedToMinimumLevel, outputTemplate: template,
                formatProvider: formatProvider, standardErrorFromLevel: LogEventLevel.Verbose);
        }
    }
}

namespace Serilog.Sinks.EventLog
{
    /// <summary>Gives the Windows event id of an event; the console has none, so none is asked.</summary>
    public interface IEventIdProvider
    {
        ushort ComputeEventId(LogEvent logEvent);
    }
}
