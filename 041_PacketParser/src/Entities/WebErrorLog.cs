/*
 * Turns exceptions and plain messages into log entries that carry the caller's file, method and
 * line. Every public overload forwards its arguments, along with the compiler-filled caller
 * values, to the private Write method. Write drops LogLevel.None, builds a report with
 * CreateReport, and sends its chosen fields to Serilog's static logger at the mapped level. The
 * only state the calls share is the static instance and ClientUsername. The report object is
 * neither kept nor returned, and any failure while logging is swallowed.
 */
using Microsoft.Extensions.Logging;
using Serilog.Events;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// One error report, as the server stores it, and the error logger of the whole suite:
    /// WebErrorLog.Instance (also named ErrorLogInstance) turns each exception or message it is
    /// given into a report with the caller's file, method and line and writes it to the log. The
    /// logger never throws.
    /// </summary>
    public class WebErrorLog : Serializable<WebErrorLog>
    {
        /// <summary>
        /// Write and CreateReport are static and read no instance fields, so the instance only
        /// gives callers a place to call the methods on; every instance logs the same way.
        /// </summary>
        private static readonly WebErrorLog _instance = new WebErrorLog();

        /// <summary>The logger that every part of the suite calls.</summary>
        public static WebErrorLog Instance => _instance;

        /// <summary>The same logger as Instance.</summary>
        public static WebErrorLog ErrorLogInstance => _instance;

        /// <summary>User signed in on this client; each report carries it.</summary>
        public static string ClientUsername { get; set; }

        /// <summary>
        /// CreateReport fills only Guid, Date, Modified, ClassName, FuncName, Path, Description,
        /// the exception fields, Username and the two version fields; the other properties, Level
        /// included, keep their defaults.
        /// </summary>
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public virtual string ContextGuid { get; set; }
        public ENSource Source { get; set; }
        public string Version { get; set; }
        public DateTime Date { get; set; }
        public string ClassName { get; set; }
        public string FuncName { get; set; }
        public string Ip { get; set; }
        public string AndroidIme { get; set; }
        public string CpuSerial { get; set; }
        public string HardSerial { get; set; }
        public long LKSerial { get; set; }
        public string CustInfo { get; set; }
        public string Username { get; set; }
        public string ExceptionType { get; set; }
        public PlaceError ExceptionPlace { get; set; }
        public string ExceptionMessage { get; set; }
        public string ExceptionError { get; set; }
        public string StackTrace { get; set; }
        public string FlowStackTrace { get; set; }
        public string Description { get; set; }
        public string ScreenShot { get; set; }
        public bool Fatal { get; set; }
        public int GroupingID { get; set; }
        public int HashAll { get; set; }
        public int RefrencedID { get; set; }
        public int MaxCountPerTime { get; set; }
        public string Path { get; set; }
        public string LoggerVersion { get; set; }
        // The level the error was logged at (the main server's error log counts and groups by it).
        public LogLevel Level { get; set; }

        /// <summary>
        /// The caller values are passed on explicitly; left to their defaults, they would point at
        /// this method instead of the real caller. The level is Error.
        /// </summary>
        public Task StartLog(Exception ex, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return StartLog(ex, description, LogLevel.Error, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// The write finishes before the method returns, so the returned task is already complete
        /// and awaiting it adds nothing.
        /// </summary>
        public Task StartLog(Exception ex, string description, LogLevel level,
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Write(level, ex, null, description, memberName, sourceFilePath, sourceLineNumber);
            return Task.CompletedTask;
        }

        /// <summary>Logs an error that has no exception.</summary>
        public Task StartLog(string message, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            // With no exception, the message becomes ExceptionMessage, and the exception type,
            // text and stack trace stay empty.
            Write(LogLevel.Error, null, message, description, memberName, sourceFilePath, sourceLineNumber);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Logs the same as StartLog(ex, description), at Error.
        /// </summary>
        public Task Error(Exception ex, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Write(LogLevel.Error, ex, null, description, memberName, sourceFilePath, sourceLineNumber);
            return Task.CompletedTask;
        }

        public Task Error(string message, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Write(LogLevel.Error, null, message, description, memberName, sourceFilePath, sourceLineNumber);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Like Error, but at Warning, which Serilog also receives as Warning.
        /// </summary>
        public Task Warning(Exception ex, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Write(LogLevel.Warning, ex, null, description, memberName, sourceFilePath, sourceLineNumber);
            return Task.CompletedTask;
        }

        public Task Warning(string message, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Write(LogLevel.Warning, null, message, description, memberName, sourceFilePath, sourceLineNumber);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Information, Debug and Trace take only a message, so their reports have empty exception
        /// fields.
        /// </summary>
        public Task Information(string message, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Write(LogLevel.Information, null, message, description, memberName, sourceFilePath, sourceLineNumber);
            return Task.CompletedTask;
        }

        public Task Debug(string message, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Write(LogLevel.Debug, null, message, description, memberName, sourceFilePath, sourceLineNumber);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Trace goes to Serilog as Verbose, the lowest Serilog level.
        /// </summary>
        public Task Trace(string message, string description = "",
            [CallerMemberName] string memberName = "",
            [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Write(LogLevel.Trace, null, message, description, memberName, sourceFilePath, sourceLineNumber);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the report of one exception or message at the caller's place; the message stands
        /// in for the exception's when there is no exception.
        /// </summary>
        private static WebErrorLog CreateReport(Exception ex, string message, string description,
            string memberName, string sourceFilePath, int sourceLineNumber)
        {
            // One clock read, in local time, so Date and Modified are equal.
            var now = DateTime.Now;
            return new WebErrorLog
            {
                Guid = Guid.NewGuid(),
                Date = now,
                Modified = now,
                ClassName = System.IO.Path.GetFileName(sourceFilePath ?? ""),
                FuncName = memberName,
                Path = $"{sourceFilePath}:{sourceLineNumber}",
                Description = description,
                ExceptionType = ex?.GetType().FullName ?? "",
                ExceptionMessage = ex?.Message ?? message ?? "",
                ExceptionError = ex?.ToString() ?? "",
                StackTrace = ex?.StackTrace ?? "",
                Username = ClientUsername,
                Version = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "",
                LoggerVersion = typeof(WebErrorLog).Assembly.GetName().Version?.ToString() ?? "",
            };
        }

        private static void Write(LogLevel level, Exception ex, string message, string description,
            string memberName, string sourceFilePath, int sourceLineNumber)
        {
            // The try covers both building the report and the Serilog call, so neither one can
            // throw into the caller.
            try
            {
                // LogLevel.None returns before any report is built, so nothing is written.
                if (level == LogLevel.None)
                    return;
                var report = CreateReport(ex, message, description, memberName, sourceFilePath, sourceLineNumber);
                // The exception goes to Serilog as its own argument, so sinks can record it apart
                // from the text. The named holes become event properties. With FuncName "Load",
                // ExceptionMessage "boom", an empty description and Username "ali", the text reads
                // "Foo.cs.Load (/src/Foo.cs:42): boom  user:ali".
                Serilog.Log.Write(ToSerilog(level), ex,
                    "{ClassName}.{FuncName} ({Path}): {ExceptionMessage} {Description} user:{Username}",
                    report.ClassName, report.FuncName, report.Path, report.ExceptionMessage, report.Description, report.Username);
            }
            catch
            {
                // Logging must never break the caller.
            }
        }

        /// <summary>
        /// Microsoft's level names differ from Serilog's, so each one is mapped explicitly.
        /// </summary>
        private static LogEventLevel ToSerilog(LogLevel level)
        {
            switch (level)
            {
                // Serilog names the lowest level Verbose.
                case LogLevel.Trace: return LogEventLevel.Verbose;
                case LogLevel.Debug: return LogEventLevel.Debug;
                case LogLevel.Information: return LogEventLevel.Information;
                case LogLevel.Warning: return LogEventLevel.Warning;
                // Critical maps to Fatal, Serilog's highest level.
                case LogLevel.Critical: return LogEventLevel.Fatal;
                // Error and any value not listed above fall back to Error. None never gets here
                // because Write returns first.
                default: return LogEventLevel.Error;
            }
        }
    }
}
