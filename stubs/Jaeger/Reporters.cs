// Stand-in for the reporters of the Jaeger/OpenTracing client, which is not served here.
// A reporter takes finished spans and hands them to its sender.
using System.Threading;
using Jaeger.Senders;
using Microsoft.Extensions.Logging;

namespace Jaeger.Reporters
{
    public interface IReporter
    {
        void Report(Span span);
    }

    /// <summary>Hands each finished span to its sender; at most MaxQueueSize spans are in hand at once.</summary>
    public class RemoteReporter : IReporter
    {
        private readonly ISender _sender;
        private int _pending;

        private RemoteReporter(ISender sender, int maxQueueSize)
        {
            _sender = sender;
            MaxQueueSize = maxQueueSize;
        }

        public int MaxQueueSize { get; }

        /// <summary>Spans refused because MaxQueueSize spans were already in hand.</summary>
        public int DroppedCount { get; private set; }

        public void Report(Span span)
        {
            if (Interlocked.Increment(ref _pending) > MaxQueueSize)
            {
                Interlocked.Decrement(ref _pending);
                DroppedCount++;
                return;
            }
            try
            {
                _sender?.Append(span);
            }
            finally
            {
                Interlocked.Decrement(ref _pending);
            }
        }

        public class Builder
        {
            private ISender _sender;
            private int _maxQueueSize = 100;

            /// <summary>The stand-in writes no diagnostics, so the factory is not kept.</summary>
            public Builder WithLoggerFactory(ILoggerFactory loggerFactory)
            {
                return this;
            }

            public Builder WithSender(ISender sender)
            {
                _sender = sender;
                return this;
            }

            public Builder WithMaxQueueSize(int maxQueueSize)
            {
                _maxQueueSize = maxQueueSize;
                return this;
            }

            public RemoteReporter Build()
            {
                return new RemoteReporter(_sender, _maxQueueSize);
            }
        }
    }
}
