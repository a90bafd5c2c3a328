// Stand-in for the Jaeger tracer of the Jaeger/OpenTracing client, which is not served here.
// Spans do nothing but carry their names and tags; a finished, sampled span is handed to the
// reporter.
using System;
using System.Collections.Generic;
using Jaeger.Reporters;
using Jaeger.Samplers;
using Microsoft.Extensions.Logging;
using OpenTracing;

namespace Jaeger
{
    public class Tracer : ITracer
    {
        private readonly ISampler _sampler;
        private readonly IReporter _reporter;
        private readonly Dictionary<string, string> _tags;

        public string ServiceName { get; }

        private Tracer(string serviceName, ISampler sampler, IReporter reporter, Dictionary<string, string> tags)
        {
            ServiceName = serviceName;
            _sampler = sampler;
            _reporter = reporter;
            _tags = tags;
        }

        public ISpanBuilder BuildSpan(string operationName)
        {
            return new SpanBuilder(this, operationName);
        }

        internal void Finished(Span span)
        {
            // With no reporter a sampled, finished span is simply dropped here; the Jaeger
            // client's builder instead supplies a remote reporter when none is set.
            if (span.IsSampled)
                _reporter?.Report(span);
        }

        private sealed class SpanBuilder : ISpanBuilder
        {
            private readonly Tracer _tracer;
            private readonly string _operationName;
            private readonly Dictionary<string, string> _tags;

            public SpanBuilder(Tracer tracer, string operationName)
            {
                _tracer = tracer;
                _operationName = operationName;
                _tags = new Dictionary<string, string>(tracer._tags);
            }

            public ISpanBuilder WithTag(string key, string value)
            {
                _tags[key] = value;
                return this;
            }

            public IScope StartActive(bool finishSpanOnDispose)
            {
                // With no sampler every span counts as sampled; the Jaeger client's builder
                // instead supplies a remote-controlled sampler when none is given.
                var sampled = _tracer._sampler?.IsSampled(_operationName) ?? true;
                var span = new Span(_tracer, _operationName, sampled, _tags);
                // The new span is not made the active span and gets no parent or trace context,
                // unlike the OpenTracing scope manager the Jaeger tracer uses, so spans started
                // while this scope is open stay unrelated to it.
                return new Scope(span, finishSpanOnDispose);
            }
        }

        private sealed class Scope : IScope
        {
            private readonly bool _finishSpanOnDispose;
            private bool _disposed;

            public Scope(Span span, bool finishSpanOnDispose)
            {
                Span = span;
                _finishSpanOnDispose = finishSpanOnDispose;
            }

            public ISpan Span { get; }

            public void Dispose()
            {
                if (_disposed)
                    return;
                _disposed = true;
                if (_finishSpanOnDispose)
                    Span.Finish();
            }
        }

        /// <summary>Gathers the tracer's settings; Build makes the tracer.</summary>
        public class Builder
        {
            private readonly string _serviceName;
            private readonly Dictionary<string, string> _tags = new Dictionary<string, string>();
            private ISampler _sampler;
            private IReporter _reporter;

            public Builder(string serviceName)
            {
                _serviceName = serviceName;
            }

            public Builder WithSampler(ISampler sampler)
            {
                _sampler = sampler;
                return this;
            }

            public Builder WithReporter(IReporter reporter)
            {
                _reporter = reporter;
                return this;
            }

            /// <summary>The stand-in writes no diagnostics, so the factory is not kept.</summary>
            public Builder WithLoggerFactory(ILoggerFactory loggerFactory)
            {
                return this;
            }

            /// <summary>Tags set here are put on every span of the tracer.</summary>
            public Builder WithTag(string key, string value)
            {
                _tags[key] = value;
                return this;
            }

            public Tracer Build()
            {
                return new Tracer(_serviceName, _sampler, _reporter, _tags);
            }
        }
    }

    /// <summary>A span of the stand-in tracer: its name, tags, log lines and times.</summary>
    public class Span : ISpan
    {
        private readonly Tracer _tracer;
        private readonly object _lock = new object();
        private readonly Dictionary<string, string> _tags;
        private readonly List<string> _logs = new List<string>();

        internal Span(Tracer tracer, string operationName, bool isSampled, Dictionary<string, string> tags)
        {
            _tracer = tracer;
            OperationName = operationName;
            IsSampled = isSampled;
            _tags = new Dictionary<string, string>(tags);
            StartTimestamp = DateTime.UtcNow;
        }

        public string OperationName { get; }

        public bool IsSampled { get; }

        public DateTime StartTimestamp { get; }

        public DateTime? FinishTimestamp { get; private set; }

        public IReadOnlyDictionary<string, string> Tags
        {
            get { lock (_lock) return new Dictionary<string, string>(_tags); }
        }

        public IReadOnlyList<string> Logs
        {
            get { lock (_lock) return _logs.ToArray(); }
        }

        public ISpan SetTag(string key, string value)
        {
            lock (_lock) _tags[key] = value;
            return this;
        }

        public ISpan Log(string eventName)
        {
            lock (_lock) _logs.Add(eventName);
            return this;
        }

        public void Finish()
        {
            lock (_lock)
            {
                if (FinishTimestamp.HasValue)
                    return;
                FinishTimestamp = DateTime.UtcNow;
            }
            _tracer.Finished(this);
        }
    }
}
