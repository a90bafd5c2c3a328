using Serilog.Core;
using Serilog.Events;
using System.Diagnostics;

namespace PacketParser.Performance;

/// <summary>
/// Adds a Caller property ("Type.Method") naming the first method on the stack outside Serilog and
/// this enricher, that is the code that wrote the log event. The loggers of the desktop and the
/// services add it with Enrich.With&lt;CallerEnricher&gt;().
/// </summary>
public class CallerEnricher : ILogEventEnricher
{
  public const string CallerPropertyName = "Caller";

  public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
  {
    var frames = new StackTrace(1, false).GetFrames();
    if (frames == null)
      return;
    foreach (var frame in frames)
    {
      var method = frame.GetMethod();
      var type = method?.DeclaringType;
      if (type == null || type == typeof(CallerEnricher))
        continue;
      var ns = type.Namespace ?? "";
      if (ns == "Serilog" || ns.StartsWith("Serilog."))
        continue;
      logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty(CallerPropertyName, $"{type.FullName}.{method.Name}"));
      return;
    }
  }
}
