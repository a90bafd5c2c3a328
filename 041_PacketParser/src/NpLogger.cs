/*
 * Routes Microsoft.Extensions.Logging calls into WebErrorLog.ErrorLogInstance, dropping entries
 * below a minimum level. NpLoggerProvider hands out one NpLogger per category name, and each
 * logger copies the provider's current level when it is created. That level comes from a fixed
 * value, from an NpLoggerConfiguration, or from an IOptionsMonitor whose change callback replaces
 * it.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace PacketParser
{
    public class NpLogger : Microsoft.Extensions.Logging.ILogger
    {
        private readonly string _name;
        private readonly LogLevel _logLevel;

        public NpLogger(string name, LogLevel logLevel)
        {
            _name = name;
            _logLevel = logLevel;
        }

        public IDisposable BeginScope<TState>(TState state)
        {
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            // An entry passes when its level is at or above the threshold: with Error, a Warning
            // entry is dropped and a Critical one is logged.
            return logLevel >= _logLevel;
        }

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception,
            Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
            {
                return;
            }

            // A message-only entry is wrapped in a new Exception carrying the formatted text, so
            // StartLog always receives an exception; the formatter then runs a second time to
            // produce the message argument.
            if (exception == null)
            {
                exception = new System.Exception(formatter(state, exception));
            }
            WebErrorLog.ErrorLogInstance.StartLog(exception, formatter(state, exception), logLevel, "", "TState", 0);
        }
    }

    public class NpLoggerProvider : ILoggerProvider
    {
        private readonly ConcurrentDictionary<string, NpLogger> _loggers =
            new ConcurrentDictionary<string, NpLogger>();

        private LogLevel _logLevel;
        private readonly IDisposable _onChangeToken;
        private NpLoggerConfiguration _currentConfig;

        public NpLoggerProvider(LogLevel logLevel)
        {
            _logLevel = logLevel;
        }

        public NpLoggerProvider(IOptionsMonitor<NpLoggerConfiguration> config)
        {
            _currentConfig = config.CurrentValue;
            _logLevel = _currentConfig.MinLogLevel;
            // The callback updates the provider's level, but every NpLogger already cached keeps
            // the readonly level it was built with.
            _onChangeToken = config.OnChange(updatedConfig =>
            {
                _currentConfig = updatedConfig;
                _logLevel = updatedConfig.MinLogLevel;
            });
        }

        public NpLoggerProvider(NpLoggerConfiguration configuration)
        {
            _logLevel = configuration.MinLogLevel;
        }

        public Microsoft.Extensions.Logging.ILogger CreateLogger(string categoryName)
        {
            // GetOrAdd returns the same logger on repeat calls with a category name, so that
            // logger's level is fixed at its first request.
            return _loggers.GetOrAdd(categoryName, name => new NpLogger(name, _logLevel));
        }

        public void Dispose()
        {
            _loggers.Clear();
            _onChangeToken?.Dispose();
        }
    }

    public class NpLoggerConfiguration
    {
        public int  EventId { get; set; }
        /// <summary>
        /// Without configuration, only Error and Critical entries pass.
        /// </summary>
        public LogLevel MinLogLevel { get; set; } = Microsoft.Extensions.Logging.LogLevel.Error;
    }

    internal class ExceptionUnravel
    {
        public static T Unfold<T>(T exception) where T : Exception
        {
            return exception.Demystify();
        }
    }
}
