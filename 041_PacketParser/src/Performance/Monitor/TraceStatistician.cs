using System;
using System.Collections.Concurrent;
using System.Threading.Tasks.Dataflow;
using Serilog;
using System.Threading.Tasks;

namespace PacketParser.Performance.Monitor
{
  /// <summary>
  /// Receives completed traces through a TraceListener, and 
  /// records application, operation, and tag statistics.
  /// Access to these statistics is intended to be exposed 
  /// so the application can gain insight into its real world use.
  /// Inspired by Google's Dapper tracing system.
  /// </summary>
  public class TraceStatistician : IDisposable
  {
    /// <summary>
    /// Settable global instance; nothing here assigns it.
    /// </summary>
    public static TraceStatistician Instance { get; set; }

    // KEY = Operation name
    // Store in memory via a thread-safe collection.
    [System.Xml.Serialization.XmlIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public ConcurrentDictionary<string, TraceSummary> Statistics { get; private set; } = new ConcurrentDictionary<string, TraceSummary>();

    // Receive completed traces via a TraceListener
    [System.Xml.Serialization.XmlIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public BufferBlock<TraceSummary> Ingester { get; private set; } = new BufferBlock<TraceSummary>();

    // Access to statistics made through these metrics, if provided.
    readonly ITraceSummaryMetrics metrics;

    // Create a new TraceStatistician with an optional TraceSummaryMetrics.
    public TraceStatistician(ITraceSummaryMetrics metrics = null)
    {
      this.metrics = metrics;
      // The loop is started without awaiting it and runs for the object's lifetime.
      IngestionLoop();
    }

    // Execute an ingestion loop, updating 
    // application statistics whenever a TraceSummary is taken.
    public async Task IngestionLoop()
    {
      // A single consumer, so summaries are merged one at a time within this loop.
      while (true)
      {
        // After Dispose completes Ingester, the remaining buffered items are still received, then
        // this throws outside the try and the loop ends.
        var item = await Ingester.ReceiveAsync();
        try
        {
          Log.Verbose("Received a new trace summary");

          // Update the service's operation statistics.
          Statistics.AddOrUpdate(item.OperationName, item, (opName, previous) =>
          {
            previous.ElapsedSum += item.ElapsedSum;
            previous.Count += item.Count;
            return previous;
          });

          if (metrics != null)
            Log.Verbose("Updated trace metrics");
        }
        catch (Exception ex)
        {
          Log.Error(ex, "Error while updating trace statistics");
        }
      }
    }

    /// <summary>
    /// Completing the block stops new posts; already buffered summaries are still drained.
    /// </summary>
    public void Dispose()
    {
      Ingester.Complete();
    }
  }
}
