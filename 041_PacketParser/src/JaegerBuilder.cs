/*
 * Builds one process-wide OpenTracing tracer on the Jaeger client and installs it. Callers chain
 * the Set methods, each storing one value and returning the same builder, then call Build. Build
 * checks the settings and makes a remotely controlled sampler and a UDP reporter that share one
 * logger factory. It then publishes the tracer to JaegerTracer.Global and the statistician to
 * TraceStatistician.Instance. Once a tracer exists, later Build calls change nothing.
 */
using Jaeger.Reporters;
using Jaeger.Samplers;
using Jaeger.Senders.Thrift;
using Microsoft.Extensions.Logging;
using OpenTracing;
using PacketParser.Entities;
using PacketParser.Performance.Entities;
using PacketParser.Performance.Monitor;
using Serilog;
using System;

namespace PacketParser
{

    public class JaegerBuilder
    {

        /// <summary>
        /// Must be set before Build unless the builder is disabled, because Build rejects
        /// ENSource.None.
        /// </summary>
        private ENSource source;
        private Serilog.ILogger logger;

        private string ime="";
        private string lk="";
        private string version="";
        private bool enabled=true;
        /// <summary>
        /// Only the sampling request uses this value; it never becomes a tracer tag.
        /// </summary>
        private string depUser_Username="";
        /// <summary>
        /// Defaults to the text of ENSource.None, and the same name is given to both the tracer and
        /// the sampler.
        /// </summary>
        private string serviceName = ENSource.None.ToString();
        /// <summary>
        /// SetMetrics replaces this; it becomes TraceStatistician.Instance only when Build actually
        /// creates the tracer.
        /// </summary>
        private TraceStatistician statistician = new TraceStatistician(null);
        /// <summary>
        /// Falls back to Serilog's static logger, which is used only for the verbose messages after
        /// the sampler and reporter are built.
        /// </summary>
        public JaegerBuilder()
        {
            logger = Serilog.Log.Logger;
        }
        public JaegerBuilder(Serilog.ILogger logger)
        {
            this.logger = logger;
        }
        public JaegerBuilder SetIme(string ime)
        {
            this.ime = ime;
            return this;
        }
        public JaegerBuilder SetVersion(string version)
        {
            this.version = version;
            return this;
        }
        public JaegerBuilder SetSource(ENSource source)
        {
            this.source = source;

            return this;
        }
        public JaegerBuilder SetLock(string lk)
        {
            this.lk = lk;
            return this;
        }
        public JaegerBuilder SetEnabled(bool isActive)
        {
            enabled = isActive;
            return this;
        }
        public JaegerBuilder SetUsername(string username)
        {
            depUser_Username = username;
            return this;
        }

        public JaegerBuilder SetServiceName(string serviceName)
        {
            this.serviceName = serviceName;
            return this;
        }

        public JaegerBuilder SetMetrics(ITraceSummaryMetrics metricsEngine)
        {
            statistician = new TraceStatistician(metricsEngine);

            return this;
        }

        public void Build()
        {
            // A disabled builder returns before any check, so a missing source goes unreported and
            // neither the tracer nor the statistician is installed.
            if (enabled == false)
                return;

            if (source == ENSource.None)
                throw new Exception("Source has not been set");

            // The first successful Build wins: when a tracer already exists, this builder's tags,
            // sampling settings and statistician are discarded.
            if (JaegerTracer.Global is not null)
                return;
            // One factory feeds the sampler, the reporter and the tracer, so all Jaeger internals
            // log through it.
            LoggerFactory factory = new LoggerFactory();

            var sampler = BuildSampler(factory);
            var reporter = BuildReporter(factory);

            var builder = new Jaeger.Tracer.Builder(serviceName)
            .WithSampler(sampler)
            .WithReporter(reporter)
            .WithLoggerFactory(factory)
            .WithTag("source", source.ToString());
            // The source tag is always added, but version, ime and lk are tagged only when
            // non-empty; an empty ime leaves no ime tag at all.
            if (string.IsNullOrEmpty(version) is false)
                builder = builder.WithTag("version", version);
            if (string.IsNullOrEmpty(ime) is false)
                builder = builder.WithTag("ime", ime);
            if (string.IsNullOrEmpty(lk) is false)
                builder = builder.WithTag("lk", lk);
            JaegerTracer.Global = builder.Build();

            TraceStatistician.Instance = statistician;
        }

        private ISampler BuildSampler(ILoggerFactory loggerFactory)
        {
            // The sampling manager receives these values together with the endpoint URL on each
            // poll.
            var samplingSettings = new JaegerSamplingSettings()
            {
                Lk = lk,
                Username = depUser_Username,
                Source=this.source,
                Version=this.version
            };


            string url="https://microservice.tracing.example/v1/observability/trace/sampling";
            JaegerHttpSamplingManager httpSampler = new JaegerHttpSamplingManager(samplingSettings, url);
            // Starts with a rate-limiting sampler of 100 traces per second, then uses whatever
            // strategy the sampling manager returns, polling every 60 seconds.
            var sampler = new RemoteControlledSampler
                    .Builder(serviceName)
                    .WithLoggerFactory(loggerFactory)
                    .WithSamplingManager(httpSampler)
                    .WithPollingInterval(TimeSpan.FromSeconds(60))
                    .WithInitialSampler(new Jaeger.Samplers.RateLimitingSampler(100))
                    .Build();
            logger.Verbose("Jaeger sampler built");
            return sampler;
        }

        private IReporter BuildReporter(ILoggerFactory loggerFactory)
        {
            var senderlogHost = "log.tracing.example";
            
            // Spans are queued and sent over UDP to the named host; zero port and packet size
            // leave those to the sender's defaults, and at most 1000 spans wait in the queue.
            var reporter = new RemoteReporter.Builder()
                .WithLoggerFactory(loggerFactory)
                .WithSender(new UdpSender(senderlogHost, 0, 0))
                .WithMaxQueueSize(1000)
                .Build();
            logger.Verbose("Jaeger reporter built");
            return reporter;
        }

    }
}
