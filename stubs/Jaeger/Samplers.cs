// Stand-in for the samplers of the Jaeger/OpenTracing client, which is not served here.
// A sampler decides whether a new span is kept; the remote-controlled sampler of the stand-in
// does not contact a sampling server and decides with its initial sampler.
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Jaeger.Samplers
{
    public interface ISampler
    {
        bool IsSampled(string operationName);
    }

    /// <summary>Keeps at most the given number of spans per second (a token bucket).</summary>
    public class RateLimitingSampler : ISampler
    {
        private readonly object _lock = new object();
        private readonly double _maxTracesPerSecond;
        private double _balance;
        private DateTime _last;

        public RateLimitingSampler(double maxTracesPerSecond)
        {
            _maxTracesPerSecond = maxTracesPerSecond;
            _balance = maxTracesPerSecond;
            _last = DateTime.UtcNow;
        }

        public double MaxTracesPerSecond => _maxTracesPerSecond;

        public bool IsSampled(string operationName)
        {
            lock (_lock)
            {
                var now = DateTime.UtcNow;
                _balance = Math.Min(_maxTracesPerSecond, _balance + (now - _last).TotalSeconds * _maxTracesPerSecond);
                _last = now;
                if (_balance < 1)
                    return false;
                _balance -= 1;
                return true;
            }
        }
    }

    /// <summary>What a sampling server answers for a service; null values were not given.</summary>
    public class SamplingStrategyResponse
    {
        public double? ProbabilisticSamplingRate { get; set; }

        public double? MaxTracesPerSecond { get; set; }
    }

    /// <summary>Asks a sampling server how a service should sample.</summary>
    public interface ISamplingManager
    {
        Task<SamplingStrategyResponse> GetSamplingStrategyAsync(string serviceName);
    }

    /// <summary>
    /// Sampler whose strategy a server controls. The stand-in keeps the sampling manager and the
    /// polling interval it is given but never polls, so its initial sampler decides every span.
    /// </summary>
    public class RemoteControlledSampler : ISampler
    {
        private readonly ISampler _sampler;

        private RemoteControlledSampler(string serviceName, ISamplingManager samplingManager, TimeSpan pollingInterval, ISampler initialSampler)
        {
            ServiceName = serviceName;
            SamplingManager = samplingManager;
            PollingInterval = pollingInterval;
            _sampler = initialSampler;
        }

        public string ServiceName { get; }

        public ISamplingManager SamplingManager { get; }

        public TimeSpan PollingInterval { get; }

        public bool IsSampled(string operationName)
        {
            return _sampler?.IsSampled(operationName) ?? true;
        }

        public class Builder
        {
            private readonly string _serviceName;
            private ISamplingManager _samplingManager;
            private TimeSpan _pollingInterval = TimeSpan.FromMinutes(1);
            private ISampler _initialSampler;

            public Builder(string serviceName)
            {
                _serviceName = serviceName;
            }

            /// <summary>The stand-in writes no diagnostics, so the factory is not kept.</summary>
            public Builder WithLoggerFactory(ILoggerFactory loggerFactory)
            {
                return this;
            }

            public Builder WithSamplingManager(ISamplingManager samplingManager)
            {
                _samplingManager = samplingManager;
                return this;
            }

            public Builder WithPollingInterval(TimeSpan pollingInterval)
            {
                _pollingInterval = pollingInterval;
                return this;
            }

            public Builder WithInitialSampler(ISampler initialSampler)
            {
                _initialSampler = initialSampler;
                return this;
            }

            public RemoteControlledSampler Build()
            {
                return new RemoteControlledSampler(_serviceName, _samplingManager, _pollingInterval, _initialSampler);
            }
        }
    }
}
