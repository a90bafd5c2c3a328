/*
 * Collects error-logging settings through chained setters, each storing one value and returning
 * the same builder. Build then passes everything to ErrorHandler.AddHandler in a single positional
 * call, adding three fixed false flags and a fixed log name. Nothing reaches ErrorHandler before
 * Build, except SetLogToWebService, which also writes a static ErrorHandler flag as soon as it is
 * called. Setters can be called in any order, and calling one again replaces its earlier value.
 */
using Microsoft.Extensions.Logging;
using PacketParser.Entities;

namespace PacketParser
{
    public class ErrorHandlerBuilder
    {
        /// <summary>
        /// Stays 0 unless SetMinSecendsBetweenExeptions is called; its default of 30 applies only
        /// when that method is called with no argument.
        /// </summary>
        private int _seconds;
        private ILogger _logger;
        private string _version;
        private ENSource _enSource;
        private string _path;
        private LogLevel _minLogLevel = LogLevel.Error;
        /// <summary>
        /// Written by both SetLKSerial and SetIme, so whichever of them is called last decides the
        /// value Build passes on.
        /// </summary>
        private long _lKSerial;
        /// <summary>
        /// Stays 0 unless SetMinutes is called; calling SetMinutes() with no argument gives 10.
        /// </summary>
        private int _minutes;
        private bool _sendlogToConsole;
        /// <summary>
        /// If SetLogToConsole is never called, this stays Debug, while that method's own default
        /// level is Information.
        /// </summary>
        private LogLevel _consoleMinLogLevel = LogLevel.Debug;
        private LogLevel _telegramMinLogLevel = LogLevel.Error;
        private LogLevel _webServiceMinLogLevel = LogLevel.Error;
        private LogLevel _signalRMinLogLevel = LogLevel.Error;
        private bool _sendLogToWebService = false;
        private bool _sendLogToSignalR;
        /// <summary>
        /// The doubled and tripled braces are literal characters here, since this string is neither
        /// interpolated nor passed through string.Format in this class.
        /// </summary>
        string _consoleLogFormat = "{{short_time}} - {{log_level}} - {{{message}}}";
        private string _departmentUsername;

        public ErrorHandlerBuilder SetLogger(ILogger logger)
        {
            this._logger = logger;
            return this;
        }

        public ErrorHandlerBuilder SetVersion(string version)
        {
            this._version = version;
            return this;
        }

        public ErrorHandlerBuilder SetEnSource(ENSource eNSource)
        {
            this._enSource = eNSource;
            return this;
        }

        public ErrorHandlerBuilder SetPath(string path)
        {
            this._path = path;
            return this;
        }

        public ErrorHandlerBuilder SetLKSerial(long serial)
        {
            this._lKSerial = serial;
            return this;
        }
        /// <summary>
        /// Overwrites the same field as SetLKSerial rather than a separate one.
        /// </summary>
        public ErrorHandlerBuilder SetIme(long ime)
        {
            this._lKSerial = ime;
            return this;
        }

        public ErrorHandlerBuilder SetMinLogLevel(LogLevel minLogLevel = LogLevel.Error)
        {
            this._minLogLevel = minLogLevel;
            return this;
        }

        public ErrorHandlerBuilder SetMinutes(int minutes = 10)
        {
            this._minutes = minutes;
            return this;
        }
        public ErrorHandlerBuilder SetDepartmentUsername(string username)
        {
            this._departmentUsername = username;
            return this;
        }

        public ErrorHandlerBuilder SetMinSecendsBetweenExeptions(int seconds = 30)
        {
            this._seconds = seconds;
            return this;
        }

        public ErrorHandlerBuilder SetLogToConsole(bool logToConsole, LogLevel minLogLevel = LogLevel.Information, string format = "{{short_time}} - {{log_level}} - {{{message}}}")
        {
            this._sendlogToConsole = logToConsole;
            this._consoleMinLogLevel = minLogLevel;
            this._consoleLogFormat = format;
            return this;
        }

        /// <summary>
        /// Always turns SignalR logging on; no setter turns it off again.
        /// </summary>
        public ErrorHandlerBuilder SetLogToSignalR(LogLevel minLogLevel = LogLevel.Information)
        {
            this._sendLogToSignalR = true;
            this._signalRMinLogLevel = minLogLevel;
            return this;
        }

        /// <summary>
        /// Stores only the level; unlike the console and SignalR setters, it sets no on/off flag.
        /// </summary>
        public ErrorHandlerBuilder SetLogToTelegram(LogLevel minLogLevel = LogLevel.Information)
        {
            this._telegramMinLogLevel = minLogLevel;
            return this;
        }

        /// <summary>
        /// Besides the builder fields, this sets the static ErrorHandler.WebServiceLog at once, so
        /// the global flag changes even if Build is never called. A later call from any builder
        /// replaces it.
        /// </summary>
        public ErrorHandlerBuilder SetLogToWebService(bool logToWebservice = true, LogLevel minLogLevel = LogLevel.Error)
        {
            _sendLogToWebService = logToWebservice;
            _webServiceMinLogLevel = minLogLevel;
            ErrorHandler.WebServiceLog = _sendLogToWebService;
            return this;
        }

        /// <summary>
        /// Arguments are matched purely by position, so their order must follow AddHandler's
        /// parameter list. Each call passes the fields' current values again.
        /// </summary>
        public void Build()
        {
            ErrorHandler.AddHandler(this._logger,
                                    false,
                                    false,
                                    false,
                                    this._version,
                                   this._enSource,
                                    this._path,
                                   this._lKSerial,
                                   "accountingerrorlog",
                                   "accountingerrorlog",
                                   this._minutes,
                                   this._seconds,
                                   this._minLogLevel,
                                   this._sendlogToConsole,
                                   this._consoleMinLogLevel,
                                   this._consoleLogFormat,
                                   this._sendLogToSignalR,
                                   this._signalRMinLogLevel,
                                   this._sendLogToWebService,
                                   this._webServiceMinLogLevel,
                                   this._departmentUsername);
        }

    }
}
