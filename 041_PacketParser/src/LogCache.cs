using System;
using System.Collections.Concurrent;

namespace PacketParser
{
    /// <summary>
    /// The named loggers a program registers at its start ("ConnectionLogger", "UiLogger",
    /// "HesabYarLogger", ...), held once per process so that any part can fetch them by name.
    /// A name that was never set gives Serilog's global logger.
    /// </summary>
    public class LogCache
    {
        public static Lazy<LogCache> Instance { get; } = new Lazy<LogCache>(() => new LogCache());

        private readonly ConcurrentDictionary<string, Serilog.ILogger> _loggers = new ConcurrentDictionary<string, Serilog.ILogger>(StringComparer.OrdinalIgnoreCase);

        public void Set(string name, Serilog.ILogger logger)
        {
            if (string.IsNullOrEmpty(name))
                return;
            if (logger == null)
                _loggers.TryRemove(name, out _);
            else
                _loggers[name] = logger;
        }

        public Serilog.ILogger Get(string name)
            => !string.IsNullOrEmpty(name) && _loggers.TryGetValue(name, out var logger) ? logger : Serilog.Log.Logger;

        /// <summary>The logger of the database connections (registered as "ConnectionLogger").</summary>
        public Serilog.ILogger GetContextLogger() => Get("ConnectionLogger");
    }
}
