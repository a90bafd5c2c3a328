/*
 * Maps a sequence through an IItemAsyncMapper while capping how many mapping tasks are pending at
 * once. Each run is traced by a JaegerMonitor span tagged with the item count and both type names.
 * Runs slower than 30 seconds are logged.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Mapping
{
  public static class MapperUtilities
  {

    public static async Task<List<TDestination>> MapListAsync<TSource, TDestination>(this IEnumerable<TSource> source, string contextGuid, IItemAsyncMapper<TSource, TDestination> mapper, List<TDestination> destination = null, string tranName = "", short maxParalelAsyncTasks = 20)
       where TDestination : class
       where TSource : class
    {
      var sw = Stopwatch.StartNew();
      using JaegerMonitor monitor = new("MapListAsync");
      try
      {
        var dic = new List<Task<TDestination>>();

        if (source == null)
          return destination;

        if (destination == null)
          destination = new List<TDestination>();


        foreach (var sourceItem in source)
        {
          // Null items are added at once, ahead of still-pending results, so output order can
          // differ from source order.
          if (sourceItem == null)
            destination.Add(null);
          else
          {
            dic.Add(mapper.MapAsync(contextGuid, sourceItem, null, tranName));
            // With the default of 20, a 21st pending task causes the first one to finish to be
            // awaited, so up to 21 are pending at once. These results are appended in completion
            // order.
            if (dic.Count > maxParalelAsyncTasks)
            {
              var item = await Task.WhenAny(dic);
              destination.Add(await item);
              dic.Remove(item);
            }
          }
        }
        destination.AddRange(await Task.WhenAll(dic));

      }
      catch (Exception ex)
      {
        // Errors are logged, not rethrown, and the caller gets whatever was added before the
        // failure.
        PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
      }
      finally
      {
        var sw_message = $"Count({source?.Count() ?? -1})/map from {typeof(TSource).Name} to {typeof(TDestination).Name}";
        // Count() enumerates the source again, and -1 marks a null source.
        monitor.SetTag("Count", source?.Count() ?? -1);
        monitor.SetTag("Source", typeof(TSource).Name);
        monitor.SetTag("Destination", typeof(TDestination).Name);
        if (sw.ElapsedMilliseconds > 30000)
        {
          PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog($"MapList time {sw.ElapsedMilliseconds}(ms) {sw_message}");
        }
      }
      return destination;
    }

  }
}
