using OpenTracing;
using PacketParser.Performance.Monitor;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading.Tasks.Dataflow;

namespace PacketParser.Entities
{
    /// <summary>
    /// Traces one call, used as "using var monitor = new JaegerMonitor();": it opens a span named
    /// after the calling method on JaegerTracer.Global (none while no tracer is built) and, when
    /// disposed, closes it, hands the time taken to TraceStatistician.Instance and logs a warning
    /// when the call took longer than its timeout.
    /// </summary>
    public class JaegerMonitor : IDisposable
    {
        /// <summary>Milliseconds a traced call may take before it is logged as slow.</summary>
        public const int TimeOutOfMethod = 60000;

        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        private readonly IScope _scope;
        private readonly string _methodName;
        private readonly string _filePath;
        private readonly int _timeout;
        private bool _disposed;

        public JaegerMonitor([CallerMemberName] string methodName = "", [CallerFilePath] string filePath = "")
            : this(methodName, filePath, TimeOutOfMethod)
        {
        }

        public JaegerMonitor(string methodName, string filePath, int timeout)
        {
            _methodName = methodName ?? "";
            _filePath = filePath ?? "";
            _timeout = timeout;
            try
            {
                _scope = JaegerTracer.Global?.BuildSpan(_methodName)
                    .WithTag("file", _filePath)
                    .StartActive(true);
            }
            catch (Exception ex)
            {
                Serilog.Log.Debug(ex, "JaegerMonitor could not start a span for {MethodName}", _methodName);
            }
        }

        public JaegerMonitor(int timeout, [CallerMemberName] string methodName = "", [CallerFilePath] string filePath = "")
            : this(methodName, filePath, timeout)
        {
        }

        public JaegerMonitor(string methodName, int timeout, [CallerFilePath] string filePath = "")
            : this(methodName, filePath, timeout)
        {
        }

        /// <summary>Set when the traced call was cancelled; the span is then tagged "canceled" when it closes.</summary>
        public bool IsCanceled { get; set; }

        /// <summary>Adds a tag to the span; the value is written as text.</summary>
        public JaegerMonitor SetTag(string key, object value)
        {
            _scope?.Span.SetTag(key, value?.ToString());
            return this;
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            _stopwatch.Stop();
            var elapsed = _stopwatch.ElapsedMilliseconds;
            try
            {
                _scope?.Span.SetTag("elapsedMs", elapsed.ToString());
                if (IsCanceled)
                    _scope?.Span.SetTag("canceled", "true");
                _scope?.Dispose();
                TraceStatistician.Instance?.Ingester.Post(new TraceSummary
                {
                    OperationName = _methodName,
                    Count = 1,
                    ElapsedSum = (ulong)elapsed
                });
                if (_timeout > 0 && elapsed > _timeout)
                    Serilog.Log.Warning("{MethodName} ({FilePath}) took {Elapsed} ms, more than {Timeout} ms", _methodName, _filePath, elapsed, _timeout);
            }
            catch (Exception ex)
            {
                Serilog.Log.Debug(ex, "JaegerMonitor could not close the span of {MethodName}", _methodName);
            }
        }
    }
}
