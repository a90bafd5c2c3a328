/*
 * Declares the service's Prometheus metrics as static fields, created in the default registry when
 * the class is first touched. Labelled metrics take their label values through WithLabels, in the
 * order given by LabelNames. The unlabelled gauges at the end hold a single value each.
 */
using Prometheus;


namespace ServerHub
{
    /// <summary>
    /// Metric names must stay unique within the process. Each distinct label value, such as every
    /// connectionId, becomes a separate time series.
    /// </summary>
    public class SystemMetrics
    {

        /// <summary>
        /// Counter of login events
        /// </summary>
        public static readonly Counter Login = Metrics.CreateCounter("webservice_core_login", "Counter of login events", new CounterConfiguration { LabelNames = new[] { "status", "source" } });

        /// <summary>
        /// Summary of packets in send queue over 10 minute periods
        /// </summary>
        public static readonly Gauge QueuePackets = Metrics.CreateGauge(
            "webservice_core_queue_packets",
            "Summary of packets in send queue over 10 minute periods",
            new GaugeConfiguration { LabelNames = new[] { "priority" } });

        /// <summary>
        /// Counter of handled connections
        /// </summary>
        public static readonly Counter ConnectionsHandled = Metrics.CreateCounter(
            "webservice_core_handled_connections",
            "Counter of handled connections",
            new CounterConfiguration { LabelNames = new[] { "source", "depId" } });

        /// <summary>
        /// Counter of unhandled connections
        /// </summary>
        public static readonly Counter ConnectionsUnhandled = Metrics.CreateCounter(
            "webservice_core_unhandled_connections",
            "Counter of unhandled connections",
            new CounterConfiguration { LabelNames = new[] { "source", "depId" } });

        /// <summary>
        /// Counter of sent bytes
        /// </summary>
        public static readonly Counter SentBytes = Metrics.CreateCounter(
            "webservice_core_sent_bytes",
            "Counter of sent bytes",
            new CounterConfiguration { LabelNames = new[] { "connectionId" } });

        /// <summary>
        /// Counter of received bytes
        /// </summary>
        public static readonly Counter ReceivedBytes = Metrics.CreateCounter(
            "webservice_core_received_bytes",
            "Counter of received bytes",
            new CounterConfiguration { LabelNames = new[] { "connectionId" } });

        /// <summary>
        /// Summary of processing time each packet has received
        /// </summary>
        public static readonly Summary ProcessingDuration = Metrics.CreateSummary(
            "webservice_core_processing_duration",
            "Summary of processing time each packet has received",
            new SummaryConfiguration { LabelNames = new[] { "connectionId" } });

        /// <summary>
        /// Holds a raw tick count rather than seconds, so dashboards must convert it before showing
        /// it as a time.
        /// </summary>
        public static readonly Gauge LastRefreshResendData = Metrics.CreateGauge("webservice_core_last_refresh_resend",
            "Last time refresh_ResendData() has been called (in ticks)");

        /// <summary>
        /// Unlabelled gauge that starts at zero; it reads as up only once code sets it.
        /// </summary>
        public static readonly Gauge ServerUp = Metrics.CreateGauge("webservice_core_up", "If server is up or not");

        /// <summary>
        /// Unlabelled, so it holds one value for the whole process; it reads zero until set.
        /// </summary>
        public static readonly Gauge TelegramBufferCount =
            Metrics.CreateGauge("webservice_core_telegram_buffer", "Gauge for telegram buffer count");
    }
}
