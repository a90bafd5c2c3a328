/*
 * A Serilog enricher that adds a Version property to each log event, taken from the assembly
 * holding this code. A Version property already on the event is left as it is.
 */
using Serilog.Core;
using Serilog.Events;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PacketParser.Performance;

public class VersionEnricher : ILogEventEnricher
{
  LogEventProperty _cachedVersionProperty;

  public const string VersionPropertyName = "Version";


  public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
  {
    logEvent.AddPropertyIfAbsent(GetLogEventProperty(propertyFactory));
  }

  LogEventProperty GetLogEventProperty(ILogEventPropertyFactory propertyFactory)
  {
    // The property is created on first use and then reused. If two threads both create it on their
    // first call, they produce equal properties, since the assembly version does not change while
    // the process runs.
    if (_cachedVersionProperty == null)
      _cachedVersionProperty = CreateProperty(propertyFactory);
    return _cachedVersionProperty;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  static LogEventProperty CreateProperty(ILogEventPropertyFactory propertyFactory)
  {
    return propertyFactory.CreateProperty(
        VersionPropertyName,
        Assembly.GetExecutingAssembly().GetName().Version.ToString());
  }

}
