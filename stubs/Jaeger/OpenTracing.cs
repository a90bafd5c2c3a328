// Stand-in for the OpenTracing API of the Jaeger/OpenTracing client, which is not served here.
// Only what the suite calls: a tracer builds spans that carry their operation name and tags.
using System;

namespace OpenTracing
{
    /// <summary>Starts spans.</summary>
    public interface ITracer
    {
        ISpanBuilder BuildSpan(string operationName);
    }

    /// <summary>Collects the tags of a span before it starts.</summary>
    public interface ISpanBuilder
    {
        ISpanBuilder WithTag(string key, string value);

        /// <summary>Starts the span; disposing the returned scope finishes it when asked to.</summary>
        IScope StartActive(bool finishSpanOnDispose);
    }

    /// <summary>The lifetime of one started span.</summary>
    public interface IScope : IDisposable
    {
        ISpan Span { get; }
    }

    /// <summary>One timed operation: its name, its tags and its log lines.</summary>
    public interface ISpan
    {
        string OperationName { get; }

        ISpan SetTag(string key, string value);

        ISpan Log(string eventName);

        void Finish();
    }
}
